// Stand-in for the Fabric audio middleware (not Fabric): no sound device here, a posted event's
// name is printed.
using UnityEngine;

namespace Fabric
{
    public class EventManager
    {
        public static readonly EventManager Instance = new EventManager();

        public void PostEvent(string eventName, GameObject obj)
        {
            Debug.Log("Sound: " + eventName);
        }
    }
}
