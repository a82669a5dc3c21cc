/*
 * Counts zombie kills within a timed window and, on every third kill, shows a combo image that
 * grows and then fades, and awards zollars. Each kill resets the window timer. ZombieComboTimeout
 * ends the combo and clears the count once m_ComboDuration seconds pass without a kill. ShowText
 * picks the sprite through UpdateImage, grows the image over 0.2 s, fades it over 0.5 s, then
 * hides it and restores its scale and opacity.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Combos : MonoBehaviour
{
    public Image m_imageCombo;
    public Sprite[] m_ComboImages;

    public float m_AnimationDelay;
    public float m_ComboDuration;

    [Range(0, 1)]
    public float m_StartOpacity;
    [Range(0, 1)]
    public float m_EndOpacity;
    float m_fTime;
    int m_nZombiesKilled;
    bool    m_bComboRunning;

    IEnumerator m_ShowText;

    private void Awake()
    {
        ZombieSpawner.ZombieKilled += OnZombieKilled;
    }

    private void OnDestroy()
    {
        // ZombieKilled is static and outlives the level, so the handler leaves with this object.
        ZombieSpawner.ZombieKilled -= OnZombieKilled;
    }

    void OnZombieKilled()
    {
        m_nZombiesKilled++;
        // Resetting m_fTime extends the timeout that is already running, and m_bComboRunning keeps
        // a second one from starting.
        m_fTime = 0;
        if (!m_bComboRunning) 
            StartCoroutine(ZombieComboTimeout());
        if (m_nZombiesKilled % 3 == 0)
        {

            // A new combo cancels the current animation, so only one drives the image at a time.
            if (m_ShowText != null)
                StopCoroutine(m_ShowText);

            m_ShowText = ShowText(0.5f, 1.0f, m_nZombiesKilled);
            StartCoroutine(m_ShowText);
        }
    }

    protected IEnumerator ShowText(float start, float end,int nZombiesKilled)
    {
        float elapsed = 0.0f;
        UpdateImage(nZombiesKilled);
        m_imageCombo.gameObject.SetActive(true);
        Color oldCol = m_imageCombo.color;
        while (elapsed < 1.0f)
        {
            // Dividing by 0.2 makes elapsed reach 1 after 0.2 seconds, so the scale goes from 0.5
            // to 1 in that time.
            elapsed += Time.deltaTime / 0.2f;
            m_imageCombo.rectTransform.localScale = Vector3.one * Mathf.Lerp(start, end, elapsed);

            yield return new WaitForEndOfFrame();
        }

        elapsed = 0;

        // Normal fade
        while (elapsed < 1.0f)
        {
            elapsed += Time.deltaTime / 0.5f;
            oldCol.a = Mathf.Lerp(m_StartOpacity, m_EndOpacity, elapsed);
            m_imageCombo.color = oldCol;
            yield return new WaitForEndOfFrame();
        }

        // Reset values
        m_imageCombo.gameObject.SetActive(false);
        m_imageCombo.rectTransform.localScale = Vector3.one;
        oldCol.a = m_StartOpacity;
        m_imageCombo.color = oldCol;
    }

    public void UpdateImage(int nZombiesKilled)
    {
        // The tier is the kill count divided by 3, capped at the sprite count. For example, 6
        // kills gives tier 2, awards 50 zollars and shows sprite index 1.
        int nComboImage = Mathf.Clamp((m_nZombiesKilled / 3), 0, m_ComboImages.Length);
        InGameUI.UpdateZollars.Invoke(25*nComboImage);
        nComboImage--;
        // A tier of 0 awards nothing and leaves the current sprite unchanged.
        if (nComboImage == -1)
            return;

        m_imageCombo.sprite = m_ComboImages[nComboImage];
    }

    IEnumerator ZombieComboTimeout()
    {
        m_bComboRunning = true;
        while(m_fTime < m_ComboDuration)
        {
            // The timer advances in 0.1 s steps, so the combo ends about m_ComboDuration seconds
            // after the last kill.
            m_fTime += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        m_bComboRunning = false;
        m_nZombiesKilled = 0;
    }
}
