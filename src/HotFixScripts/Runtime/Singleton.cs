/*
 * Gives each derived type T one shared instance, built on the first read of Instance; only
 * OnCreate is invoked here, while OnInit, OnRefresh and OnDispose stay empty until a subclass
 * overrides them.
 */
using System;

namespace Candy
{
    /// <summary>
    /// 普通单例：第一次访问 Instance 时通过非公开构造函数创建，随后调用 OnCreate
    /// </summary>
    public abstract class Singleton<T> : ISingleton where T : Singleton<T>
    {
        /// <summary>
        /// Static per closed generic type, so each T keeps its own separate instance.
        /// </summary>
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Passing true lets Activator use a private or protected parameterless
                    // constructor; a T without one makes this throw.
                    _instance = (T)Activator.CreateInstance(typeof(T), true);
                    _instance.OnCreate();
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
