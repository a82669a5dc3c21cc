/*
 * Links the music and effects sliders to the volume they control, and loads the current volumes
 * into the sliders each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Sounds : MonoBehaviour
{
    public Slider sliderMusic;
    public Slider sliderSFX;

    public void Initialise()
    {
        if (sliderMusic == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'sliderMusic' unassigned.", gameObject.name);
            sliderMusic = transform.Find("sliderMusic").GetComponent<Slider>();
        }
        if (sliderSFX == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'sliderSFX' unassigned.", gameObject.name);
            sliderSFX = transform.Find("sliderSFX").GetComponent<Slider>();
        }
        // Listeners are added only in play mode.
        if (Application.isPlaying)
        {
            sliderMusic.onValueChanged.AddListener(delegate (float volume)
            {
                if (MusicManager.Instance != null)
                {
                    MusicManager.Instance.SetVolume(volume);
                }
            });
            sliderSFX.onValueChanged.AddListener(delegate (float volume)
            {
                // Sets the global listener volume, so every AudioSource that does not ignore it
                // gets louder or quieter.
                AudioListener.volume = volume;
            });
        }
    }

    public void OnEnable()
    {
        if (MusicManager.Instance != null)
        {
            // Setting a slider value fires onValueChanged when the value changes, so the listeners
            // above write the same volumes back.
            sliderMusic.value = MusicManager.Instance.musicVolume;
        }
        sliderSFX.value = AudioListener.volume;
    }
}
