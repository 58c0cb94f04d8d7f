/*
 * Holds the server's game state: where each card sits, each player's info and view, and the match
 * settings. Other server classes find a player by comparing a playerID against playerInfo1 and
 * playerInfo2. They then update the matching info and tell both that player's view and the
 * opponent's view.
 */
using UnityEngine;
using System.Collections;
using System;

public class Server_GameValues : NetworkSingleton<Server_GameValues> {

    /// <summary>
    /// Each table maps a card instance id from Server_Deck to its card type id.
    /// </summary>
    public Hashtable serverBoard;
    public Hashtable player1Hand;
    public Hashtable player2Hand;

    /// <summary>
    /// Each player has three slots, filled by position in Server_Deck.MoveCardToFight.
    /// </summary>
    public int[] player1Fight;
    public int[] player2Fight;

    public Server_Player_Info playerInfo1;
    public Server_Player_Info playerInfo2;
    public Player_BoardView playerBoardView1;
    public Player_BoardView playerBoardView2;

    public Player player1;
    public Player player2;
    public int startHealth;
    public int cardsByHand = 6;
    public int cardsOnBoard = 6;

    public bool ai = false;

    // Use this for initialization
    void Start () {
        Reset();
    }

    public void SetPlayerName(String name, String playerID)
    {
        if(playerID == playerInfo1.playerID)
        {
            playerInfo1.playerName = name;
            playerBoardView1.CallRpcSetPlayerName(name);
            playerBoardView2.CallRpcSetOtherName(name);
        }else if(playerID == playerInfo2.playerID)
        {
            playerInfo2.playerName = name;
            playerBoardView2.CallRpcSetPlayerName(name);
            playerBoardView1.CallRpcSetOtherName(name);
        }
    }
    
    /// <summary>
    /// An id matching neither player is ignored. Because the second check is an else-if, player 1
    /// is the one updated if both players share an id.
    /// </summary>
    public void SetPlayerHealth(int value, String playerID, bool isStartHealth)
    {
        if (playerID == playerInfo1.playerID)
        {
            playerInfo1.currentHealth = value;
            playerBoardView1.CallRpcSetPlayerHealth(value, isStartHealth);
            playerBoardView2.CallRpcSetOtherHealth(value);
        }
        else if (playerID == playerInfo2.playerID)
        {
            playerInfo2.currentHealth = value;
            playerBoardView2.CallRpcSetPlayerHealth(value, isStartHealth);
            playerBoardView1.CallRpcSetOtherHealth(value);
        }
    }

    public void Reset()
    {
        // 6 is only the starting capacity, and the tables grow past it.
        serverBoard = new Hashtable(6);
        player1Hand = new Hashtable(6);
        player2Hand = new Hashtable(6);
        player1Fight = new int[3];
        player2Fight = new int[3];
    }
}
