// Stand-in for UnityEngine.Sprite, Font and TextAnchor: art assets (here only named placeholders) and text alignment.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		/// stand-in only: a placeholder sprite (the game's art is not here).
		public Sprite(string name) { this.name = name; }
	}

	public sealed class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, MiddleCenter = 4 }
}
