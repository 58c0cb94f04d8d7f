/*
 * Carries game events between the server and one player's client. Each CallRpc method wraps its
 * arguments in a lambda for SendRpc. The matching Rpc method forwards the change to the local
 * scene singletons (Local_CardsManager, Local_FightManager, Local_PlayersInfoUI) or to this
 * player's Player_Setup. The Cmd methods go the other way: they hand card moves to Server_Deck and
 * fight results to the static EventEndFight, naming the player by its GameObject name.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Link between the server and one player's client. Each RPC acts on the local player's client
/// only; each command runs on the server with this player's id, its GameObject name.
/// </summary>
public class Player_BoardView : NetworkBehaviour
{
    /// <summary>
    /// Scenes.PlayerPrefab sets this to the Player_Setup on the same prefab; the health,
    /// distribution, win and reset RPCs use it.
    /// </summary>
    public Player_Setup playerSetup;

    /// <summary>
    /// The event is static, so one subscription hears every player's report. Subscribers get the
    /// health sent to CmdEndFight and the reporting player's GameObject name.
    /// </summary>
    public delegate void EndFight(int damage, String playerId);
    public static event EndFight EventEndFight;

    /// <summary>
    /// Only the local player's view registers with Local_CardsManager, so the cards manager holds
    /// this client's own view and not the other player's.
    /// </summary>
    protected virtual void Start()
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.localPlayer_boardView = this;
    }

    /// <summary>
    /// Instantiates the prefab held by the Cards singleton, which Scenes.Game sets to the built
    /// card prefab, and initialises it with both ids, dataId first.
    /// </summary>
    Local_CardRenderer CreateCard(int dataId, int cardId)
    {
        Local_CardRenderer card = Instantiate(Singleton<Cards>.Instance.CardRenderer).GetComponent<Local_CardRenderer>();
        card.CardInitialisation(dataId, cardId);
        return card;
    }

    [ClientRpc]
    public void RpcSetPlayerName(string playerName)
    {
        if (isLocalPlayer)
            Singleton<Local_PlayersInfoUI>.Instance.SetPlayerName(playerName);
    }

    /// <summary>
    /// The CallRpc methods never run the RPC body directly; each captures its arguments in a lambda
    /// and passes it to SendRpc.
    /// </summary>
    public void CallRpcSetPlayerName(string playerName)
    {
        SendRpc(() => RpcSetPlayerName(playerName));
    }

    [ClientRpc]
    public void RpcSetOtherName(string otherName)
    {
        if (isLocalPlayer)
            Singleton<Local_PlayersInfoUI>.Instance.SetOtherName(otherName);
    }

    public void CallRpcSetOtherName(string otherName)
    {
        SendRpc(() => RpcSetOtherName(otherName));
    }

    /// <summary>
    /// StartHealth changes only when isStartHealth is true. For example, a call with 30 and true
    /// sets both values to 30, while a later call with 25 and false lowers only CurrentHealth and
    /// leaves 30 for Player_Setup.Reset to restore.
    /// </summary>
    [ClientRpc]
    public virtual void RpcSetPlayerHealth(int value, bool isStartHealth)
    {
        if (isLocalPlayer)
        {
            Singleton<Local_PlayersInfoUI>.Instance.SetPlayerHealth(value);
            playerSetup.CurrentHealth = value;
            if (isStartHealth)
                playerSetup.StartHealth = value;
        }
    }

    public void CallRpcSetPlayerHealth(int value, bool isStartHealth)
    {
        SendRpc(() => RpcSetPlayerHealth(value, isStartHealth));
    }

    [ClientRpc]
    public virtual void RpcSetOtherHealth(int value)
    {
        if (isLocalPlayer)
        {
            Singleton<Local_PlayersInfoUI>.Instance.SetOtherHealth(value);
            playerSetup.OtherHealth = value;
        }
    }

    public void CallRpcSetOtherHealth(int value)
    {
        SendRpc(() => RpcSetOtherHealth(value));
    }

    /// <summary>
    /// The three add RPCs differ only in where the new card goes: the local board, the local hand
    /// or the other player's row, each keyed by cardId.
    /// </summary>
    [ClientRpc]
    public void RpcAddCardToBoard(int dataId, int cardId)
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.AddCardToBoard(cardId, CreateCard(dataId, cardId));
    }

    public void CallRpcAddCardToBoard(int dataId, int cardId)
    {
        SendRpc(() => RpcAddCardToBoard(dataId, cardId));
    }

    [ClientRpc]
    public virtual void RpcAddCardToHand(int dataId, int cardId)
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.AddCardToHand(cardId, CreateCard(dataId, cardId));
    }

    public void CallRpcAddCardToHand(int dataId, int cardId)
    {
        SendRpc(() => RpcAddCardToHand(dataId, cardId));
    }

    [ClientRpc]
    public void RpcAddCardOtherPlayer(int dataId, int cardId)
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.AddCardToOther(cardId, CreateCard(dataId, cardId));
    }

    public void CallRpcAddCardOtherPlayer(int dataId, int cardId)
    {
        SendRpc(() => RpcAddCardOtherPlayer(dataId, cardId));
    }

    [ClientRpc]
    public void RpcRemoveToBoard(int id)
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.RemoveCardToBoard(id);
    }

    public void CallRpcRemoveToBoard(int id)
    {
        SendRpc(() => RpcRemoveToBoard(id));
    }

    [ClientRpc]
    public void RpcRemoveToHand(int id)
    {
        // Local_CardsManager.RemoveCardToHand would send the command again, so the card is
        // destroyed from the hand here.
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.localHand.RemoveAndDestroyCard(id);
    }

    public void CallRpcRemoveToHand(int id)
    {
        SendRpc(() => RpcRemoveToHand(id));
    }

    [ClientRpc]
    public void RpcRemoveOtherPlayerCard(int id)
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.RemoveCardToOther(id);
    }

    public void CallRpcRemoveOtherPlayerCard(int id)
    {
        SendRpc(() => RpcRemoveOtherPlayerCard(id));
    }

    [ClientRpc]
    public void RpcMoveCardToOtherFight(int id, int position, bool hand)
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.MoveCardToOtherFight(id, position, hand);
    }

    public void CallRpcMoveCardToOtherFight(int id, int position, bool hand)
    {
        SendRpc(() => RpcMoveCardToOtherFight(id, position, hand));
    }

    /// <summary>
    /// Hides the start canvas when distribution begins. For a player without that canvas, such as
    /// the AI, SetStartCanvasVisible does nothing because startCanvas stays null.
    /// </summary>
    [ClientRpc]
    public void RpcEnterDistributionState()
    {
        if (isLocalPlayer)
            playerSetup.SetStartCanvasVisible(false);
    }

    public void CallRpcEnterDistributionState()
    {
        SendRpc(() => RpcEnterDistributionState());
    }

    [ClientRpc]
    public void RpcSetPlayerBoardVisible(bool visible)
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.SetBoardVisible(visible);
    }

    public void CallRpcSetPlayerBoardVisible(bool visible)
    {
        SendRpc(() => RpcSetPlayerBoardVisible(visible));
    }

    [ClientRpc]
    public virtual void RpcSetPlayerTurn(bool yourTurn)
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.SetPlayerTurn(yourTurn);
    }

    public void CallRpcSetPlayerTurn(bool yourTurn)
    {
        SendRpc(() => RpcSetPlayerTurn(yourTurn));
    }

    [ClientRpc]
    public void RpcStartFight()
    {
        if (isLocalPlayer)
            Singleton<Local_FightManager>.Instance.StartFight();
    }

    public void CallRpcStartFight()
    {
        SendRpc(() => RpcStartFight());
    }

    [ClientRpc]
    public void RpcStartFightRound(int round)
    {
        if (isLocalPlayer)
            Singleton<Local_FightManager>.Instance.Fight(round);
    }

    public void CallRpcStartFightRound(int round)
    {
        SendRpc(() => RpcStartFightRound(round));
    }

    [ClientRpc]
    public void RpcStopFights()
    {
        if (isLocalPlayer)
            Singleton<Local_FightManager>.Instance.ClearFightcards();
    }

    public void CallRpcStopFights()
    {
        SendRpc(() => RpcStopFights());
    }

    [ClientRpc]
    public void RpcClearBoard()
    {
        if (isLocalPlayer)
            Singleton<Local_CardsManager>.Instance.ClearBoard();
    }

    public void CallRpcClearBoard()
    {
        SendRpc(() => RpcClearBoard());
    }

    /// <summary>
    /// Player_Setup.PlayerWin finishes at once for the AI. Otherwise it shows the Victory or Defeat
    /// panel, whose Continue button finishes later.
    /// </summary>
    [ClientRpc]
    public virtual void RpcPlayerWin(bool win)
    {
        if (isLocalPlayer)
            playerSetup.PlayerWin(win);
    }

    public void CallRpcPlayerWin(bool win)
    {
        SendRpc(() => RpcPlayerWin(win));
    }

    /// <summary>
    /// Cards are cleared first. Player_Setup.Reset then restores CurrentHealth to StartHealth,
    /// clears isReady so CmdReady counts again, and shows the start canvas.
    /// </summary>
    [ClientRpc]
    public virtual void RpcReset()
    {
        if (isLocalPlayer)
        {
            Singleton<Local_CardsManager>.Instance.ClearAll();
            playerSetup.Reset();
        }
    }

    public void CallRpcReset()
    {
        SendRpc(() => RpcReset());
    }

    /// <summary>
    /// name is this object's GameObject name: NetworkManager_Custom sets it to "Player" plus
    /// connectionId + 1, so connection 0 gives Player1, and names the AI "AI".
    /// </summary>
    [Command]
    public void CmdMoveToFight(int id, int position, bool hand)
    {
        NetworkSingleton<Server_Deck>.Instance.MoveCardToFight(id, name, position, hand);
    }

    public void CallCmdMoveToFight(int id, int position, bool hand)
    {
        CmdMoveToFight(id, position, hand);
    }

    /// <summary>
    /// Removes the card from this player's hand in Server_Deck on the server; RpcRemoveToHand then
    /// destroys it on the client.
    /// </summary>
    [Command]
    public void CmdRemoveCardToHand(int id)
    {
        NetworkSingleton<Server_Deck>.Instance.RemoveCardFromHand(id, name);
    }

    public void CallCmdRemoveCardToHand(int id)
    {
        CmdRemoveCardToHand(id);
    }

    /// <summary>
    /// Reports this player's health at the end of a fight round.
    /// </summary>
    [Command]
    public void CmdEndFight(int health)
    {
        // With no subscriber the report is dropped.
        if (EventEndFight != null)
            EventEndFight(health, name);
    }
}
