// Stand-in for Unity's UI package: the Text, Slider and Image components, holding what the scripts set.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
