/*
 * Create makes a GameObject that survives scene loads and records the scene active when it woke.
 * While a different scene is loaded, OnGUI draws a green Back button that reloads that first
 * scene.
 */
using UnityEngine;
using UnionAssets.FLE;

public class WP8NativePreviewBackButton : WPNFeaturePreview {
	
	

	private string initalSceneName = "scene";
	
	public static WP8NativePreviewBackButton Create() {
		
		GameObject obj = new GameObject ("BackButton");
		return obj.AddComponent<WP8NativePreviewBackButton> ();
	}
	
	void Awake() {
		DontDestroyOnLoad(gameObject);	
		initalSceneName = Application.loadedLevelName;
	}
	

	
	void OnGUI() {
		
		float buttonSize = 120;
		
		// With buttonSize 120, the 120×48 button sits 144 px from the right edge and 24 px from
		// the top.
		float x = Screen.width - buttonSize * 1.2f;
		float y = buttonSize * 0.2f;
		
		
	
		
		
		if(Application.loadedLevelName.Equals(initalSceneName) == false) {
			Color col = GUI.color;
			
			GUI.color = Color.green;
			if(GUI.Button(new Rect(x, y, buttonSize, buttonSize*0.4f), "Back")) {
				Application.LoadLevel(initalSceneName);
			}  
			
			
			GUI.color = col;
			
		}
		
		
	
		
	}
	
}
