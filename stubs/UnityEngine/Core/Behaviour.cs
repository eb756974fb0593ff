// Stand-in for UnityEngine.Behaviour (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 可启用/禁用的组件 </summary>
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Lifecycle.Sync(gameObject);
            }
        }

        internal void SetEnabledWithoutSync(bool value)
        {
            _enabled = value;
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }
}
