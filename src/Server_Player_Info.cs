/*
 * Holds one player's id, display name and current health on the server.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Server_Player_Info : NetworkBehaviour
{
    public string playerID;
    public string playerName;
    public int currentHealth;

    [HideInInspector]
    public bool isAI;
}
