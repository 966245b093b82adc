// Stand-in for Unity's UnityEngine.Serialization.FormerlySerializedAsAttribute (engine; not rebuilt). src only imports
// the namespace; the attribute keeps the namespace in existence.
namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute
    {
    }
}
