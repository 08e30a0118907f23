// Stand-in for the Unity engine's script attributes: they mark fields and classes for the editor
// and the serializer; RequireComponent makes AddComponent add the required component first.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine
{
    /// <summary>Base of the attributes that change how a field shows in the editor.</summary>
    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>Lets a script also run in the editor; there is no editor here.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : System.Attribute
    {
    }
}

namespace UnityTest
{
    /// <summary>Stand-in for the engine's test tools' result states.</summary>
    public enum TestResultState
    {
    }
}
