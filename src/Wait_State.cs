/*
 * Server state that waits for two players to report ready. Each ready event from the game master
 * binds the named player object to slot 1 or 2 in Server_GameValues, records its id and name, and
 * sends the name to its board view. The second arrival also sets both players' health and tells
 * each board its opponent's name, which ends the state.
 */
using UnityEngine;

public class Wait_State : AbstractState
{
	private bool gameReady;
	/// <summary>
	/// Counts arrivals: 0 before anyone, 1 after the first; every later arrival is placed in slot
	/// 2.
	/// </summary>
	private int nbConnection;


	public Wait_State() {}
	
	public override void Enter(AbstractState previous)
	{
		Debug.Log("Enter Wait State");
		// Reset on entry so that a wait entered again starts with no players bound.
		gameReady = false;
		nbConnection = 0;

		Server_GameMaster.Instance.EventPlayerReady += AddPlayer;


	}
	
	public override bool UpdateState()
	{
		return !gameReady;
	}

	public override void Exit()
	{
		
		Server_GameMaster.Instance.EventPlayerReady -= AddPlayer;



		Debug.Log("Exit Wait State");
	}

	private void AddPlayer(string id, string playerName)
	{
		Debug.Log("Player "+ id + " Name " + playerName);
		// The player object is looked up by a name equal to its id, so the object must carry that
		// name.
		GameObject newPlayer = GameObject.Find(id);
		if(nbConnection == 0) {
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView1 = newPlayer.GetComponent<Player_BoardView>();
			NetworkSingleton<Server_GameValues>.Instance.player1 = newPlayer.GetComponent<Player>();


			NetworkSingleton<Server_GameValues>.Instance.playerInfo1.playerID = id;
			NetworkSingleton<Server_GameValues>.Instance.playerInfo1.playerName = playerName;



			NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcSetPlayerName(playerName);

			
			nbConnection=1;
		} else {
			Debug.Log("Deuxième joueur in");
			NetworkSingleton<Server_GameValues>.Instance.playerBoardView2 = newPlayer.GetComponent<Player_BoardView>();
			NetworkSingleton<Server_GameValues>.Instance.player2 = newPlayer.GetComponent<Player>();

			NetworkSingleton<Server_GameValues>.Instance.playerInfo2.playerID = id;
			NetworkSingleton<Server_GameValues>.Instance.playerInfo2.playerName = playerName;



			NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcSetPlayerName(playerName);




			// Runs only after both info slots are filled, because each player's setup needs the
			// other player's name.
			ConfigurePlayers();
			gameReady = true;
		}
	}

	private void ConfigurePlayers()
	{
		// Each player gets startHealth, with the final true passed as given; board 1 receives
		// player 2's name and board 2 receives player 1's.
		NetworkSingleton<Server_GameValues>.Instance.SetPlayerHealth(NetworkSingleton<Server_GameValues>.Instance.startHealth, NetworkSingleton<Server_GameValues>.Instance.playerInfo1.playerID, true);
		NetworkSingleton<Server_GameValues>.Instance.playerBoardView1.CallRpcSetOtherName(NetworkSingleton<Server_GameValues>.Instance.playerInfo2.playerName);
		NetworkSingleton<Server_GameValues>.Instance.SetPlayerHealth(NetworkSingleton<Server_GameValues>.Instance.startHealth, NetworkSingleton<Server_GameValues>.Instance.playerInfo2.playerID, true);
		NetworkSingleton<Server_GameValues>.Instance.playerBoardView2.CallRpcSetOtherName(NetworkSingleton<Server_GameValues>.Instance.playerInfo1.playerName);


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
