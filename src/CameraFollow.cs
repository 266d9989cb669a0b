using UnityEngine;

/// <summary>
/// Follows the player with smoothing while the game runs and eases toward a second target once
/// GameOver is set.
/// </summary>
public class CameraFollow : MonoBehaviour {
	public float yOffset;
	public Transform primeTarget;
	public Transform secondaryTarget;

	public float smoothTime = 0.3f;

	Transform thisTransform;
	Vector2 velocity;

	void Start(){
		thisTransform = transform;
	}

	// Update is called once per frame
	void LateUpdate () {
		if (!ControllerOfGame.GameOver) {
			// Outside x in (-6, 6) the camera holds its x, so the screen edge stops at the play
			// area.
			if(primeTarget.position.x > -6f && primeTarget.position.x < 6f){
				// camera will only follow player in x axis when player is in set bounds
				float posX = Mathf.SmoothDamp(thisTransform.position.x, primeTarget.position.x, ref velocity.x, smoothTime);
				thisTransform.position = new Vector3(posX, thisTransform.position.y, thisTransform.position.z);
			}
			// Below y = -11 the camera stops tracking vertically; yOffset keeps the player below
			// centre.
			if(primeTarget.position.y >= -11f){
				// camera will only follow player in y axis when player is in set bounds

				float posY = Mathf.SmoothDamp(thisTransform.position.y, primeTarget.position.y + yOffset, ref velocity.y, smoothTime);
				thisTransform.position = new Vector3(thisTransform.position.x, posY, thisTransform.position.z);
			}

		} else {
			// turn camera to follow dummy object in DeathCam
			float posX = Mathf.SmoothDamp (thisTransform.position.x, secondaryTarget.position.x, ref velocity.x, 0.5f);
			thisTransform.position = new Vector3 (posX, thisTransform.position.y, thisTransform.position.z);
			float posY = Mathf.SmoothDamp (thisTransform.position.y, secondaryTarget.position.y, ref velocity.y, 0.5f);
			thisTransform.position = new Vector3 (thisTransform.position.x, posY, thisTransform.position.z);
		}
	}
}
