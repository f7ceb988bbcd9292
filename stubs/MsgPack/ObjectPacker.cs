// Stand-in for MsgPack.ObjectPacker (msgpack-unity): packs an object's public fields as a MessagePack map
// of field name to value (old spec, the prefixes of src/MsgPack/TypePrefixes.cs), on MessagePack-CSharp.
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack {
	public class ObjectPacker {
		static readonly MessagePackSerializerOptions options = ContractlessStandardResolver.Options.WithOldSpec(true);

		public byte[] Pack(object o) {
			return MessagePackSerializer.Serialize(o.GetType(), o, options);
		}

		public T Unpack<T>(byte[] buf) {
			return MessagePackSerializer.Deserialize<T>(buf, options);
		}
	}
}
