using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small tools for the scene builders: objects under a parent, UI objects with a RectTransform, texts,
/// images, buttons, and blank placeholders for missing art and clips.
/// </summary>
public static class Build
{
	public static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static GameObject UI(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return UI(name, parent).AddComponent<T>();
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent)
	{
		return Add<Image>(name, parent);
	}

	/// <summary>A button with an Image as its target graphic and, when a label is given, a child Text.</summary>
	public static Button Button(string name, Transform parent, string label = null)
	{
		GameObject go = UI(name, parent);
		Image image = go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		b.targetGraphic = image;
		if (label != null) Text("Text", go.transform, label);
		return b;
	}

	/// <summary>A button whose target graphic is its own Text (as the menus' text buttons are).</summary>
	public static Button TextButton(string name, Transform parent, string label)
	{
		GameObject go = UI(name, parent);
		Text t = go.AddComponent<Text>();
		t.text = label;
		Button b = go.AddComponent<Button>();
		b.targetGraphic = t;
		return b;
	}

	public static Sprite Sprite(string name) { return new Sprite(name); }
	public static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.Create(name, seconds); }
}
