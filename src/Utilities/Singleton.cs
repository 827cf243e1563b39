using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// A scene component that other scripts reach through s_Instance, set when it wakes.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T s_Instance;

        protected virtual void Awake()
        {
            s_Instance = (T)this;
        }
    }
}
