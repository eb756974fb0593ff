/*
 * Generic base that gives each MonoBehaviour subclass a lazily found, cached static Instance, plus
 * empty lifecycle hooks for subclasses to override. Because Unity's == treats a destroyed object
 * as null, a destroyed cached instance triggers a fresh search.
 */
using UnityEngine;

namespace Candy
{
    /// <summary>
    /// 组件单例：Instance 为已加载场景中该类型的组件，没有时为 null；不会自行创建对象
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour, ISingleton where T : MonoSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // FindObjectOfType skips inactive objects, so a component on an inactive
                    // object gives null.
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }

        // 创建
        public virtual void OnCreate()
        {
        }

        // 初始化
        public virtual void OnInit()
        {
        }

        // 刷新
        public virtual void OnRefresh()
        {
        }

        // 销毁
        public virtual void OnDispose()
        {
        }
    }
}
