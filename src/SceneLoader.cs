/*
 * Loads a scene asynchronously behind a progress screen and holds the scene back until the player
 * presses Play, which lets it activate. Load, ShowProgress and OnPlayPressed share the pending
 * operation aOp. SwitchTutorial adds one extra press for first-time players.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour 
{
	public ProgressBar progressBar;
	AsyncOperation aOp;
	public Button btnPlay;
	public GameObject hand;
	public GameObject legend;
	public GameObject controls;

	public void Initialise()
	{
		if(btnPlay == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnPlay' unassigned.", gameObject.name); btnPlay = transform.Find("btnPlay").GetComponent<Button>(); }
		btnPlay.gameObject.SetActive(false);

        if (hand == null) { Debug.LogWarningFormat("GameObject {0} has variable 'hand' unassigned.", gameObject.name); hand = transform.Find("Hand").gameObject; }
        if (legend == null) { Debug.LogWarningFormat("GameObject {0} has variable 'legend' unassigned.", gameObject.name); legend = transform.Find("Legend").gameObject; }
        if (controls == null) { Debug.LogWarningFormat("GameObject {0} has variable 'controls' unassigned.", gameObject.name); controls = transform.Find("Controls").gameObject; }
    }

    public void LoadMainMenu()
    {
        Load("Menu");
    }

    public void LoadSelectedLevel()
    {
        // The area enum's name doubles as the scene name.
        Load(ProgressData.data.selectedArea.ToString());
    }

	void Load(string scene)
	{
		gameObject.SetActive(true);

		// With allowSceneActivation off, Unity holds the load's progress at 0.9, so the bar's
		// range ends there.
		progressBar.SetRange(0.9f);
		aOp = SceneManager.LoadSceneAsync(scene);
		aOp.allowSceneActivation = false;

		StartCoroutine(ShowProgress());
	}

	IEnumerator ShowProgress()
	{
		progressBar.Show();

		// Polls five times a second until the bar reports done, then waits half a second before
		// offering Play.
		while(!progressBar.isDone)
		{
			progressBar.UpdateProgress(aOp.progress);
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(0.5f);
		hand.gameObject.SetActive(false);
		btnPlay.gameObject.SetActive(true);
	}

	public void SwitchTutorial()
	{
		legend.gameObject.SetActive(false);
		controls.gameObject.SetActive(true);
		// Replaces the tutorial listener so the next press activates the scene.
		btnPlay.onClick.RemoveAllListeners();
		btnPlay.onClick.AddListener(OnPlayPressed);
	}

	public void OnPlayPressed()
	{
        aOp.allowSceneActivation = true;
	}
}
