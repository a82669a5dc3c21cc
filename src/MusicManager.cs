/*
 * Plays background music that survives scene loads: a looping menu track in the Menu scene and,
 * elsewhere, a radio-style sequence. Mix builds that sequence in groups of three clips (intro,
 * then filler, then song), and currentSound indexes into it. Every clip change goes through Fade,
 * which stores the next clip and crossfades to it through coroutines that step RadioVolume.
 * PlayNextClip also schedules PlayNextIn, which advances the index when the clip ends.
 * StopAllCoroutines in Fade, Stop and PlayMenuMusic cancels both running fades and that pending
 * advance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour
{
    AudioClip nextClip;
    bool nextClipLoop;
    float nextClipVolume;

    [HeaderAttribute("Radio sound clips")]
    public AudioClip intro;
    public List<AudioClip> songs;
    public List<AudioClip> filler;
    int currentFiller;
    AudioSource musicSource;

    [SpaceAttribute(10)]
    public List<AudioClip> mix;
    int currentSound;

    [HeaderAttribute("Menu sound clip")]
    public AudioClip menuMusic;

    public bool IsPlaying
    {
        get { return musicSource.isPlaying; }
    }

    public bool Mute
    {
        get { return musicSource.mute; }
        set { musicSource.mute = value; }
    }


    public float musicVolume = 1f;
    public float fadeOutThreshold = 0.05f;
    public float speed = 0.1f;
    public float pauseBetweenSongs = 0.5f;

    static MusicManager instance;

    /// <summary>
    /// Finds the scene object on first use and caches it; Start compares against it to spot
    /// duplicates.
    /// </summary>
    public static MusicManager Instance
    {
        get { 
            if (instance == null)
                instance = FindObjectOfType<MusicManager>();
            return instance; 
        }
    }

    float radioVolume;
    float RadioVolume
    {
        get
        {
            return radioVolume;
        }
        set
        {
            radioVolume = value;
            // The source plays at half the stored level: a RadioVolume of 1 gives a source volume
            // of 0.5.
            musicSource.volume = 0.5f * radioVolume;
        }
    }

    public bool IsMenu
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu"; }
    }

    void Start()
    {
        if (Instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);

        musicSource = GetComponent<AudioSource>();
        // Starting at zero makes the first Fade rise from silence.
        RadioVolume = 0f;
        // Ignoring listener volume keeps the music level apart from the global AudioListener
        // volume.
        musicSource.ignoreListenerVolume = true;

        Mix();
        
        PlayMenuMusic();
    }

    void Update()
    {
        // Debug keys: P rebuilds the mix, N steps one clip and wraps to 0 past the end, M jumps to
        // the next song group.
        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("Shuffle");
            Mix();
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            Debug.Log("Play Next Clip");
            currentSound++;
            if (mix.Count <= currentSound)
                currentSound = 0;
            PlayNextClip();
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            Debug.Log("Play Next Song");
            PlayNextSong();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // Waits one second after each scene load, then picks menu music or the radio sequence by
        // the new scene's name.
        StartCoroutine(DelayMe());
    }

    IEnumerator DelayMe()
    {
        yield return Extensions.WaitForRealSeconds(1f);
        if (!IsMenu)
            PlayNextSong();
        else
            PlayMenuMusic();
    }

    #region Public

    public void SetVolume(float volume)
    {
        // While nothing plays, only the stored level changes; it becomes the target volume of the
        // next Fade.
        musicVolume = volume;
        if (IsPlaying)
            RadioVolume = volume;
    }

    public void Fade(AudioClip clip, float volume, bool loop, float fadeInSpeed, float fadeOutSpeed)
    {
        // Asking for the clip that is already loaded does nothing, so repeated calls do not
        // restart it.
        if (clip == null || clip == musicSource.clip)
            return;

        nextClip = clip;
        nextClipVolume = volume;
        nextClipLoop = loop;

        // A playing source fades out first. A stopped one switches at once and fades in from its
        // current level. A disabled source only gets the clip, because ChangeClip plays only when
        // the source is enabled.
        if (musicSource.enabled)
        {
            if (IsPlaying)
            {
                StopAllCoroutines();
                StartCoroutine(FadeOutFadeIn(fadeInSpeed, fadeOutSpeed));
            }
            else
            {
                ChangeClip();
                StartCoroutine(FadeIn(fadeInSpeed));
            }
        }
        else
        {
            ChangeClip();
        }
    }

    // Triggers starts of new song
    public void PlayNextSong()
    {
        // The mix is grouped in threes, so dividing by 3 gives the group. Example: currentSound 4
        // is group 1. The next group is 2, or 0 when songs has only 2 entries, giving index 6 or
        // 0. At index 0 nothing advances.
        if (currentSound != 0)
        {
            int group = currentSound / 3;
            group++;
            if (songs.Count <= group)
            {
                group = 0;
            }
            currentSound = group * 3;
        }
        PlayNextClip();
    }

    void PlayMenuMusic()
    {
        StopAllCoroutines();
        Fade(menuMusic, musicVolume, true, 0.6f, 3f);
    }

    public void PlayNextClip()
    {
        // The clip that plays keeps its own timer, so a second one does not cut the next clip short.
        if (mix[currentSound] == musicSource.clip && IsPlaying)
            return;
        Fade(mix[currentSound], musicVolume, false, 0.6f, 3f);
        // The timer is started after Fade, so Fade's StopAllCoroutines cannot cancel it. It fires
        // after the clip length plus pauseBetweenSongs, for example 180 + 0.5 seconds.
        StartCoroutine(PlayNextIn(mix[currentSound].length + pauseBetweenSongs));
    }

    public void Stop(float fadeOutSpeed)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutAndStop(fadeOutSpeed));
    }

    #endregion

    void ChangeClip()
    {
        musicSource.clip = nextClip;
        musicSource.loop = nextClipLoop;
        if (musicSource.enabled)
            musicSource.Play();
    }

    void Mix()
    {
        // currentFiller is not reset, so a new mix continues the filler rotation where the last
        // one stopped. Example: 2 songs and 3 fillers give intro, filler 0, song 0, intro, filler
        // 1, song 1.
        mix = new List<AudioClip>();
        songs.Shuffle();
        filler.Shuffle();

        for (int i = 0; i < songs.Count; i++)
        {
            mix.Add(intro);
            mix.Add(filler[currentFiller]);
            currentFiller++;
            if (filler.Count <= currentFiller)
                currentFiller = 0;
            mix.Add(songs[i]);
        }
    }

    public IEnumerator PlayNextIn(float seconds)
    {
        yield return Extensions.WaitForRealSeconds(seconds);
        currentSound++;
        // Past the end, playback restarts at index 0 of a freshly built mix.
        if (mix.Count <= currentSound)
        {
            currentSound = 0;
            Mix();
        }
        PlayNextClip();
    }

    IEnumerator FadeOutFadeIn(float fadeInSpeed, float fadeOutSpeed)
    {
        yield return StartCoroutine(FadeOut(fadeOutSpeed));

        ChangeClip();

        yield return StartCoroutine(FadeIn(fadeInSpeed));
    }

    IEnumerator FadeOut(float speed)
    {
        // Fading stops at fadeOutThreshold rather than zero. With speed 3 from a level of 1, that
        // takes about 0.32 seconds.
        while (RadioVolume > fadeOutThreshold)
        {
            RadioVolume -= speed * Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator FadeIn(float speed)
    {
        // The check comes before the add, so the level can end above nextClipVolume by up to one
        // frame's step. With speed 0.6 from 0.05 to 1, the fade takes about 1.6 seconds.
        while (RadioVolume < nextClipVolume)
        {
            RadioVolume += speed * Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator FadeOutAndStop(float fadeOutSpeed)
    {
        yield return StartCoroutine(FadeOut(fadeOutSpeed));

        musicSource.Stop();
    }
}
