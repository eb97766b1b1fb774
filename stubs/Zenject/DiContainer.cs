// Replaces Zenject's DiContainer: instances bound by type, and field injection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenject
{
    /// <summary>
    /// Keeps one instance per exact type and fills [Inject] fields by reflection. It throws when a
    /// type is bound twice or when a field's type has no binding.
    /// </summary>
    public class DiContainer
    {
        private readonly Dictionary<Type, object> bindings = new Dictionary<Type, object>();

        public BindInfo<T> Bind<T>() => new BindInfo<T>(this);

        internal void Add(Type type, object instance)
        {
            if (bindings.ContainsKey(type))
            {
                throw new ZenjectException("Type " + type.Name + " is bound twice");
            }

            bindings[type] = instance;
        }

        /// <summary>
        /// Fills every [Inject] field of the object, those of its base types included.
        /// </summary>
        public void Inject(object target)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(InjectAttribute)))
                    {
                        if (!bindings.TryGetValue(field.FieldType, out object value))
                        {
                            throw new ZenjectException("Unable to resolve " + field.FieldType.Name + " for " + t.Name + "." + field.Name);
                        }

                        field.SetValue(target, value);
                    }
                }
            }
        }
    }
}
