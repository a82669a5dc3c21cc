/*
 * Fills the zone info banner for one Area: its name, its screenshot, and either the kills still
 * needed or the saved high score. Initialise runs Banner's Awake explicitly, so setup can happen
 * when the menu asks for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZonesBanner : Banner
{
    public Text txtName;
    public Text txtRequirements;
    public Image imgScreenshot;
    public Image imgScreenshotLocked;
    public Color lockedTint;

    [HideInInspector]
    public Area newInfo;
    
    public void Initialise()
    {
        base.Awake();
    }

    public void UpdateInfo(Area info)
    {
        txtName.text = info.Name;
        imgScreenshotLocked.gameObject.SetActive(info.IsLocked);
        imgScreenshot.sprite = info.ScreenShot;

        int zombiesNeeded = Global.GetZombiesNeeded(info.type);

        // This writes to the Area passed in, so a zone unlocks once the kill record reaches its
        // requirement. Example: with 500 needed and a record of 320, it stays locked and shows 180
        // kills remaining.
        if (info.IsLocked && zombiesNeeded <= ProgressData.data.zombiesKilledRecord)
            info.IsLocked = false;
        
        if (info.IsLocked)
        {
            imgScreenshot.color = lockedTint;
            txtRequirements.text = string.Format("{0} zombie kills remaining to unlock this zone.", zombiesNeeded - ProgressData.data.zombiesKilledRecord);
        }
        else
        {
            imgScreenshot.color = Color.white;

            if (ProgressData.data.areaHighScore == null)
                txtRequirements.text = string.Format("Highscore not available.");
            else
                txtRequirements.text = string.Format("Highscore: {0}", ProgressData.data.areaHighScore[(int)info.type]);
        }
    }
}
