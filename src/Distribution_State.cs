/*
 * Deals the cards for a new round on the server. Entering the state tells both player views that
 * distribution has begun and starts a coroutine. The coroutine shows both boards, tops up each
 * hand in turn, deals the shared board cards and then waits TimeToWait. UpdateState reports the
 * state as running until the coroutine sets isStateEnd.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;

public class Distribution_State : AbstractState
{
    bool isStateEnd;
    public float TimeToWait = 5f;
    /// <summary>
    /// One cached 0.1 second delay is reused between every dealt card.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(0.1f);
    
    public override void Enter(AbstractState previous)
    {
        Debug.Log("Enter Distribution State");
        isStateEnd = false;
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcEnterDistributionState();
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcEnterDistributionState();
        Distribution();
    }

    public override bool UpdateState()
    {
        return !isStateEnd;
    }

    public override void Exit()
    {
        Debug.Log("Exit Distribution State");
    } 

    void Distribution()
    {
        StartCoroutine(Distribution_Coroutine());
    }

    IEnumerator Distribution_Coroutine()
    {
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcSetPlayerBoardVisible(true);
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcSetPlayerBoardVisible(true);

        // The loop always runs cardsByHand times but deals only while a hand is short. With
        // cardsByHand 6 and a hand already holding 4 cards, the first two passes deal and the last
        // four only wait.
        for (int i=0; i< NetworkSingleton<Server_GameValues>.Instance.cardsByHand;i++)
        {
            if(NetworkSingleton<Server_GameValues>.Instance.player1Hand.Count < NetworkSingleton<Server_GameValues>.Instance.cardsByHand)
                NetworkSingleton<Server_Deck>.Instance.AddCardToHand(1);
            yield return wait;
            if (NetworkSingleton<Server_GameValues>.Instance.player2Hand.Count < NetworkSingleton<Server_GameValues>.Instance.cardsByHand)
                NetworkSingleton<Server_Deck>.Instance.AddCardToHand(2);
            yield return wait;
        }

        for (int i = 0; i < NetworkSingleton<Server_GameValues>.Instance.cardsOnBoard; i++)
        {
            NetworkSingleton<Server_Deck>.Instance.AddCardToBoard();
            yield return wait;
        }
        
        yield return new WaitForSeconds(TimeToWait);
        isStateEnd = true;
    }   
}
