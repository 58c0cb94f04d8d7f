/*
 * Closes a game on the server. On entry it tells each player view whether that player won, judged
 * by health above zero, and starts listening for players who report they are finished. Once both
 * have reported, health, client boards and server tables are reset and the state ends. Exit
 * removes the listener.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;

public class End_State : AbstractState
{

    bool endOfState;
    bool player1Finish;
    bool player2Finish;
    public override void Enter(AbstractState previous)
    {
        Debug.Log("Enter End State");
        endOfState = false;
        player1Finish = false;
        player2Finish = false;


        Debug.Log("Add EventPlayerFinish");
        // Exit removes the handler with a new delegate instance, and C# delegate equality compares
        // target and method, so that removal matches this subscription.
        Singleton<Server_GameMaster>.Instance.EventPlayerFinish += new Server_GameMaster.PlayerFinish(OnFinish);
        Winning();
    }

    public override bool UpdateState()
    {
        return !endOfState;
    }

    public override void Exit()
    {

        Debug.Log("Remove EventPlayerFinish");
        Singleton<Server_GameMaster>.Instance.EventPlayerFinish -= new Server_GameMaster.PlayerFinish(OnFinish);
    }

    void Winning()
    {
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcPlayerWin( NetworkSingleton<Server_GameValues>.Instance.playerInfo1.currentHealth > 0 );
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcPlayerWin(NetworkSingleton<Server_GameValues>.Instance.playerInfo2.currentHealth > 0);
    }

    /// <summary>
    /// An id matching neither player is ignored, and repeated reports from one player only set the
    /// same flag again.
    /// </summary>
    void OnFinish( String id)
    {
        if (id == NetworkSingleton<Server_GameValues>.Instance.playerInfo1.playerID)
            player1Finish = true;
        if (id == NetworkSingleton<Server_GameValues>.Instance.playerInfo2.playerID)
            player2Finish = true;

        if (player1Finish && player2Finish)
            FinishGame();
    }

    void FinishGame()
    {
        // Health is written directly to both infos here rather than through SetPlayerHealth, so no
        // health RPC is sent. The views are reset through CallRpcReset instead.
        NetworkSingleton<Server_GameValues>.Instance.playerInfo1.currentHealth = NetworkSingleton<Server_GameValues>.Instance.startHealth;
        NetworkSingleton<Server_GameValues>.Instance.playerInfo2.currentHealth = NetworkSingleton<Server_GameValues>.Instance.startHealth;
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcReset();
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcReset();
        NetworkSingleton<Server_GameValues>.Instance.Reset();
        endOfState = true;
    }   
}
