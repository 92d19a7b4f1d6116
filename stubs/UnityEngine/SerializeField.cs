// Stand-in for UnityEngine.SerializeField: marks a field the editor saves (no effect here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
