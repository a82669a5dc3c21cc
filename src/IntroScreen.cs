using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Class is only responsible for loading main menu scene
/// </summary>
public class IntroScreen : MonoBehaviour
{
	private void Start()
	{
		// Loads the menu scene asynchronously and in single mode, replacing this scene once it is
		// loaded.
		SceneManager.LoadSceneAsync ("Menu");
	}
}
