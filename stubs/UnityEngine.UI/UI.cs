// Stand-in for Unity's UI components: each keeps the value that the scripts set, nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}

	public class RawImage : Behaviour
	{
		public Texture texture;
	}

	public class Button : Behaviour { }
}
