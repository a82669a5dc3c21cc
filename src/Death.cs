/*
 * Runs the end-of-run sequence after a mission ends. MissionsOver fills in the title, cause of
 * death and zone background, hides the stat texts and starts DeathScreenEffect. DeathScreenEffect
 * tints the camera red, fades in the arm overlay and slows time. It then either waits on an
 * interstitial ad, whose callback continues the sequence, or goes straight to ShowStatsScreen.
 * ShowStatsScreen works out kills and earnings, records highscores and analytics, reveals each
 * stat with the shared animation coroutines, unlocks zones and loads the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using FyberPlugin;


public class Death : MonoBehaviour {
	[Header("You died Screen")]
	CameraFilterPack_Color_RGB m_filterColor;
	CameraFilterPack_Drawing_EnhancedComics m_filterComic;

	public GameObject m_objParentArms;
	public Color m_rgbColor;
	public Image[] m_imageArms;
	public Image m_imageYouDied;
	public Text txtGameOver;

	[Header("Stats")]
	public Text m_txtTitle;
	public Text m_txtCauseOfDeath;
	public Text m_txtNewHighscore;
	public Text m_txtZombiesKilledNumber;
	public Text m_txtZombiesKilled;
	public GameObject earnings;
	public Text txtEarnedDollars;
	public Text txtEarnedCoins;
	public Text m_txtGarage;
	public Text m_txtReplay;
	public Text m_txtLoading;
	public Image imgBackground;
	public Button btnGoToGarage;
	public Button btnReplay;
	public Image m_imgStamp;
	public GameObject m_objStats;
	public RectTransform[] m_arrBanners;

	public Sprite[] zoneBackgrounds;

	private AudioSource m_audioSource;

	/// <summary>
	/// Entry point for the death screen. It has to run before the coroutines here because it caches
	/// the camera filters and audio source they use. The selected area picks the title, and its
	/// enum value is the index into zoneBackgrounds.
	/// </summary>
	public void MissionsOver(MISSIONOVER missionsOver) {
		//GAME OVER
		Camera cameraMain = Camera.main;
		m_filterColor = cameraMain.GetComponent<CameraFilterPack_Color_RGB>();
		m_filterComic = cameraMain.GetComponent<CameraFilterPack_Drawing_EnhancedComics>();
		m_audioSource = GetComponent<AudioSource>();

		//Set title
		switch(ProgressData.data.selectedArea) {
			case AreaType.CITY:
				m_txtTitle.text = "Wombat city";
			break;
			case AreaType.SUBURB:
				m_txtTitle.text = "Everett valley";
			break;
			case AreaType.FARM:
				m_txtTitle.text = "Greene's farm";
			break;
			case AreaType.SHIPYARD:
				m_txtTitle.text = "Winchester docks";
			break;
			default:
			break;
		}

		//Set the cause of death
		switch(missionsOver) {
			case MISSIONOVER.DROWNED:
				m_txtCauseOfDeath.text = "Drowned!";
				break;
			case MISSIONOVER.FAILED:
			case MISSIONOVER.FUELOUT:
				m_txtCauseOfDeath.text = "Out of fuel!";
				break;
			case MISSIONOVER.COMPLETED:
			default:
				m_txtCauseOfDeath.text = "Out of fuel!";
				break;
		}

		imgBackground.sprite = zoneBackgrounds[(int)ProgressData.data.selectedArea];
		if (MusicManager.Instance != null) {
			MusicManager.Instance.Stop(0.5f);
		}

		//Hide text ready for text effect
		m_txtTitle.gameObject.SetActive(false);
		m_txtCauseOfDeath.gameObject.SetActive(false);
		m_txtZombiesKilled.gameObject.SetActive(false);
		m_txtNewHighscore.gameObject.SetActive(false);
		m_txtZombiesKilledNumber.gameObject.SetActive(false);
		earnings.gameObject.SetActive(false);
		m_txtGarage.gameObject.SetActive(false);
		m_txtReplay.gameObject.SetActive(false);
		txtGameOver.gameObject.SetActive(false);
		m_txtLoading.gameObject.SetActive(false);
		m_imgStamp.gameObject.SetActive(false);
		
		//Show the effect
		StartCoroutine(DeathScreenEffect());
	}

	IEnumerator DeathScreenEffect() {
		//How long will it take
		float fTime = 0.0f;

		//Destination colour
		Color colTo = Color.red;
		Color colFrom = Color.white;
		// Only the alpha of the first arm image's colour is driven, so the arms keep their tint
		// while fading up to 70% opacity.
		Color colArms = new Color();
		if (m_imageArms.Length > 0)
			colArms = m_imageArms[0].color;

		//TURN ON THE "YOU DIED" SCREEN
		m_objParentArms.SetActive(true);
		m_filterComic.enabled = true;
		m_filterColor.enabled = true;

		yield return new WaitForSeconds(1.0f);
		
		// fTime grows with scaled deltaTime, so as timeScale drops, the one-second blend takes
		// longer in real time. At fTime 0.5 the tint is halfway from white to red, arm alpha is
		// 0.35 and timeScale is 0.75.
		while(fTime < 1.0f) {
			fTime += Time.deltaTime/1.0f;
			//Change the colour
			CameraFilterPack_Color_RGB.ChangeColorRGB = Color.Lerp(colFrom, colTo, Mathf.Clamp(fTime, 0.0f, 1.0f));
			//Change the ARMS colours
			colArms.a = Mathf.Lerp(0.0f, 0.7f, Mathf.Clamp(fTime, 0.0f, 1.0f));

			for(int nLoop = 0; nLoop < m_imageArms.Length; nLoop++) {
				m_imageArms[nLoop].color = colArms;
			}
			//Slow down time
			Time.timeScale = Mathf.Lerp(1.0f, 0.5f, Mathf.Clamp(fTime, 0.0f, 1.0f));
			yield return new WaitForEndOfFrame();
		}

		//Make sure it is red
		m_filterColor.ColorRGB = Color.red;
		Time.timeScale = 1.0f;

		yield return AnimateScale(txtGameOver.transform, 1.0f, 0.0f);
		yield return new WaitForSeconds(1.0f);

		//SHOW THE STATS

		//Check if we need to show inter
		if(ProgressData.data.showAds && Time.time > ProgressData.lastTimeInterstitialWasShown + (60 * 2)) {
			// The timestamp is stored before the ad opens, so another death within 120 seconds of
			// Time.time skips the ad.
			ProgressData.lastTimeInterstitialWasShown = Time.time;
			StartCoroutine(ShowInterstitial());
		}
		else
			StartCoroutine(ShowStatsScreen());
	}

	IEnumerator ShowInterstitial() {
        yield return new WaitForSeconds(1.0f);
        FyberAdManager.ShowAdvert(AdFormat.INTERSTITIAL, OnInterstitialDone);
	}

    /// <summary>
    /// Both overloads ignore the ad result and go on to the stats, so any outcome of the ad still
    /// leads back to the menu.
    /// </summary>
    void OnInterstitialDone(bool done, UnityAdvertsManager.AdResult result)
    {
        StartCoroutine(ShowStatsScreen());
    }

    void OnInterstitialDone(FyberAdManager.FyberAdResult result)
    {
        StartCoroutine(ShowStatsScreen());
    }

	IEnumerator ShowStatsScreen() {
		btnGoToGarage.gameObject.SetActive(false);
		btnReplay.gameObject.SetActive(false);
		m_objParentArms.SetActive(false);
		m_objStats.SetActive(true);

		int zombiesKilled = 0;
		if(GameManager.Instance.zombieSpawner != null)
			zombiesKilled = GameManager.Instance.zombieSpawner.zombiesKilled;
		
		// Earnings are the current totals minus the totals GameManager stored at the start of the
		// run. For example, 1250 dollars now against 1000 at the start shows 250.
		int dollarsEarned = ProgressData.data.dollars - GameManager.Instance.startDollars ;
		int coinsEarned = ProgressData.data.coins - GameManager.Instance.startCoins ;
		// zombiesKilledRecord is a running total across runs, not a best. UnlockedNewZone compares
		// it with each zone's requirement.
		ProgressData.data.zombiesKilledRecord += zombiesKilled;
		//Update the text
		m_txtZombiesKilled.text = string.Format("Zombies killed");
		txtEarnedDollars.text = dollarsEarned.ToString();
		txtEarnedCoins.text = coinsEarned.ToString();
		m_txtZombiesKilledNumber.text = "0";
		
		string statisticName = Global.GetHighScoreName() ;
        // The new-highscore flag is taken before UpdateHighscore runs, so it compares this run
        // with the area's stored best. The two calls submit the same score under the all-time and
        // weekly statistic names.
        bool bNewHighscore = ProgressData.data.areaHighScore[(int)ProgressData.data.selectedArea] < zombiesKilled;
        ProgressData.UpdateHighscore(zombiesKilled, statisticName, Global.GetCarExtraData(statisticName), ((int)ProgressData.data.selectedVehicle).ToString());
        ProgressData.UpdateHighscore(zombiesKilled, Global.GetWeeklyScore(statisticName), Global.GetCarExtraDataWeekly(statisticName), ((int)ProgressData.data.selectedVehicle).ToString());

		float fTime = 0.0f;
		Vehicle vehicle = ProgressData.data.vehicles[ProgressData.data.selectedVehicle];
		UnityAnalyticsManager.E_PlayEnd(new PlayEndData(){
			Zone              = System.Enum.GetName(typeof(AreaType), ProgressData.data.selectedArea),
			CoinsEarned       = coinsEarned,
			DollarsEarned     = dollarsEarned,
			MissionsCompleted = MissionController.m_ZoneMissions.m_nMissionCompleted,
			Reason            = m_txtCauseOfDeath.text,
			Vehicle_Fuel      = vehicle.fuel,
			Vehicle_Handling  = vehicle.handling,
			Vehicle_Mass      = vehicle.weight,
			Vehicle_Power     = vehicle.power,
			Vehicle_Type      = (int)vehicle.type,
			ZombiesKilled     = zombiesKilled,
			Vehicle_Weapon    = vehicle.weapon
		});
		
		// The banners open vertically over 0.2 seconds. fTime can pass 1 on the last frame, and
		// Mathf.Lerp clamps that to full height.
		while(fTime < 1.0f) {
			fTime += Time.deltaTime/0.2f;
			for(int nLoop = 0; nLoop < m_arrBanners.Length; nLoop++) {
				//Move the edges of the rect
				RectTransform banner = m_arrBanners[nLoop];
				Vector3 sz = banner.localScale;
				sz.y = Mathf.Lerp(0.0f, 1.0f, fTime);
				m_arrBanners[nLoop].localScale = sz;
			}

			yield return new WaitForEndOfFrame();
		}

		// Each element is revealed in turn, shrinking from double size to normal in 0.2 seconds,
		// followed by AnimateScale's 0.1 second pause.
		float startingScale = 2.0f;
		float duration=0.2f;
		
		yield return AnimateScale(m_txtTitle.transform, duration, startingScale);
		yield return AnimateScale(m_txtCauseOfDeath.transform, duration, startingScale);
		yield return AnimateScale(m_txtZombiesKilled.transform, duration, startingScale);
		yield return AnimateScale(m_txtZombiesKilledNumber.transform, duration, startingScale);
		yield return CountUp(m_txtZombiesKilledNumber, 0.5f, zombiesKilled);

		if(bNewHighscore) {
			yield return AnimateScale(m_txtNewHighscore.transform, duration, startingScale);
		}
		yield return AnimateScale(earnings.transform, duration, startingScale);
		yield return AnimateScale(m_txtGarage.transform, duration, startingScale);
		yield return AnimateScale(m_txtReplay.transform, duration, startingScale);

		// Blinking starts only after every element is revealed. ShowHideHighscore never ends by
		// itself, so it keeps going until the scene changes.
		if(bNewHighscore)
			StartCoroutine(ShowHideHighscore(m_txtNewHighscore));

		// UnlockedNewZone unlocks areas as a side effect, so it is called once here. The stamp and
		// the PP_HighlightZones preference appear only when at least one area opened.
		if(UnlockedNewZone()) {
			m_audioSource.Play();
            yield return AnimateScale(m_imgStamp.transform, 0.2f, 3.0f);
            PlayerPrefs.SetInt("PP_HighlightZones", 1);
		}

        ProgressData.SetDirty(false, true);

		yield return new WaitForSeconds(2.5f);
		MenuUI.GoToGarage = true;
		SceneManager.LoadScene("Menu");
	}


	/// <summary>
	/// Every locked area whose requirement the running kill total meets is unlocked in the same
	/// pass, so several can open at once. For example, with a total of 250 and requirements of 200
	/// and 300, only the first opens. Areas are visited by index cast to AreaType, one for each
	/// entry in areaLocked.
	/// </summary>
	public bool UnlockedNewZone() {
		AreaType nArea;
		bool bNewZone = false;
		for(int nLoop = 0; nLoop < ProgressData.data.areaLocked.Length; nLoop++) {
			nArea = (AreaType)nLoop;
			if(ProgressData.data.IsAreaLocked(nArea) && ProgressData.data.zombiesKilledRecord >= Global.GetZombiesNeeded(nArea)) {
				//Unlock this mother
				ProgressData.data.UnlockArea(nArea);
				bNewZone = true;
			}
				
			
		}
		return bNewZone;
	}

	public IEnumerator TextAnimation(Text txt, float fDuration, int nStartFont, int nEndFont) {
		txt.gameObject.SetActive(true);
		float fTime = 0.0f;
		while(fTime < 1.0f) {
			fTime += Time.deltaTime/fDuration;
			//Animate the scale
			txt.fontSize = (int)Mathf.Lerp(nStartFont, nEndFont, fTime);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Shared reveal step. It activates the object, then scales it uniformly from startSize to 1
	/// over fDuration seconds of scaled time, then pauses 0.1 seconds. With startSize 2 and
	/// duration 0.2, the scale is 1.5 after 0.1 seconds.
	/// </summary>
	public IEnumerator AnimateScale(Transform objTransform, float fDuration, float startSize) {

		objTransform.gameObject.SetActive(true);

		float fTime = 0.0f;
		while(fTime < 1.0f) {
			fTime += Time.deltaTime/fDuration;
			//Animate the scale
			objTransform.localScale = Vector3.one * Mathf.Lerp(startSize, 1.0f, fTime);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.1f);

	}

	/// <summary>
	/// The font pulse is started but not awaited, so it runs alongside the count: it peaks 30
	/// points larger at the halfway mark and is back to normal at the end. The number shown is
	/// truncated, so an endScore of 40 reads 20 at the midpoint and exactly 40 on the final frame.
	/// </summary>
	public IEnumerator CountUp(Text textUI, float fDuration, float endScore) {
		float fTime = 0.0f;
		StartCoroutine(PulseHighScoreTextCoroutine(textUI, textUI.fontSize, textUI.fontSize + 30, fDuration / 2, fDuration / 2));
		while(fTime < 1.0f) {
			fTime += Time.deltaTime/fDuration;
			textUI.text = ((int)Mathf.Lerp(0.0f, endScore, fTime)).ToString();
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Loops forever: 0.5 seconds fading in, 0.5 seconds fading out, then 0.5 seconds hidden. Only
	/// the alpha of the text's own colour changes. It ends only when the coroutine is stopped or
	/// its object is disabled or destroyed.
	/// </summary>
	public IEnumerator ShowHideHighscore(Text textHighscore) {
		float fTime = 0.0f;
		Color colHigh = textHighscore.color;
		bool bShow = true;
		while (true) {
			fTime += Time.deltaTime/0.5f;
			if(bShow) {
				//Fade up
				colHigh.a = Mathf.Lerp(0.0f, 1.0f, fTime);
				
			}
			else {
				//Fade off
				colHigh.a = Mathf.Lerp(1.0f, 0.0f, fTime);
			}
			textHighscore.color = colHigh;
			if(fTime >= 1.0f) {
				//Toggle
				if(!bShow) {
					yield return new WaitForSeconds(0.5f);
				}
				fTime = 0.0f;
				bShow = !bShow;
			}
			yield return null;
		}
	}
    /// <summary>
    /// Grows the font from minSize to maxSize over growDuration, then shrinks it back over
    /// shrinkDuration. It finishes exactly at minSize because Lerp clamps the overshooting last
    /// step.
    /// </summary>
    IEnumerator PulseHighScoreTextCoroutine(Text textUI, int minSize, int maxSize, float growDuration, float shrinkDuration)
    {
        float elapsedTime = 0f;
        float rate = 1f / growDuration;

        while (elapsedTime < 1.0f)
        {
            elapsedTime += Time.deltaTime * rate;
            int fontSize = (int) Mathf.Lerp(minSize, maxSize, elapsedTime);
            textUI.fontSize = fontSize;

            yield return null;
        }

        elapsedTime = 0f;
        rate = 1f / shrinkDuration;

        while (elapsedTime < 1.0f)
        {
            elapsedTime += Time.deltaTime * rate;
            int fontSize = (int) Mathf.Lerp(maxSize, minSize, elapsedTime);
            textUI.fontSize = fontSize;

            yield return null;
        }
    }
}
