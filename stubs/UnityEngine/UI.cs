// Stand-in for Unity's UI (UnityEngine.UI): Text, Image, Outline hold their values.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		// Width of the text at its font size: each character half the font size wide.
		public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
	}

	public class Image : Graphic { }

	public class Outline : Behaviour
	{
		public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
	}
}

namespace UnityEngine.iOS
{
	// Named by the game's usings only.
	static class Device { }
}
