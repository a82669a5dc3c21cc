/*
 * Runs the game's scripts from typed console lines. Start resets Engine with a data folder, hooks
 * Scenes.Build to every scene load, loads the first scene and calls Engine.Step once. Execute
 * splits each line into a command word and its argument, acts through Input or UIInput, then calls
 * Engine.Step; wait calls Engine.Run with the seconds instead, and show prints. Show prints the
 * active scene name, walks every active root object's tree for visible texts, buttons, partial
 * fills, selection lines and sliders, then adds the car, the clock and the active zombies. Quit
 * sends OnApplicationQuit to every GameObject found.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part for the example and the tests: a new world, the scene builders hooked to scene loads,
/// and the typed commands (click, hold, release, drag, touch, lift, key, wait, show, quit).
/// </summary>
public class Runner
{
	public static string DefaultDataPath()
	{
		// Resolves to a unity-standin/persistent folder under the local application data folder;
		// SpecialFolderOption.Create makes the base folder exist, and Start creates the rest.
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-standin", "persistent");
	}

	public void Start(string scene, string persistentDataPath)
	{
		Directory.CreateDirectory(persistentDataPath);
		Engine.Reset(persistentDataPath, typeof(MenuUI).Assembly);
		Scenes.FirstMenu = true;
		// Registered before LoadScene, so the first scene is built as well; every later load
		// builds its scene by name through Scenes.Build.
		SceneManager.sceneLoaded += (s, mode) => Scenes.Build(s.name);
		SceneManager.LoadScene(scene);
		Engine.Step();
	}

	public void Quit()
	{
		// Every GameObject found gets the message; DontRequireReceiver lets objects without an
		// OnApplicationQuit method pass without an error.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Runs one typed line and returns what it prints.</summary>
	public string Execute(string line)
	{
		// At most two parts: "drag Canvas/Volume 0.5" gives the command "drag" and the argument
		// "Canvas/Volume 0.5"; an empty line gives "" and prints nothing.
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "": return "";
			case "wait":
				// Seconds are read in the invariant culture, so "wait 1.5" means 1.5 everywhere;
				// text that is not a number makes float.Parse throw.
				Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				return "";
			case "show": return Show();
			case "key":
				// Key names ignore case, so "key escape" gives KeyCode.Escape; an unknown name
				// makes Enum.Parse throw.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Engine.Step();
				return "";
			case "click":
			case "hold":
			case "release":
				// GameObject.Find sees only active objects and takes a slash path in the form
				// PathOf prints.
				GameObject go = GameObject.Find(arg);
				if (go == null) return "no active object at " + arg + "\n";
				if (parts[0] == "click") UIInput.Click(go);
				else if (parts[0] == "hold") UIInput.Hold(go);
				else UIInput.Release(go);
				Engine.Step();
				return "";
			case "drag":
				// The value follows the last space: for "Canvas/Volume 0.75" the path is
				// "Canvas/Volume" and the value " 0.75". With no space, LastIndexOf gives -1, the
				// path is empty, and no slider is found.
				string path = arg.Substring(0, Math.Max(0, arg.LastIndexOf(' ')));
				GameObject sliderGo = GameObject.Find(path);
				if (sliderGo == null || sliderGo.GetComponent<Slider>() == null) return "no active slider at " + path + "\n";
				UIInput.Drag(sliderGo, float.Parse(arg.Substring(path.Length), System.Globalization.CultureInfo.InvariantCulture));
				Engine.Step();
				return "";
			case "touch":
			case "lift":
				// Each token is "x,y": "touch 100,200 300,400" sets two touches at (100, 200) and
				// (300, 400). Lift passes an empty array, so no touch remains.
				Input.SetTouches(parts[0] == "lift" ? new Vector2[0] : arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(p => p.Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray())
					.Select(xy => new Vector2(xy[0], xy[1])).ToArray());
				Engine.Step();
				return "";
			default: return "unknown command: " + parts[0] + " (click PATH, hold PATH, release PATH, drag PATH VALUE, touch X,Y [X,Y ...], lift, key NAME, wait SECONDS, show, quit)\n";
		}
	}

	/// <summary>The active scene and the texts and buttons that are visible.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene: ").Append(SceneManager.GetActiveScene().name).Append('\n');
		// Only root objects start a walk, and ShowTree reaches the rest, so each object is printed
		// once.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
			ShowTree(go.transform, sb);
		Transform car = GameManager.carTransform;
		NetworkCarController netCar = UnityEngine.Object.FindObjectOfType<NetworkCarController>();
		// The car comes from GameManager.carTransform, or else from a NetworkCarController in the
		// scene.
		if (car == null && netCar != null) car = netCar.transform;
		if (car != null && car.gameObject.activeInHierarchy)
			sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "  car: position ({0:0.0}, {1:0.0}, {2:0.0}) heading {3:0}\n", car.position.x, car.position.y, car.position.z, car.eulerAngles.y);
		CarControllerNew controller = car != null ? car.GetComponent<CarControllerNew>() : null;
		// The world line needs both a CarControllerNew on the car, whose spotLights give the
		// headlights state, and a DayNightCycle in the scene.
		if (controller != null && UnityEngine.Object.FindObjectOfType<DayNightCycle>() != null)
			sb.AppendFormat("  world: clock {0} ({1}), fog {2}, headlights {3}\n", DayNightCycle.GetCurTime, DayNightCycle.IsNight() ? "night" : "day", (Color32)RenderSettings.fogColor, controller.spotLights.activeSelf ? "on" : "off");
		ZombieSpawner spawner = UnityEngine.Object.FindObjectOfType<ZombieSpawner>();
		// Inactive zombies are counted too, so each number is a position among all the spawner's
		// zombies, and hidden ones leave gaps in the numbering.
		Zombie[] zombies = spawner != null ? spawner.GetComponentsInChildren<Zombie>(true) : new Zombie[0];
		for (int i = 0; i < zombies.Length; i++)
			if (zombies[i].gameObject.activeInHierarchy)
				sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "  zombie {0}: position ({1:0.0}, {2:0.0}, {3:0.0}) {4}\n", i, zombies[i].transform.position.x, zombies[i].transform.position.y, zombies[i].transform.position.z, zombies[i].GetComponentInChildren<Renderer>().isVisible ? "in view" : "out of view");
		return sb.ToString();
	}

	static void ShowTree(Transform t, StringBuilder sb)
	{
		// An inactive object, or a CanvasGroup at alpha 0 or below, hides its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		CanvasGroup group = t.GetComponent<CanvasGroup>();
		if (group != null && group.alpha <= 0f) return;
		string path = PathOf(t);
		Text text = t.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append("  text ").Append(path).Append(": ").Append(text.text.Replace("\n", "\\n")).Append('\n');
		Button button = t.GetComponent<Button>();
		if (button != null && button.enabled) sb.Append("  button ").Append(path).Append(button.interactable ? "" : " (disabled)").Append('\n');
		Image image = t.GetComponent<Image>();
		// Images are listed only while partly filled (fillAmount below 1), as bars are.
		if (image != null && image.enabled && image.fillAmount < 1f) sb.Append("  fill ").Append(path).Append(": ").Append(image.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
		MenuButton menuButton = t.GetComponent<MenuButton>();
		// Selection lines count only when lineTop is a direct child of this object and is itself
		// active.
		if (menuButton != null && menuButton.lineTop.parent == t && menuButton.lineTop.gameObject.activeSelf) sb.Append("  selection lines ").Append(path).Append('\n');
		Slider slider = t.GetComponent<Slider>();
		if (slider != null) sb.Append("  slider ").Append(path).Append(": ").Append(slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
		foreach (Transform child in t) ShowTree(child, sb);
	}

	public static string PathOf(Transform t)
	{
		// Builds the slash path, for example root/child/grandchild, that click, hold, release and
		// drag hand to GameObject.Find.
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
