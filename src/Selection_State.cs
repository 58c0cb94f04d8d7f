/*
 * Server state that decides who plays first by assigning player numbers to the two round states.
 * It is finished by its first update.
 */
using UnityEngine;

public class Selection_State : AbstractState
{
	private bool isStateEnd;

	public bool DebugForcePlayer1;

	public Selection_State() {}

	public override void Enter(AbstractState previous)
	{
		Debug.Log("Enter Selection State");
		isStateEnd = false;
		SelectFirstPlayer();
		

	}

	public override bool UpdateState()
	{
		return !isStateEnd;
	}

	public override void Exit()
	{

		Debug.Log("Exit Selection State");
	}

	private void SelectFirstPlayer()
	{

		float random = Random.value;
		// Random.value lies between 0 and 1, so each ordering has roughly even odds; the debug
		// flag forces player 1 into Round1.
		if(random <= 0.5f || DebugForcePlayer1) {
			((Round_State)ServerStates.Instance.Round1).playerNumber =1;
			((Round_State)ServerStates.Instance.Round2).playerNumber =2;
		}
		else
		{
			((Round_State)ServerStates.Instance.Round1).playerNumber =2;
			((Round_State)ServerStates.Instance.Round2).playerNumber =1;

		}


		// The choice is made inside Enter, so UpdateState returns false straight away and the
		// state lasts only through its entry.
		isStateEnd = true;
	}

	private void UNetVersion()
	{
	}
	
	public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
	{
		bool syncVarDirty = false;
		bool result = base.OnSerialize(writer, forceAll);
		
		return syncVarDirty || result;
	}
	
	public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
