/*
 * Declares publishing a message of any type, with no result.
 */
namespace UniRx
{
    public interface IMessagePublisher
    {
        void Publish<T>(T message);
    }
}
