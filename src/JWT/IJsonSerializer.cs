/*
 * Declares serializing an object to a string and deserializing a string to T.
 */
namespace JWT
{
    public interface IJsonSerializer
    {
        string Serialize(object obj);

        T Deserialize<T>(string json);
    }
}
