// Stand-in for Unity's GameObject: components, activation and the Awake/OnEnable/OnDisable calls it causes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool prefab;

        public Transform transform { get; private set; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(c => require.type.IsInstanceOfType(c)))
                {
                    AddComponent(require.type);
                }
            }

            var component = (Component)Activator.CreateInstance(type);
            if (component is Transform t)
            {
                t.CopyPose(transform);
                t.SetParent(transform.parent, false);
                foreach (Transform child in transform.children.ToArray())
                {
                    child.SetParent(t, false);
                }

                transform.SetParent(null, false);
                components.Remove(transform);
                transform = t;
            }

            Attach(component);
            if (component is MonoBehaviour mb)
            {
                Engine.Created(mb);
            }

            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }

            List<MonoBehaviour> before = Engine.ActiveBehaviours(this);
            activeSelf = value;
            Engine.ActivationChanged(before, Engine.ActiveBehaviours(this));
        }
    }
}
