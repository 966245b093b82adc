// Stand-in for RoboRyanTron's SearchableEnum (editor-only inspector drawer): src only imports the namespace; its
// attribute keeps the namespace in existence.
using UnityEngine;

namespace RoboRyanTron.SearchableEnum
{
    public class SearchableEnumAttribute : PropertyAttribute
    {
    }
}
