using System.IO;

namespace AW.Protobuf
{
    // Reads protobuf bytes through the precompiled model UnitySerialize.
    public static class UnityProtobuf
    {
        public static T deserializeProtoObj<T>(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                // A null value means there is no existing object to merge into, so a new T is
                // built.
                return (T)new UnitySerialize().Deserialize(ms, null, typeof(T));
            }
        }
    }
}
