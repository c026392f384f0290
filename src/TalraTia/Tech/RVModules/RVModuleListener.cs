using UnityEngine;

namespace TalraTia.Tech.RVModules
{
    /// <summary>
    /// Follows the state of a module, as its visuals do: told the state at Start, then each change.
    /// </summary>
    public abstract class RVModuleListener : MonoBehaviour
    {
        [SerializeField] protected RVModule module;

        public virtual void Start()
        {
            module.OnStateChanged += OnStateChange;
            OnStateChange(module.State);
        }

        protected virtual void OnDestroy()
        {
            if (module != null)
                module.OnStateChanged -= OnStateChange;
        }

        protected abstract void OnStateChange(RVModuleState state);
    }
}
