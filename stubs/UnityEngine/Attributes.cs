// Stands in for UnityEngine's script attributes and small enums: SerializeField,
// SendMessageOptions, Space.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum Space { World, Self }
}
