/*
 * Holds one reference per server game phase so that states can reach each other, as
 * Selection_State does with Round1 and Round2.
 */
using UnityEngine;

public class ServerStates : Singleton<ServerStates> {

	public AbstractState Wait;
	public AbstractState Distribution;
	public AbstractState Selection;
	public AbstractState Round1;
	public AbstractState Round2;
	public AbstractState Fight;
	public AbstractState End;

}
