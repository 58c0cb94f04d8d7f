/*
 * Runs the fight phase on the server in up to three rounds. After two seconds it starts the fight
 * and hides both boards, and after two more it starts round 0. Each round ends once both player
 * views have raised the static EndFight event. After round 2 the state picks what follows: another
 * distribution while both players still have health, otherwise the end state.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Networking;

public class Fight_State : AbstractState
{
    int fightRound;
    bool player1End;
    bool player2End;
    bool endOfState;

    public override void Enter(AbstractState previous)
    {
        Debug.Log("Enter Fight State");
        endOfState = false;
        fightRound = 0;       
        // EventEndFight is static, so the handler outlives this object unless Exit removes it.
        // Enter and Exit must stay paired.
        Player_BoardView.EventEndFight += new Player_BoardView.EndFight(OnEndFight);
        StartFight();
    }

    public override bool UpdateState()
    {
        
        return !endOfState;
    }

    public override void Exit()
    {
        Player_BoardView.EventEndFight -= new Player_BoardView.EndFight(OnEndFight);
        Debug.Log("Exit Fight State");
    }

 
    void StartFight()
    {
        StartCoroutine(StartFight_Coroutine());
    }
    IEnumerator StartFight_Coroutine()
    {
        yield return new WaitForSeconds(2f);
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcStartFight();
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcSetPlayerBoardVisible(false);
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcStartFight();
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcSetPlayerBoardVisible(false);
        yield return new WaitForSeconds(2f);
        Debug.Log("Fight "+ fightRound);
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcStartFightRound(fightRound);
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcStartFightRound(fightRound);
    }

    /// <summary>
    /// The reported value is passed to SetPlayerHealth, which stores it as the player's current
    /// health and mirrors it to both views.
    /// </summary>
    void OnEndFight(int damage, String playerId)
    {
        if (playerId == NetworkSingleton<Server_GameValues>.Instance.playerInfo1.playerID)
        {
            player1End = true;
            NetworkSingleton<Server_GameValues>.Instance.SetPlayerHealth(damage, playerId, false);
        }
        if(playerId == NetworkSingleton<Server_GameValues>.Instance.playerInfo2.playerID)
        {
            player2End = true;
            NetworkSingleton<Server_GameValues>.Instance.SetPlayerHealth(damage, playerId, false);
        }

        // The flags are cleared before the next round starts, so each round waits for two fresh
        // reports.
        if (player1End && player2End)
        {
            player1End = false;
            player2End = false;
            // Rounds are numbered 0 to 2. After both players finish round 2, fightRound becomes 3
            // and the fight stops.
            fightRound++;
            if (fightRound <= 2)
            {
                Debug.Log("Fight " + fightRound);
                NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcStartFightRound(fightRound);
                NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcStartFightRound(fightRound);
            }
            else
            {
                StopFighting();
            }
        }
    }
   
    void StopFighting()
    {
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcStopFights();
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcStopFights();
        // Both players need health above zero to continue. If either is at zero or below, the End
        // state follows and the boards are not cleared.
        if (NetworkSingleton<Server_GameValues>.Instance.playerInfo1.currentHealth > 0 && NetworkSingleton<Server_GameValues>.Instance.playerInfo2.currentHealth > 0)
        {
            next = Singleton<ServerStates>.Instance.Distribution;
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcClearBoard();
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcClearBoard();
            endOfState = true;
        }
        else
        {
            next = Singleton<ServerStates>.Instance.End;
            endOfState = true;
        }
    }

    
}
