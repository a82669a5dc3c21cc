/*
 * Plays a looping AudioSource for as long as the slider is dragged, so the player can hear the
 * volume while changing it. For music, the preview ignores the global listener volume and follows
 * the slider value instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SliderVolumePreview : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    AudioSource volumePreview;
    public bool isMusic;

    void Start()
    {
        volumePreview = GetComponent<AudioSource>();
        volumePreview.loop = true;
        volumePreview.playOnAwake = false;

        if (isMusic)
        {
            // Without this, AudioListener.volume would scale the music preview as well.
            volumePreview.ignoreListenerVolume = true;
            GetComponent<UnityEngine.UI.Slider>().onValueChanged.AddListener(delegate (float volume)
            {
                volumePreview.volume = volume;
            });
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (volumePreview)
        {
            volumePreview.Play();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (volumePreview)
        {
            volumePreview.Stop();
        }
    }
}
