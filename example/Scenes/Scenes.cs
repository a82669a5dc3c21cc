using UnityEngine;

/// <summary>
/// Builds each scene's objects when the scene loads (scenes are not written): the objects the scripts
/// hold and look up, with their names, fields set before the objects are activated.
/// </summary>
public static partial class Scenes
{
	public static void Build(string scene)
	{
		switch (scene)
		{
			case "Intro": BuildIntro(); break;
			case "Menu": BuildMenu(); break;
			case "FARM": case "SUBURB": case "CITY": case "SHIPYARD": BuildLevel((AreaType)System.Enum.Parse(typeof(AreaType), scene)); break;
			case "Lobby": BuildLobby(); break;
			case PlayScene: BuildPlay(); break;
			default: Debug.LogWarning("The example has no builder for scene " + scene); break;
		}
	}

	static void BuildIntro()
	{
		new GameObject("IntroScreen").AddComponent<IntroScreen>();
	}
}
