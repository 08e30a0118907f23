// Stand-in for the Unity engine's serialized copy that Instantiate makes: a script's public and
// [SerializeField] fields are copied, references into the cloned hierarchy point into the clone,
// and [Serializable] classes, arrays and lists are copied by value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Unity's serializer follows up to 10 levels of nested [Serializable] objects; here
        /// objects below 7 levels are not copied.
        /// </summary>
        const int MaxDepth = 7;

        internal static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour)
                ((Behaviour)target).enabled = ((Behaviour)source).enabled;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // The stand-in's own components keep their whole state, as the engine's native ones do.
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.IsLiteral || (!engineType && (field.IsInitOnly || !IsSerialized(field))))
                        continue;
                    object copy;
                    if (TryCopy(field.GetValue(source), map, 0, out copy))
                        field.SetValue(target, copy);
                }
            }
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), true));
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            // A null is copied as null, where Unity's serializer gives the clone an empty string,
            // array or list, or a new instance of a [Serializable] class.
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            Object unityObject = value as Object;
            if (!ReferenceEquals(unityObject, null))
            {
                Object mapped;
                if (map.TryGetValue(unityObject, out mapped))
                    copy = mapped;
                return true;
            }
            // The copy is made of the value's own class; Unity's serializer goes by the field's
            // declared class instead.
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object element;
                    if (TryCopy(source.GetValue(i), map, depth + 1, out element))
                        array.SetValue(element, i);
                }
                copy = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element;
                    list.Add(TryCopy(item, map, depth + 1, out element) ? element : null);
                }
                copy = list;
                return true;
            }
            if (depth < MaxDepth && type.IsSerializable && type.Assembly != typeof(object).Assembly && !type.IsAbstract)
            {
                object instance = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        object element;
                        if (!field.IsLiteral && !field.IsInitOnly && IsSerialized(field) && TryCopy(field.GetValue(value), map, depth + 1, out element))
                            field.SetValue(instance, element);
                    }
                copy = instance;
                return true;
            }
            copy = null;
            return false;
        }
    }
}
