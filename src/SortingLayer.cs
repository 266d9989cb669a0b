 /*
  * Copies the sorting layer name and order set in the inspector onto this object's MeshRenderer at
  * start, in edit mode as well as at play time.
  */
 using UnityEngine;

[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{
	public string layerName;
	public int layerOrder;
	
	private MeshRenderer mRenderer;

	private void Awake()
	{
		mRenderer = GetComponent<MeshRenderer>();
	}

	private void Start()
	{
		mRenderer.sortingLayerName = layerName;
		mRenderer.sortingOrder = layerOrder;
	}
}
