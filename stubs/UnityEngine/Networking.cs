// Stand-in for the Unity engine's networking (not Unity), in-process only: the server and the host's
// own client are the same objects, as in host mode. There is no transport: a client of another
// machine can't connect. A second player's connection can be opened in-process with
// OnServerAddPlayer on a new NetworkConnection; its player object is not the local player.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpc : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class Command : Attribute { }

    public class NetworkWriter { }

    public class NetworkReader { }

    public class NetworkConnection
    {
        public readonly int connectionId;

        public NetworkConnection(int connectionId) { this.connectionId = connectionId; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>A player object of the host's own connection (id 0).</summary>
        public bool isLocalPlayer { get { return NetworkServer.players.TryGetValue(gameObject, out NetworkConnection c) && c.connectionId == 0; } }

        /// <summary>
        /// Sends an RPC to the clients: in-process, it runs at the start of the next frame, as a
        /// host's own client handles its messages in its next update.
        /// </summary>
        protected void SendRpc(Action rpc)
        {
            Engine.Defer(rpc);
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool forceAll) { return false; }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public static class NetworkServer
    {
        internal static readonly Dictionary<GameObject, NetworkConnection> players = new Dictionary<GameObject, NetworkConnection>();

        public static bool active { get; internal set; }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            players[player] = conn;
            return true;
        }

        // In-process, a spawned object already exists for the host's client.
        public static void Spawn(GameObject obj) { }

        internal static void Reset()
        {
            players.Clear();
            active = false;
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        public GameObject playerPrefab;
        public string networkAddress = "localhost";
        /// <summary>Build index of the scene that StartHost loads.</summary>
        public int onlineScene = 1;

        void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>Activates the server, loads the online scene and adds the host's player there.</summary>
        public void StartHost()
        {
            NetworkServer.active = true;
            Application.LoadLevel(onlineScene);
            StartCoroutine(AddHostPlayer());
        }

        IEnumerator AddHostPlayer()
        {
            while (Application.isLoadingLevel)
                yield return null;
            OnServerAddPlayer(new NetworkConnection(0), 0);
        }

        /// <summary>No transport here: the connection fails a frame later.</summary>
        public void StartClient()
        {
            Debug.Log("Connecting to " + networkAddress);
            StartCoroutine(FailToConnect());
        }

        IEnumerator FailToConnect()
        {
            yield return null;
            Debug.Log("No host reachable at " + networkAddress);
            OnClientDisconnect(new NetworkConnection(0));
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }

        public virtual void OnClientDisconnect(NetworkConnection conn) { }
    }
}
