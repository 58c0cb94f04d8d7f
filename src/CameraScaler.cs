/*
 * Each frame, sets the camera's orthographic size from its aspect ratio, giving wider screens a
 * smaller size; aspect mirrors the ratio for inspection.
 */
using UnityEngine;

public class CameraScaler : MonoBehaviour {

	public Camera playerCamera;

	public float aspect;
	void Update()
	{
		aspect =playerCamera.aspect;
		// Thresholds are checked from widest down, so the first match wins; for example, an aspect
		// of 1.6 gets 12.0.
		if(playerCamera.aspect>=1.7f)
		{
			playerCamera.orthographicSize = 10.8f;
		}
		else if(playerCamera.aspect>1.55f)
		{
			playerCamera.orthographicSize = 12.0f;
		}
		else if(playerCamera.aspect>1.5f)
		{
			playerCamera.orthographicSize = 12.8f;
		}
		else if(playerCamera.aspect>1.25f)
		{
			playerCamera.orthographicSize = 14.4f;
		}
		else
		{
			playerCamera.orthographicSize = 15.4f;
		}



	}



}
