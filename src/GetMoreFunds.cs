/*
 * A popup offering ways to earn more of a currency. Initialise makes this object's own Button
 * close the popup, and fills any unassigned image or button field by its child path. Show sets the
 * currency sprite and activates the popup. Initialise must run before Show, because Show writes to
 * imgCurrency.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetMoreFunds : MonoBehaviour {

	Button btnClose;

	public Image imgCurrency;
	public Button btnRewardedVideos;
	public Button btnStore;

    // Use this for initialization
    public void Initialise () {
        // The Button on this same GameObject is the close control, and clicking it only
        // deactivates the panel.
        btnClose = GetComponent<Button>();
        btnClose.onClick.AddListener(() => 
        {
            gameObject.SetActive(false);
        });

        if (imgCurrency == null) { Debug.LogWarningFormat("GameObject {0} has variable 'txtMessage' unassigned.", gameObject.name);     imgCurrency = transform.Find("MessageBox/Box/txtMessage/imgCurrency").GetComponent<Image>(); }
		if (btnRewardedVideos == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnContinue' unassigned.", gameObject.name);     btnRewardedVideos = transform.Find("MessageBox/Box/Buttons/btnWatchRewardedVid").GetComponent<Button>(); }
		if (btnStore == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnStore' unassigned.", gameObject.name);     btnStore = transform.Find("MessageBox/Box/Buttons/btnStore").GetComponent<Button>(); }
	}
	
	public void Show (Sprite sprite) {
		imgCurrency.sprite = sprite;
		gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
