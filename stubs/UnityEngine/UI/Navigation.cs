// Stand-in for UnityEngine.UI's Navigation and ColorBlock: a Selectable's settings, kept as values.
namespace UnityEngine.UI
{
	public struct Navigation
	{
		/// <summary>
		/// Unity also has Horizontal (1) and Vertical (2); this stub has only these three modes.
		/// </summary>
		public enum Mode { None = 0, Automatic = 3, Explicit = 4 }

		public Mode mode;
		public Selectable selectOnDown;
		public Selectable selectOnLeft;
		public Selectable selectOnRight;

		public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
	}

	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
		public float colorMultiplier;
		public float fadeDuration;

		public static ColorBlock defaultColorBlock
		{
			get
			{
				return new ColorBlock
				{
					normalColor = new Color32(255, 255, 255, 255),
					highlightedColor = new Color32(245, 245, 245, 255),
					pressedColor = new Color32(200, 200, 200, 255),
					disabledColor = new Color32(200, 200, 200, 128),
					colorMultiplier = 1f,
					fadeDuration = 0.1f
				};
			}
		}
	}
}
