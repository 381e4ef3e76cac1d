/*
 * Gives each MonoBehaviour type T one shared instance, which is found in the scene or created on a
 * new GameObject on first access. Whichever T object ran Awake most recently replaces it.
 */
using UnityEngine;

//mono单例
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;
    private static bool s_IsCreated = false;

    public static T Instance
    {
        get
        {
            // Once the flag is set, the cached reference is returned as is without searching
            // again, until the current instance's OnDestroy clears it.
            if (s_IsCreated)
            {
                return s_Instance;
            }

            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(T)) as T;
                if (s_Instance == null)
                {
                    s_Instance = new GameObject(typeof(T).Name).AddComponent(typeof(T)) as T;
                }
                s_IsCreated = true;
            }
            return s_Instance;
        }
    }

    protected virtual void Awake()
    {
        s_Instance = this as T;
        s_IsCreated = true;
    }

    protected virtual void OnDestroy()
    {
        // Only the current instance clears the singleton; a destroyed duplicate leaves it alone.
        if (s_Instance != this)
        {
            return;
        }
        if (s_Instance)
        {
            Destroy(s_Instance);
        }
        s_Instance = null;
        s_IsCreated = false;
    }
}
