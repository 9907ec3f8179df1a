// Stand-in for the Unity engine: Object, the base of every engine object (name, Unity-style null checks).
namespace UnityEngine
{
    public class Object
    {
        // Set when the object is destroyed; a destroyed object then compares equal to null, as in Unity.
        internal bool m_Destroyed;

        public string name { get; set; } = "";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;
    }
}
