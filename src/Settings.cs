/*
 * On load, restores normal time speed and caps the frame rate at 60.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
	private void Awake()
	{
		Time.timeScale = 1.0f;
		Application.targetFrameRate = 60;
	}
}			
