using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The menu's network manager: hosts a two-player game, joins one, or hosts a solo game whose
/// second player is the AI.
/// </summary>
public class NetworkManager_Custom : NetworkManager
{
    public delegate void Error();
    public static event Error OnError;

    public GameObject aiPrefab;
    private bool solo;

    public void StartupHost()
    {
        solo = false;
        StartHost();
    }

    public void JoinGame()
    {
        StartClient();
    }

    public void StartSolo()
    {
        solo = true;
        StartHost();
    }

    /// <summary>
    /// Each player gets a unique GameObject name, which is its id for Wait_State, and its own
    /// display name.
    /// </summary>
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        GameObject player = Instantiate(playerPrefab);
        player.name = "Player" + (conn.connectionId + 1);
        player.GetComponent<Player>().playerName = "Player " + (conn.connectionId + 1);
        NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);

        if (solo)
        {
            NetworkSingleton<Server_GameValues>.Instance.ai = true;
            GameObject ai = Instantiate(aiPrefab);
            ai.name = "AI";
            ai.GetComponent<Player>().playerName = "AI";
            NetworkServer.Spawn(ai);
        }
    }

    public override void OnClientDisconnect(NetworkConnection conn)
    {
        if (OnError != null)
            OnError();
    }
}
