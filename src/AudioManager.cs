/*
 * Posts named sound events to Fabric's EventManager, with this manager's own game object as the
 * source, and logs each event name when debug is set.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
	public bool debug;
	
	public void PlayEvent(string eventName)
	{
		if(debug)
		{
			Debug.Log("Play event : " + eventName);
		}
		
		Fabric.EventManager.Instance.PostEvent(eventName,this.gameObject);
	}
	
	public void StopEvent(string eventName, int fadeOut, GameObject obj)
	{
	}
	
	public void PauseEvent(string eventName, int fadeOut, GameObject obj)
	{
	}
	
	public void ResumeEvent(string eventName, int fadeIn, GameObject obj)
	{
	}
}
