/*
 * Gives subclass T a static instance property. On first use it looks up the first active object of
 * type T, caches it, and logs an error and returns null if there is none.
 */
using UnityEngine;

namespace ZenraNia
{
    public class Singleton<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        protected static T m_instance;

        public static T instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = (T) FindObjectOfType(typeof(T));
                    if (m_instance == null)
                    {
                        Debug.LogError("An instance of " + typeof(T) +
                                       " is needed in the scene, but there is none.");
                    }
                }

                return m_instance;
            }
        }
    }
}
