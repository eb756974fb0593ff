/*
 * Declares the lifecycle hooks a singleton exposes: create, init, refresh, dispose.
 */
using UnityEngine;

namespace Candy
{
    public interface ISingleton
    {
        void OnCreate();
        void OnInit();
        void OnRefresh();
        void OnDispose();
    }
}
