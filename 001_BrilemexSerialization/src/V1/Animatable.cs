/*
 * Holds one serialized animatable with a TypeDiscriminator kind and an integer Id, plus a Path and
 * byte payload annotated never null.
 */
namespace Brilemex.Serialization.V1
{
    public class Animatable
    {
        public TypeDiscriminator Type { get; set; }

        public int Id { get; set; }
        
        [JetBrains.Annotations.NotNull]
        public string Path { get; set; }

        [JetBrains.Annotations.NotNull]
        public byte[] Bytes { get; set; }
        
        public enum TypeDiscriminator
        {
            Prop,
            Brilemex
        }
    }
}
