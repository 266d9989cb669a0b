/*
 * WP8Message.Create builds a GameObject that holds a title and a message. onPopUpCallBack invokes
 * OnComplete, dispatches "complete" and then destroys the popup.
 */
using UnityEngine;
using UnionAssets.FLE;

public class WP8PopupBase:EventDispatcher  {


	public string title;

	public string message;

}


public class WP8Message:WP8PopupBase {
	
	/// <summary>
	/// Starts as an empty delegate, so invoking it needs no null check.
	/// </summary>
	public System.Action OnComplete = delegate {};
	
	
	
	public static WP8Message Create(string title, string  message) {
		GameObject obj = new GameObject ("WP8Message");
		WP8Message tmp_popup = obj.AddComponent<WP8Message> ();
		
		tmp_popup.title =  title;
		tmp_popup.message = message;

		
		tmp_popup.init ();

		return tmp_popup;
	}


	public void init() {
	}


	public void onPopUpCallBack() {

		
		OnComplete ();
		
		dispatch ("complete");
		
		Destroy (this.gameObject);
	}
}
