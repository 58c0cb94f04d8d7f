/*
 * Acts as the AI's board view. It overrides the player board's client RPCs to keep its own list of
 * hand card ids and its health values, and it plays a whole move when told it is its turn.
 * AIControl asks AITransformation for a transformation. If none is found, it sends the oldest hand
 * card to the fight; otherwise it removes the transformation's first card from the hand and sends
 * the rest to the fight. It then ends the turn. Start must run before any RPC arrives, since it
 * creates the id list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AIBoardView : Player_BoardView  
{
    List<int> handCardsId;
    private Player player;
    private AITransformation ait;

    protected override void Start()
    {
        base.Start();
        // The capacity of 6 is only an initial size; the list grows with each RpcAddCardToHand.
        handCardsId = new List<int>(6);
        player = GetComponent<Player>();
        Singleton<Local_FightManager>.Instance.isIA = true;
        ait = new AITransformation();
    }

    [ClientRpc]
    public override void RpcSetPlayerTurn(bool yourTurn)
    {
        if (yourTurn)
        {
            Debug.Log("IATurn");
            // AIControl ends the turn itself, so the AI's entire move happens inside this call.
            AIControl();
        }
    }

    [ClientRpc]
    public override void RpcPlayerWin(bool win)
    {
        playerSetup.PlayerWin(win);
    }

    [ClientRpc]
    public override void RpcAddCardToHand(int dataId, int cardId)
    {
        // Only the unique card id is kept, because the move and remove commands below take that
        // id; dataId is dropped.
        handCardsId.Add(cardId);
    }

    [ClientRpc]
    public override void RpcSetPlayerHealth(int value, bool isStartHealth)
    {
        playerSetup.CurrentHealth = value;
        if (isStartHealth)
            playerSetup.StartHealth = value;
    }

    [ClientRpc]
    public override void RpcSetOtherHealth(int value)
    {
        playerSetup.OtherHealth = value;
    }

    [ClientRpc]
    public override void RpcReset()
    {
        // The last game's hand ids are gone from the server's hands.
        handCardsId.Clear();
        playerSetup.Reset();
    }

    public void AIControl()
    {
        Local_CardRenderer[] c = ait.SelectTransformation();

        // A null result means no transformation was found. The fallback plays handCardsId[0] in
        // slot 0, so the hand must hold at least one id here.
        if (c == null)
        {
            CallCmdMoveToFight(handCardsId[0], 0, true);
            handCardsId.RemoveAt(0);
        }
        else
        {
            for (int i = 0; i < c.Length; i++)
            {
                Debug.Log("Sortie de transformation : " + c[i]);
            }
            Debug.Log("Transformation selected");
            CallCmdRemoveCardToHand(c[0].UniqueId);
            // c[0] was already removed from the hand, so this starts at 1 and sends element i to
            // slot i - 1: c[1] to 0, c[2] to 1. Null entries are skipped.
            for (int i = 1; i < c.Length; i++)
            {
                if (c[i] != null)
                    CallCmdMoveToFight(c[i].UniqueId, i - 1, false);
            }
            // Keeps the local id list in step with the remove command sent for the same card.
            handCardsId.Remove(c[0].UniqueId);
        }
        player.CallCmdEndTurn();

    }

}
