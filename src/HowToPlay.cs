/*
 * Runs a two-page how-to-play panel. Enabling it always shows page 1, and Initialise wires each
 * page's button to switch pages and play the menu click sound when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

//Quickway to init buttons.
public class HowToPlay : MonoBehaviour {
	public GameObject page1;
	public GameObject page2;
	public Button btnPage1, btnPage2;

	public void OnEnable() {
		page1.SetActive(true);
		page2.SetActive(false);
	}
	
	/// <summary>
	/// Unassigned buttons are looked up by child path under their page after logging a warning that
	/// names this object.
	/// </summary>
	public void Initialise() {
		if (btnPage2 == null) {
			Debug.LogWarningFormat("GameObject {0} has variable 'btnPage2' unassigned.", gameObject.name);
			btnPage2 = transform.Find("Page1/btnPage2").GetComponent<Button>();
		}

		btnPage2.onClick.AddListener(() => {
			page1.SetActive(false);
			page2.SetActive(true);

			if (MenuUI.PlayButtonClickSFX != null)
				MenuUI.PlayButtonClickSFX();
		});

		if (btnPage1 == null) {
			Debug.LogWarningFormat("GameObject {0} has variable 'btnPage1' unassigned.", gameObject.name);
			btnPage1 = transform.Find("Page2/btnPage1").GetComponent<Button>();
		}

		btnPage1.onClick.AddListener(() => {
			page1.SetActive(true);
			page2.SetActive(false);
			
			if (MenuUI.PlayButtonClickSFX != null)
				MenuUI.PlayButtonClickSFX();	
		});
	}
}
