// Replaces Zenject's binding syntax: Bind<T>().FromInstance(x).AsSingle().
namespace Zenject
{
    /// <summary>
    /// FromInstance stores the instance at once, and AsSingle does nothing.
    /// </summary>
    public class BindInfo<T>
    {
        private readonly DiContainer container;

        internal BindInfo(DiContainer container)
        {
            this.container = container;
        }

        public BindInfo<T> FromInstance(T instance)
        {
            container.Add(typeof(T), instance);
            return this;
        }

        public void AsSingle()
        {
        }
    }
}
