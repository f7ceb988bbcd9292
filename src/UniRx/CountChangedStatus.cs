/*
 * Lists four count change states: increment, decrement, empty and max.
 */
namespace UniRx
{
    public enum CountChangedStatus
    {
        Increment,
        Decrement,
        Empty,
        Max
    }
}
