/*
 * Server state for one player's round. On entry it shows the active player's board and turn
 * through RPCs to both board views. It then keeps running until the game master raises its
 * end-of-turn event. playerNumber is assigned beforehand by Selection_State.
 */
using UnityEngine;
public class Round_State : AbstractState
{
	//1 or 2 regarding the hand player number
	public int playerNumber;
	private bool endOfState;


	public Round_State() {}

	public override void Enter(AbstractState previous)
	{
		Debug.Log("Enter Round State");
		// Reset on every entry so that a round entered again does not end at once on the previous
		// turn's flag.
		endOfState = false;
		// Subscribing here and unsubscribing in Exit ties EndTurn to this round's active period,
		// so a round that has exited no longer ends on later turn events.
		Server_GameMaster.Instance.EndOfTurnEvent += EndTurn;
		SelectPlayer();


	}

	public override bool UpdateState()
	{
		// Returning true keeps the state machine in this state; it becomes false once EndTurn has
		// fired.
		return !endOfState;
	}

	public override void Exit()
	{
		Server_GameMaster.Instance.EndOfTurnEvent -= EndTurn;
		Debug.Log("Exit Selection State");

	}

	private void SelectPlayer()
	{
		// Any value other than 1 is treated as player 2.
		if(playerNumber == 1)
		{
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcSetPlayerBoardVisible(true);
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcSetPlayerTurn(true);
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcSetPlayerBoardVisible(false);
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcSetPlayerTurn(false);
		}
		else
		{
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcSetPlayerBoardVisible(false);
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcSetPlayerTurn(false);
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcSetPlayerBoardVisible(true);
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcSetPlayerTurn(true);
		}
	}

	private void EndTurn()
	{
		Debug.Log("End Turn");
		endOfState = true;
	}

	private void UNetVersion()
	{
	}
	
	public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
	{
		bool syncVarDirty = false;
		// The class has no synchronized fields of its own, so only the base class's dirty result
		// matters.
		bool result = base.OnSerialize(writer, forceAll);

		return syncVarDirty || result;
	}
	
	public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
