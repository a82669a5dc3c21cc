/*
 * Slides a mission offer banner onto the screen and off again. Any code can invoke the static
 * DisplayBanner, and each live banner then reads the next mission from MissionController and fills
 * its texts. It then starts a coroutine that slides the banner in over about 0.2 real seconds and
 * waits seven seconds. A click during that time hides the banner and invokes StartNextMission. If
 * the wait ends first, the banner hides itself and invokes ResetMissions. The shared bShown flag
 * lets clicks count only while the offer is up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
public class MissionBanner : MonoBehaviour
{
    /// <summary>
    /// Static hook that other code calls to show the banner. Every banner's Awake adds itself here
    /// and its OnDestroy removes it.
    /// </summary>
    public static UnityAction DisplayBanner;

    RectTransform m_missionRect;
    Vector2 m_ShowPos;
    Vector2 m_HiddenPos;
    Text m_txtTime;
    Text m_txtDiff;
    Text m_txtName;
    Text m_txtCoins;
    Text m_txtDecription;
    [HideInInspector]
    public UnityEngine.UI.Button m_btnMission;
    bool bShown;
    void Awake()
    {
        m_missionRect = GetComponent<RectTransform>();
        // The position set in the scene is the off-screen spot; the shown spot keeps its y and
        // moves x to 0.
        m_HiddenPos = m_missionRect.anchoredPosition;
        m_ShowPos = new Vector2(0, m_missionRect.anchoredPosition.y);
        m_btnMission = GetComponent<Button>();
        m_btnMission.onClick.AddListener(OnMissionClick);
        // Texts are looked up by name under the first child, so that hierarchy has to stay in
        // place.
        Transform textparent = transform.GetChild(0);
        m_txtTime = textparent.FindChild("txtSeconds").GetComponent<Text>();
        m_txtDiff = textparent.FindChild("txtDiff").GetComponent<Text>();
        m_txtName = textparent.FindChild("txtMissionName").GetComponent<Text>();
        m_txtCoins = textparent.FindChild("txtCoins").GetComponent<Text>();
        m_txtDecription = textparent.FindChild("txtDescription").GetComponent<Text>();
        DisplayBanner += ShowBanner;
    }

    void OnDestroy()
    {
        DisplayBanner -= ShowBanner;
    }

    public void ShowBanner()
    {
        MissionData missiondata = MissionController.GetNextMissionData();
        m_txtTime.text = missiondata.m_nMissionTime + "sec";
        m_txtCoins.text = missiondata.m_nCoins.ToString();
        UpdateMissionDiffculty(MissionController.m_ZoneMissions.m_CurrentDifficulty);
        UpdateTypeText(missiondata.m_MissionType);
        bShown = true;
        StartCoroutine(ShowHideBanner(m_HiddenPos, m_ShowPos, true));
    }

    public void OnMissionClick()
    {
        // Clicks are ignored while the banner is hidden or sliding out, so each shown offer can
        // start the next mission only once.
        if (!bShown)
        {
            return;
        }
        HideBanner();
        if (MissionController.StartNextMission != null)
        {
            MissionController.StartNextMission();
        }
    }

    public void OnMissionNotClicked()
    {
        HideBanner();
        if (MissionController.ResetMissions != null)
        {
            MissionController.ResetMissions();
        }
    }

    public void HideBanner()
    {
        // Stopping coroutines cancels the pending seven-second timeout, so a clicked banner does
        // not also trigger ResetMissions. The slide starts from the current position, so hiding
        // mid-slide does not jump.
        StopAllCoroutines();
        bShown = false;
        Vector3 Start = m_missionRect.anchoredPosition;
        StartCoroutine(ShowHideBanner(Start, m_HiddenPos, false));
    }

    public void UpdateMissionDiffculty(DIFFCULTY diffculty)
    {
        // A value not listed here leaves the previous text and colour in place.
        switch (diffculty)
        {
            case DIFFCULTY.EASY:
                m_txtDiff.text = " easy";
                m_txtDiff.color = Color.green;
                break;
            case DIFFCULTY.MEDIUM:
                m_txtDiff.text = " medium";
                m_txtDiff.color = new Color32(255, 69, 0, 255);
                break;
            case DIFFCULTY.HARD:
                m_txtDiff.text = " hard";
                m_txtDiff.color = Color.red;
                break;
        }
    }

    public void UpdateTypeText(MISSION_TYPE type)
    {
        switch (type)
        {
            case MISSION_TYPE.CLEARAREA:
                m_txtName.text = "Clear Area!";
                m_txtDecription.text = "Get rid of all zombies in the marked area.";
                break;
            case MISSION_TYPE.SAVEPEOPLE:
                m_txtName.text = "Save Me!";
                m_txtDecription.text = "Kill all the zombies to save the person.";
                break;
            case MISSION_TYPE.FINDITEMS:
                m_txtName.text = "Supply Run!";
                m_txtDecription.text = "Go on a dangerous supply run";
                break;
            case MISSION_TYPE.FINDSPECIALITEM:
                m_txtName.text = "Item hunt!";
                m_txtDecription.text = "Hunt down special item";
                break;
            case MISSION_TYPE.FOLLOWWAYPOINTS:
                m_txtName.text = "Patrol run!";
                m_txtDecription.text = "Race through all checkpoints.";
                break;
        }
    }

    public IEnumerator ShowHideBanner(Vector3 Start, Vector3 End, bool bShow)
    {
        float fTime = 0;

        while (fTime < 1f)
        {
            // fTime goes from 0 to 1 in 0.2 real seconds. At 60 frames per second each step adds
            // about 0.083, so the slide takes about 12 frames, and Lerp clamps the last overshoot
            // to End.
            fTime += Time.unscaledDeltaTime / 0.2f; // actually end of journey time
            m_missionRect.anchoredPosition = Vector2.Lerp(Start, End, fTime);
            yield return null;
        }

        // WaitForSeconds counts scaled time, unlike the slide above, so a paused game also pauses
        // the timeout. Only the showing run goes on to dismiss the offer; the hiding run just
        // ends.
        yield return new WaitForSeconds(7f);

        if (bShow)
        {
            OnMissionNotClicked();
        }
    }
}
