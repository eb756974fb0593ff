// Stand-in for UnityEngine.Object (Unity engine stand-in): destroyed objects compare equal to null.
using System;

namespace UnityEngine
{
    /// <summary> 引擎对象基类 </summary>
    public class Object
    {
        private string _name = string.Empty;

        internal bool _destroyed;

        public HideFlags hideFlags;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        /// <summary>
        /// For an object that is neither a GameObject nor a Component, Cloner returns the original
        /// itself, while Unity makes a copy of it too.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Lifecycle.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Scenes.DontDestroyOnLoad(target);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Scenes.FindObjectOfType(typeof(T)) as T;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && IsNull(this));
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }
    }
}
