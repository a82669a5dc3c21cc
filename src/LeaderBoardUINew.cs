/*
 * Menu page listing PlayFab leaderboard rows around the current player for one area, as either
 * all-time or weekly scores. Open checks connectivity and login, then selects the all-time tab.
 * Each tab or area change deletes the rows and calls GetHighScores. Its reply builds one prefab
 * row per entry and starts GetImage, which fetches each entry's car type and sets that row's
 * sprite. m_nRowsDeleted acts as a generation count checked by these callbacks. bRequestPending
 * blocks tab clicks for up to five seconds while a request is out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[System.Serializable]
public class RowValues
{
	public string Name;
	public ENTRY Type;
}

public class LeaderBoardUINew : MonoBehaviour, IMenuPage
{
	public int m_nNoOfRows;
	public RowValues[] m_RowValues;
	public GameObject m_prefabRow;
	public GameObject m_ContentPanel;
	/// <summary>
	/// Its height gives the scroll offset of the player's own row.
	/// </summary>
	public RectTransform m_rectRow;
	public RectTransform m_rectContent;
	public MenuUI menuUI;
	public ScrollRect m_ScrollRect;
	public Button m_btnClose;
	public Button m_btnAllTime;
	public Button m_btnWeekly;
	public Button m_btnLeft;
	public Button m_btnRight;
	public Image m_imgBackground;
	public Image m_imgBackgroundDropDown;
	public Text m_txtHeader;

	public Color textNormalColor;
	public Color textHighlightedColor;
	public Color buttonNormalColor;
	public Color buttonHighlightedColor;

	[Header("Car Sprites")]
	public Sprite m_spriteCar;
	public Sprite m_spriteAmbulance;
	public Sprite m_spriteFBISUV;
	public Sprite m_spriteMuscle;
	public Sprite m_spriteHotRod;
	public Sprite m_spriteRally;
	public Sprite m_spriteLambo;
	public Sprite m_spriteMonster;
	public Sprite m_spriteArmy;

	[Header("Background Sprites")]
	public Sprite m_CityBG;
	public Sprite m_FarmBG;
	public Sprite m_SuburbBG;
	public Sprite m_ShipyardBG;

	enum LEADERBOARD_TYPE
	{
		NONE = 0,
		ALLTIME = 1,
		WEEKLY = 2
	}

	public UnityAction OnClose;

	AreaType m_currentAreaType = AreaType.SUBURB;
	/// <summary>
	/// NONE means no tab is selected, so the next tab click always fetches.
	/// </summary>
	LEADERBOARD_TYPE nCurrentSelected   = LEADERBOARD_TYPE.NONE;
	GameObject selectedGameObject = null;
	Image m_imageAllTime;
	Image m_imageWeekly;
	bool bRequestPending = false;
	Vector2 m_StartPos;
	Text m_txtAllTime, m_txtWeekly;
	/// <summary>
	/// Kept so DeleteHighscores can stop the sprite loading for rows it removes.
	/// </summary>
	IEnumerator imageLoading;
	/// <summary>
	/// Counts the deletes of the rows, so a reply to a request sent before them (a zone or tab
	/// switched while it was on its way) is dropped.
	/// </summary>
	int m_nRowsDeleted;

	void Awake()
	{
		m_imageAllTime = m_btnAllTime.GetComponent<Image>();
		m_imageWeekly = m_btnWeekly.GetComponent<Image> ();
		m_StartPos = m_imgBackgroundDropDown.rectTransform.anchoredPosition;
		m_txtAllTime = m_btnAllTime.GetComponentInChildren<Text>();
		m_txtWeekly = m_btnWeekly.GetComponentInChildren<Text>();
		m_btnClose.onClick.AddListener (OnLeaderBoardClosePressed);
		m_btnAllTime.onClick.AddListener (OnAllTimeClick);
		m_btnWeekly.onClick.AddListener(OnWeeklyClick);
		m_btnLeft.onClick.AddListener(OnLeftClick);
		m_btnRight.onClick.AddListener(OnRightClick);
	}

	public void OnEnable()
	{
		// The current selection is saved so it can be restored on close; then the scroll view is
		// selected.
		selectedGameObject = EventSystem.current.currentSelectedGameObject;
		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(m_ScrollRect.gameObject);
	}

	public void Initialise()
	{
		m_btnClose.onClick.AddListener (OnLeaderBoardClosePressed);
		// AddListener takes OnClose's value at the moment of this call, so OnClose must be set
		// before Initialise.
		m_btnClose.onClick.AddListener (OnClose);
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnLeaderBoardClosePressed();
			// Escape closes the page like the close button does, but OnClose is invoked directly
			// here, so it must be set.
			OnClose.Invoke();
		}
	}

	void ShowHighScores( List<PlayerLeaderboardEntry> HighScores )
	{
		// A reply clears the pending lock before its five-second timer runs out.
		bRequestPending = false;
		int nResult = HighScores.Count;
		// Content height is 91 per row, so 10 entries make it 910 tall.
		float fHeight = nResult * 91; //91 is the height of 1 row in the leaderboard

		Vector2 NewSize = new Vector2 (m_rectContent.sizeDelta.x, fHeight);
		m_rectContent.sizeDelta = NewSize;

		for (int i = 0; i < nResult; i++) 
		{
			GameObject prefabRow = Instantiate (m_prefabRow);
			prefabRow.transform.SetParent(m_rectContent.transform, false);
			// Rows are named Row0, Row1 and so on, because GetCorrectGameobject finds their parts
			// by the path "row name/child name".
			prefabRow.name = "Row" + i;

			if (HighScores [i].PlayFabId == PF_Helpers.PlayFabUserID) 
			{
				// Brings the player's row into view. With 91-high rows, 10 entries and the player
				// at i = 4, 1 - 364/910 gives 0.6.
				float normalized = 1.0f - Mathf.Abs (m_rectRow.sizeDelta.y *i / fHeight);
				m_ScrollRect.normalizedPosition = new Vector2 (0.0f, normalized);
			}

			for (int j = 0; j < m_RowValues.Length; j++) 
			{
				GameObject currentObj = GetCorrectGameobject (prefabRow, m_RowValues [j].Name);
				switch (m_RowValues [j].Type) 
				{
				case ENTRY.RANDOMCOLOUR:
					UpdateRandomColor (currentObj);
					break;
				case ENTRY.NAME:
					UpdateText (currentObj, HighScores [i].DisplayName);
					break;
				case ENTRY.SCORE:
					UpdateText (currentObj, HighScores [i].StatValue);
					break;
				case ENTRY.POSITION:
						// PlayFab positions are zero-based, so the top entry shows as 1.
						UpdateText (currentObj, HighScores [i].Position + 1);
					break;
				default:
					break;
				}
			}
		}
		StartCoroutine(imageLoading = GetImage(HighScores));
	}

	public IEnumerator GetImage(List<PlayerLeaderboardEntry> entries)
	{
        // The user-data key holding the car is derived from the area's statistic name, in its
        // weekly or all-time form.
        var rName = Global.GetHighScoreName(m_currentAreaType);
        if(nCurrentSelected == LEADERBOARD_TYPE.WEEKLY)
        {
            rName = Global.GetCarExtraDataWeekly(rName);
        }
        else
        {
            rName = Global.GetCarExtraData(rName);
        }

        int nRowsDeleted = m_nRowsDeleted;
        for (int i = 0; i < entries.Count; i++) 
		{
			int index = i;
			// Entry index i is passed along as the request's data and picks the row by child index
			// in the reply.
			PF_Helpers.GetUserData(
				rName,
				entries[index].PlayFabId,
				(UserDataRecord result, object data) =>
				{
					if (result == null || nRowsDeleted != m_nRowsDeleted)
					{
						return;
					}

					// The stored value is the VehicleType as a number. A non-numeric value makes
					// Convert.ToInt32 throw inside the callback.
					VehicleType carType = (VehicleType)System.Convert.ToInt32(result.Value);
					// Replies that come after the rows were deleted are dropped, so the content's
					// children are still these entries' rows.
					Image objImage = GetCorrectGameobject(m_rectContent.GetChild((int)data).gameObject, "Image").GetComponent<Image>();

					switch (carType)
					{
						case VehicleType.Ambulance:
							objImage.sprite = m_spriteAmbulance;
							break;
						case VehicleType.ArmySUV:
							objImage.sprite = m_spriteArmy;
							break;
						case VehicleType.Car:
							objImage.sprite = m_spriteCar;
							break;
						case VehicleType.FBISUV:
							objImage.sprite = m_spriteFBISUV;
							break;
						case VehicleType.HotRod:
							objImage.sprite = m_spriteHotRod;
							break;
						case VehicleType.Lambo:
							objImage.sprite = m_spriteLambo;
							break;
						case VehicleType.MonsterTruck:
							objImage.sprite = m_spriteMonster;
							break;
						case VehicleType.MuscleCar:
							objImage.sprite = m_spriteMuscle;
							break;
						case VehicleType.RallyCar:
							objImage.sprite = m_spriteRally;
							break;
						default:
							break;
					} 
				}, 
				null, 
				i);
				
				// Requests go out one per second of scaled time, so all 10 entries are asked for
				// within about ten seconds.
				yield return new WaitForSeconds(1.0f);
		}
	}

	public void Open(IMenuPage previous)
	{
		// The page opens on the area last selected in the saved progress.
		m_currentAreaType = ProgressData.data.selectedArea;
		CheckDisableButtons();
		UpdateBackground();
		UpdateText ();
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{	
			OnClose.Invoke ();
			MenuUI.Message.ShowMessage ("No internet connection.");
			return;
		}

		if(PF_Helpers.IsClientLoggedIn())
		{
			gameObject.SetActive(true);
			OnAllTimeClick();
		}
		else
		{
			// Without a login, the page starts a login and syncing, then closes, so it has to be
			// opened again afterwards.
			PF_Helpers.LoginPlayFab();
			menuUI.StartSyncing();
			OnClose.Invoke();
		}
	}


	public static void UpdateColor( GameObject obj, Color col)
	{
		obj.GetComponent<Image> ().color = col;
	}

	public static void UpdateRandomColor( GameObject obj)
	{
		// Range with int bounds excludes the maximum, so each channel is 0 to 254 out of 255.
		int Red = UnityEngine.Random.Range(0, 255);
		int Green = UnityEngine.Random.Range(0, 255);
		int Blue = UnityEngine.Random.Range(0, 255);

		Color RandomColor = new Color (Red / 255f, Green / 255f, Blue / 255f);

		UpdateColor (obj, RandomColor);
	}

	public static void UpdateText( GameObject obj,int text )
	{
		obj.GetComponent<Text>().text = text.ToString();
	}

	public static void UpdateText( GameObject obj,string text )
	{
		obj.GetComponent<Text>().text = text;
	}

	private static GameObject GetCorrectGameobject( GameObject parentObj, string name )
	{
		GameObject finalObj = parentObj;
		if (name != "SELF") 
		{
			// GameObject.Find looks up the path "parent name/child name" among active objects.
			finalObj = GameObject.Find (parentObj.name + "/" + name);
		}
		return finalObj;
	}

	public void DeleteHighscores()
	{
		// Stopping the loader and bumping the count make late user-data and leaderboard replies
		// drop out. Destroy takes effect at the end of the frame.
		if (imageLoading != null) StopCoroutine(imageLoading);
		m_nRowsDeleted++;
		foreach(Transform child in m_rectContent.transform)
		{
			Destroy(child.gameObject);
		}
	}

	public void GetHighScores()
	{
		// Starts the five-second lock that makes tab clicks return early while this request is
		// out.
		StartCoroutine (OnRequestPending ());
		var statisticName = Global.GetHighScoreName(m_currentAreaType);
		if(nCurrentSelected == LEADERBOARD_TYPE.WEEKLY)
		{
			// Weekly scores use a statistic name derived from the area's all-time one.
			statisticName = Global.GetWeeklyScore(statisticName);
		}

		int nRowsDeleted = m_nRowsDeleted;
		// A reply is dropped if rows were deleted since this call, so a reply for an old tab or
		// area can't fill the list.
		Leaderboard_Helpers.GetHighScore(m_nNoOfRows, statisticName, result => { if (nRowsDeleted == m_nRowsDeleted) OnGetHighScoresSucess(result); }, OnGetHighScoresError );
	}

	void OnGetHighScoresSucess(GetLeaderboardAroundCurrentUserResult result)
	{
		ShowHighScores ( result.Leaderboard );
	}

	void OnGetHighScoresError(PlayFabError Error)
	{
		Debug.Log("Failed OnGetHighScoresError()");
		Debug.Log("Error: " + Error.ErrorMessage);
	}

	void OnCloseInternetError()
	{
		gameObject.SetActive(false);
	}

	void OnLeaderBoardClosePressed()
	{
		gameObject.SetActive(false);
		DeleteHighscores();
		// Resetting to NONE lets the next Open fetch all-time again instead of returning early. The
		// request timer stops with the page, so the pending flag is cleared with it.
		nCurrentSelected = LEADERBOARD_TYPE.NONE;
		bRequestPending = false;
		EventSystem.current.SetSelectedGameObject(selectedGameObject);
	}

	public void OnAllTimeClick()
	{
		// Returns early when this tab is already shown or a request is still pending.
		if (nCurrentSelected == LEADERBOARD_TYPE.ALLTIME) 
		{
			return;
		}

		if(bRequestPending)
		{
			return;
		}

		DeleteHighscores ();

		m_txtAllTime.color = textHighlightedColor;
		m_imageAllTime.color = buttonHighlightedColor;
		m_imageWeekly.color = buttonNormalColor;
		m_txtWeekly.color = textNormalColor;
		nCurrentSelected = LEADERBOARD_TYPE.ALLTIME;

		GetHighScores();
	}

	public void OnWeeklyClick()
	{
		if (nCurrentSelected == LEADERBOARD_TYPE.WEEKLY) 
		{
			return;
		}

		if(bRequestPending)
		{
			return;
		}

		nCurrentSelected = LEADERBOARD_TYPE.WEEKLY;
		DeleteHighscores ();

		m_imageWeekly.color = buttonHighlightedColor;
		m_txtWeekly.color = textHighlightedColor;
		m_txtAllTime.color = textNormalColor;
		m_imageAllTime.color = buttonNormalColor;
		GetHighScores();

	}

	IEnumerator OnRequestPending()
	{
		bRequestPending = true;
		// If no reply comes (a failure included), the lock clears after five seconds of scaled
		// time.
		yield return new WaitForSeconds (5.0f);
		bRequestPending = false;
	}

	void OnLeftClick()
	{
		// AreaType is treated as an index running from 0 to its name count minus 1.
		if (m_currentAreaType <= 0)
			return;

		m_currentAreaType = m_currentAreaType - 1;
		// This also cancels a running drop, the image loading and the request timer. The drop
		// started below fetches again when it ends.
		StopAllCoroutines ();
		StartCoroutine(DropBackground()); 
		CheckDisableButtons ();
	}

	void CheckDisableButtons()
	{
		// With N area names, Left is disabled at index 0 and Right at N-1; any index in between
		// enables both.
		if (m_currentAreaType <= 0) 
		{
			m_btnRight.interactable = true;
			m_btnLeft.interactable = false;
		}
		else if(m_currentAreaType >= (AreaType)System.Enum.GetNames(typeof(AreaType)).Length-1)
		{
			m_btnLeft.interactable = true;
			m_btnRight.interactable = false;
		} 
		else 
		{
			m_btnLeft.interactable = true;
			m_btnRight.interactable = true;
		}
	}

	void OnRightClick()
	{
		if (m_currentAreaType >= (AreaType)System.Enum.GetNames(typeof(AreaType)).Length-1)
			return;

		m_currentAreaType = m_currentAreaType + 1;
		StopAllCoroutines ();
		StartCoroutine(DropBackground()); 
		CheckDisableButtons ();
	}

	public IEnumerator DropBackground()
	{
		UpdateBackgroundDropDown ();
		UpdateText ();
		float fTime = 0.0f;
		while (fTime < 1.0f) 
		{
			// The drop image slides from its start position to the centre in 0.2 seconds of scaled
			// time, while the header already shows the new name.
			fTime += (Time.deltaTime)/0.2f;
			m_imgBackgroundDropDown.rectTransform.anchoredPosition = Vector2.Lerp (m_StartPos, Vector2.zero, fTime);
			yield return null;
		}

		// The main background then takes the new sprite and the drop image returns to its start
		// for the next switch. After that, the rows are fetched for the new area.
		UpdateBackground ();
		m_imgBackgroundDropDown.rectTransform.anchoredPosition = m_StartPos;
		DeleteHighscores ();
		GetHighScores ();
	}

	public void UpdateBackground()
	{
		// Any AreaType other than CITY, FARM and SHIPYARD, SUBURB included, falls back to the
		// suburb sprite.
		switch(m_currentAreaType)
		{
		case AreaType.CITY:
			m_imgBackground.sprite = m_CityBG;
			break;
		case AreaType.FARM:
			m_imgBackground.sprite = m_FarmBG;
			break;
		case AreaType.SHIPYARD:
			m_imgBackground.sprite = m_ShipyardBG;
			break;
		default:
			m_imgBackground.sprite = m_SuburbBG;
			break;
		}
	}

	public void UpdateText()
	{
		// Header names follow the same mapping, with the suburb name as the default.
		switch(m_currentAreaType)
		{
		case AreaType.CITY:
			m_txtHeader.text = "Wombat City";
			break;
		case AreaType.FARM:
			m_txtHeader.text = "Greene's Farm";
			break;
		case AreaType.SHIPYARD:
			m_txtHeader.text = "Winchester Dock";
			break;
		default:
			m_txtHeader.text = "Everett Valley";
			break;
		}
	}

	public void UpdateBackgroundDropDown()
	{
		// Same mapping as UpdateBackground, but for the image that slides in.
		switch(m_currentAreaType)
		{
		case AreaType.CITY:
			m_imgBackgroundDropDown.sprite = m_CityBG;
			break;
		case AreaType.FARM:
			m_imgBackgroundDropDown.sprite = m_FarmBG;
			break;
		case AreaType.SHIPYARD:
			m_imgBackgroundDropDown.sprite = m_ShipyardBG;
			break;
		default:
			m_imgBackgroundDropDown.sprite = m_SuburbBG;
			break;
		}
	}
}
