/*
 * Gives each MonoBehaviour type T a lazily found scene instance: the first access to Instance
 * searches the scene and caches the result.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                // When there is none, an error is logged and null is returned; the next access
                // searches again.
                if (instance == null)
                {
					Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                    
                }
            }

            return instance;
        }
    }
}
