/*
 * Creates and moves cards on the server, keeping the tables in Server_GameValues in step with both
 * player views. Each new card gets a unique instance id from a shared counter and a card type id
 * drawn at random from the card data manager. The instance id is the key in the board and hand
 * tables, and the type id is the stored value. A move to a fight slot copies the type id out of
 * the source table and removes the entry.
 */
using UnityEngine;

/// <summary>
/// Class that is responsable for add, remove and move card in the deck on server
/// </summary>
public class Server_Deck : NetworkSingleton<Server_Deck>
{
    /// <summary>
    /// The counter is static, so ids keep rising across instances and across games, and Reset in
    /// Server_GameValues does not touch it. Starting at -1 makes the first id 0.
    /// </summary>
    static int cardUniqueId = -1;

    int GetCardUniqueId()
    {
        cardUniqueId++;
        return cardUniqueId;
    }

    public int AddCardToBoard()
    {
        int id = GetCardUniqueId();
        int cardId = Local_CardDataManager.Instance.GetRandomCardIdToBoardDeck();
        // Both views get the same type id and instance id, so later removes and moves can name the
        // card by its instance id.
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcAddCardToBoard(cardId, id);
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcAddCardToBoard(cardId, id);
        NetworkSingleton<Server_GameValues>.Instance.serverBoard[id] = cardId;

        return id;
    }

    /// <summary>
    /// The owner's view gets the card through AddCardToHand, and the opponent's view gets it
    /// through AddCardOtherPlayer. Any playerNumber other than 1 or 2 still uses up an id and a
    /// random draw, but deals nothing and returns -1.
    /// </summary>
    public int AddCardToHand(int playerNumber)
    {       
        int id = GetCardUniqueId();
        int cardId = Local_CardDataManager.Instance.GetRandomCardIdToHandDeck();
        if (playerNumber == 1)
        {
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcAddCardToHand(cardId, id);
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcAddCardOtherPlayer(cardId, id);
            NetworkSingleton<Server_GameValues>.Instance.player1Hand[id] = cardId;
            return id;
        }
        else if (playerNumber == 2)
        {
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcAddCardToHand(cardId, id);
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcAddCardOtherPlayer(cardId, id);
            NetworkSingleton<Server_GameValues>.Instance.player2Hand[id] = cardId;
            return id;
        }

        return -1;
    }

    public void RemoveCardFromBoard(int id)
    {
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcRemoveToBoard(id);
        NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcRemoveToBoard(id);
    }

    /// <summary>
    /// A playerID matching neither player changes nothing.
    /// </summary>
    public void RemoveCardFromHand(int id, string playerID)
    {
        if (playerID == NetworkSingleton<Server_GameValues>.Instance.playerInfo1.playerID)
        {
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcRemoveToHand(id);
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcRemoveOtherPlayerCard(id);
            NetworkSingleton<Server_GameValues>.Instance.player1Hand.Remove(id);
        }
        else if (playerID == NetworkSingleton<Server_GameValues>.Instance.playerInfo2.playerID)
        {
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcRemoveToHand(id);
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcRemoveOtherPlayerCard(id);
            NetworkSingleton<Server_GameValues>.Instance.player2Hand.Remove(id);
        }
    }

    /// <summary>
    /// cardPosition indexes the three-slot fight arrays, so it must be 0 to 2. The id must be a key
    /// in the source table, because a missing key yields null and the cast to int then fails. Only
    /// the opponent's view is told of the move.
    /// </summary>
    public void MoveCardToFight(int id,string playerID, int cardPosition, bool hand)
    {
        Debug.Log("Server : Move card To fight : " +id+" from "+playerID);
        if (playerID == NetworkSingleton<Server_GameValues>.Instance.playerInfo1.playerID)
        {
            if (hand)
            {
                NetworkSingleton<Server_GameValues>.Instance.player1Fight[cardPosition] = (int)NetworkSingleton<Server_GameValues>.Instance.player1Hand[id];
                NetworkSingleton<Server_GameValues>.Instance.player1Hand.Remove(id);
            }
            else
            {
                NetworkSingleton<Server_GameValues>.Instance.player1Fight[cardPosition] = (int)NetworkSingleton<Server_GameValues>.Instance.serverBoard[id];
                NetworkSingleton<Server_GameValues>.Instance.serverBoard.Remove(id);
            }
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcMoveCardToOtherFight(id, cardPosition, hand);
        }
        else if (playerID == NetworkSingleton<Server_GameValues>.Instance.playerInfo2.playerID)
        {
            if (hand)
            {
                NetworkSingleton<Server_GameValues>.Instance.player2Fight[cardPosition] = (int)NetworkSingleton<Server_GameValues>.Instance.player2Hand[id];
                NetworkSingleton<Server_GameValues>.Instance.player2Hand.Remove(id);
            }
            else
            {
                NetworkSingleton<Server_GameValues>.Instance.player2Fight[cardPosition] = (int)NetworkSingleton<Server_GameValues>.Instance.serverBoard[id];
                NetworkSingleton<Server_GameValues>.Instance.serverBoard.Remove(id);
            }
            NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcMoveCardToOtherFight(id, cardPosition, hand);
        }
    }
}
