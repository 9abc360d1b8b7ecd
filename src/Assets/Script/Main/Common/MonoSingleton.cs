/*
 * One static instance per subclass T: Awake registers the latest awakened object, and Instance
 * searches the scene only while none is registered. OnDestroy clears the slot only for the
 * registered object.
 */
using UnityEngine;

/// <summary>
/// Singleton component: registered in Awake, cleared when destroyed
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
