using UnityEngine;
using UnityEngine.Networking;

public class Player : NetworkBehaviour
{
    public string playerName;
    public bool isAI;

    // Use this for initialization
    void Start()
    {
        // Only the human local player registers itself with the card manager.
        if (isLocalPlayer && !isAI)
        {
            Singleton<Local_CardsManager>.Instance.player = this;
        }
    }

    [ClientRpc]
    public void RpcStartPlay()
    {
        // Runs on each client, which then asks the server to record its name.
        CmdSetPlayerName();
    }

    [Command]
    public void CmdSetPlayerName()
    {
        NetworkSingleton<Server_GameValues>.Instance.SetPlayerName(playerName, name);
    }

    /// <summary>
    /// Call that if the player doesn't want to do anymore actions.
    /// </summary>
    [Command]
    public void CmdEndTurn()
    {
        Singleton<Server_GameMaster>.Instance.RoundEnd();
    }

    public void CallCmdEndTurn()
    {
        CmdEndTurn();
    }

}
