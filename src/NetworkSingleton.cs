/*
 * Lazily finds and caches the scene's single T on the first read of Instance. If none exists, it
 * logs an error and returns null, and it searches again on the next read.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkSingleton<T> : NetworkBehaviour where T : NetworkBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogError("An instance of " + typeof(T) + " is needed " +
                        "in the scene, but there is none.");
                }
            }

            return instance;
        }
    }

    private void UNetVersion()
    { }

    /// <summary>
    /// Returning false tells UNet that nothing was written, so this base class sends no state of
    /// its own.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }


}
