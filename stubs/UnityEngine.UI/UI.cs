// Stand-in for Unity's UI components (UnityEngine.UI.Text and Image): plain state that the host's
// show command prints.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Color color = Color.white;
		public Sprite sprite;
	}
}
