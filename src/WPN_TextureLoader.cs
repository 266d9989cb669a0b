using UnityEngine;
using System.Collections;
using UnionAssets.FLE;

public class WPN_TextureLoader  : EventDispatcher  {

	private string _url;

	public static WPN_TextureLoader Create() {
		
		// A GameObject is needed because the coroutine runs on this component.
		GameObject obj = new GameObject ("WPN_TextureLoader");
		return obj.AddComponent<WPN_TextureLoader> ();
	}

	public void LoadTexture(string url) {
		_url = url;
		StartCoroutine (LoadCoroutin ());
	}

	private IEnumerator LoadCoroutin() {
		WWW www = new WWW(_url);
		yield return www;
		
		// Fires once the request completes, whether or not the download succeeded.
		dispatch ("loaded", www.texture);
		www.Dispose();
		Destroy(gameObject);
	}

}
