using UnityEngine;
using System;

public class Server_GameMaster : Singleton<Server_GameMaster>
{
	public delegate void EndOfTurn();
	public event EndOfTurn EndOfTurnEvent;

    public delegate void PlayerReady(String playerId, String playerName);
    public event PlayerReady EventPlayerReady;

    public delegate void PlayerFinish(String playerId);
    public event PlayerFinish EventPlayerFinish;

    AbstractState previousState;
	AbstractState currentState;

    public bool debug;

	void Start()
	{
		//On setup l'etat initiale du serveur
		currentState = Singleton<ServerStates>.Instance.Wait;
		// The first state has no predecessor, hence null.
		currentState.Enter(null);
	}

	void Update()
	{
		//On fait tourner l'etat courant tant qu'il l'indique
		if (!Application.isLoadingLevel && currentState != null)
		{
			// No state is updated while a level loads or after the chain has reached a null next.
			if (!currentState.UpdateState())
				ChangeState();
		}
	}

	void ChangeState()
	{
		//On change d'etat courant et on set tout en fonction de la nouvelle
		currentState.Exit();
		// Exit runs before next is read, so a state may still change next in Exit. The new state
		// receives the old one in Enter.
		previousState = currentState;
		currentState = previousState.next;
		if (currentState != null)
			currentState.Enter(previousState);
	}

	/// <summary>
	/// Return the current State
	/// </summary>
	/// <returns></returns>
	public AbstractState GetCurrentState()
	{
		return currentState;
	}

	/// <summary>
	/// Invoque l'evenement en fin de tour
	/// </summary>
	public void RoundEnd()
	{
		// Raising an event with no subscribers throws NullReferenceException. The same applies to
		// the two methods below.
		EndOfTurnEvent();
	}

    public void OnPlayerReady(String id, String name)
    {
        Debug.Log(name);
        EventPlayerReady(id, name);
    }

    public void OnPlayerFinish( String id)
    {
        EventPlayerFinish(id);
    }
}
