// Replaces Zenject's SceneContext: awoken before everything else, it runs its installers and then injects
// every MonoBehaviour of the scene, inactive ones included.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        [SerializeField] private List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        public DiContainer Container { get; } = new DiContainer();

        private void Awake()
        {
            foreach (MonoInstaller installer in _monoInstallers)
            {
                installer.Install(Container);
            }

            foreach (MonoBehaviour mb in FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                Container.Inject(mb);
            }
        }
    }
}
