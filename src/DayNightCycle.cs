/*
 * Runs an accelerated day/night clock. s_fCurTime holds the time of day as a fraction of 1440
 * minutes. s_fTotalTime grows by one per full day plus night and drives the day counter text.
 * Start sets 18:00 in the Dusk phase, then the Cycle coroutine lerps the clock across each night
 * (18:00 to 07:00) or day (07:00 to 18:00), flips the night flag and restarts itself. Each frame
 * of a cycle advances the phase state machine, blends ambient and fog settings, refreshes the text
 * and turns the clock arrow, while a weather coroutine plays rain only at night.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

enum DayPhase { Night, Dawn, Day, Dusk };

public class DayNightCycle : MonoBehaviour
{
    //Making the timer static
    static float s_fCurTime;
    /// <summary>
    /// Elapsed days as a float. It rises by 1 per m_fDayCycleTime + m_fNightCycleTime seconds of
    /// play, so it moves at an even rate even though night and day cover different spans of the
    /// clock.
    /// </summary>
    static float s_fTotalTime;

    /// <summary>
    /// Raised at the start of each cycle with true when the coming cycle is night.
    /// </summary>
    public static UnityAction<bool> OnSetNight;

    public Text m_txtTime;
    public Text m_txtDays;

    [Header("Effects")]
    public GameObject m_psRainEffectPrefab;
    ParticleSystem m_psRainEffect;

    DayPhase m_curDayPhase;

    /// <summary>
    /// Kept as one instance so each Cycle stops it before starting it again, leaving a single
    /// weather loop running.
    /// </summary>
    IEnumerator m_ienumWeather;

    [Header("Cycle Length")]
    public float m_fDayCycleTime = 30;//The speed of a cycle in seconds
    public float m_fNightCycleTime = 60;//The speed of a cycle in seconds

    float m_fTotalDayTime;
    /// <summary>
    /// Phase thresholds as fractions of a day: 0.2 is 04:48, 0.4 is 09:36, 0.6 is 14:24 and 0.8 is
    /// 19:12.
    /// </summary>
    float m_fDawnTime = 0.2f;
    float m_fDayTime = 0.4f;
    float m_fDuskTime = 0.6f;
    float m_fNightTime = 0.8f;

    private static bool s_bNightTime = true;

    [Header("Colours")]
    public Color m_colFullNight;
    public Color m_colFullDay;
    public Color m_colFogDay;
    public Color m_colFogNight;
    public float m_nLightIntensity = 1.5f;

    public RectTransform m_transformArrow;

    public static float GetCurTimePercentage {
        get { return s_fCurTime; }
    }

    /// <summary>
    /// Formats s_fCurTime as HH:MM, with values above 1 first wrapped back by one day. For example,
    /// 0.8 gives 19.2 hours, so 19 and 0.2 × 60 = 12 minutes, "19:12".
    /// </summary>
    public static string GetCurTime {
        get {

            float fCurTime = s_fCurTime;
            if (s_fCurTime > 1f) { fCurTime = s_fCurTime - 1f; }

            float fTotalHours = 24 * fCurTime;
            int nHrs = (int)fTotalHours;
            float fMins = 60 * (fTotalHours - Mathf.Floor(fTotalHours));

            // Subtracting the fractional part floors the minutes, so seconds are dropped rather
            // than rounded.
            float fWholeMins = fMins - (fMins - Mathf.Floor(fMins));

            return string.Format("{0}:{1}", nHrs.ToString("00"), fWholeMins.ToString("00"));
        }
    }

    public static int GetTotalDays {
        get { return (int)s_fTotalTime; }
    }
    /// <summary>
    /// Hours within the current day of elapsed time; for example, s_fTotalTime 2.5 gives 12.
    /// </summary>
    public static int GetTotalHours {
        get {
            float fCurHour = s_fTotalTime - GetTotalDays;
            float fTotalHours = 24 * fCurHour;  //multiply by 24 to get total hours
            return (int)fTotalHours;
        }
    }
    public static int GetTotalMinutes {
        get {
            float fCurHour = s_fTotalTime - GetTotalDays;
            float fTotalHours = 24 * fCurHour;  //multiply by 24 to get total hours
            float fTotalMins = 60 * (fTotalHours - Mathf.Floor(fTotalHours));
            float fWholeMins = fTotalMins - (fTotalMins - Mathf.Floor(fTotalMins));
            return (int)fWholeMins;
        }
    }

    /// <summary>
    /// 1440 is the number of minutes in a day, so 1080 (18:00) maps to 0.75.
    /// </summary>
    public static float MinToPercentage(float min) {
        //We will get the min as relative to 1440 
        float minPercentage = min / 1440f;
        return minPercentage;
    }

    public static float PercentageToMin(float percentage) {
        float min = 1440 * percentage;
        return min;
    }

    static public bool IsNight(){return s_bNightTime;}

    /// <summary>
    /// Static timers survive a scene reload, so they are reset here before Start sets the clock.
    /// </summary>
    void Awake() {
        s_fCurTime = 0;     //Intialize to 0 time
        s_fTotalTime = 0f;
        s_bNightTime = true;
    }

    // Use this for initialization
    void Start() {

        m_psRainEffect = Instantiate(m_psRainEffectPrefab).GetComponent<ParticleSystem>();

        // The first cycle is a night starting at 18:00, matching the Dusk phase set below and the
        // night flag set in Awake.
        s_fCurTime = MinToPercentage(1080); //18:00
        m_fTotalDayTime = m_fDayCycleTime + m_fNightCycleTime;
        m_curDayPhase = DayPhase.Dusk;

        UpdateTime();

        m_ienumWeather = WeatherSystem();

        GameManager.OnDeath += OnDeath;

        StartCoroutine(Cycle());
    }

    //The main accelerated timer
    public IEnumerator Cycle() {

        StopCoroutine(m_ienumWeather);
        StartCoroutine(m_ienumWeather);

        if (OnSetNight != null) OnSetNight(s_bNightTime);

        /* Declare our variables to keep track of time 
           The start, end, and elapsed time variables are declared as floats, as they
           are used to store non-discrete time related values. */
        float fCycleStart = s_fCurTime;

        // Minutes past midnight. Night ends at 1860, which is 1440 + 420, so the lerp runs past
        // 1.0 and the modulo below wraps it to 07:00 next morning.
        int nEndTime = 1080; //18H00, 18:00 == 6PM
        if (s_bNightTime) { nEndTime = 1860; } //31H00 == 7AM (/60)
        // With nRange 0 this returns nEndTime / 1440 when the end lies ahead; for example, 1860
        // gives about 1.2917 from a start of 0.75.
        float fCycleEnd = GetEndTimePercentage(s_fCurTime, nEndTime, 0);

        float fTime = 0;                                                    //Making this a local variable instead of a global variable
        // Night and day each last a set number of real seconds (60 and 30 by default), whatever
        // span of the clock they cover.
        float fDelay = (s_bNightTime) ? m_fNightCycleTime : m_fDayCycleTime;

        // fTime can step just past 1 on the last frame. Mathf.Lerp clamps it, so the clock lands
        // on the end time.
        while (fTime <= 1) {
            fTime += (Time.deltaTime / fDelay);
            s_fTotalTime += (Time.deltaTime / m_fTotalDayTime);

            // At the night's midpoint, Lerp(0.75, 1.2917, 0.5) ≈ 1.02, and % 1 gives about 0.02,
            // roughly 00:30.
            s_fCurTime = Mathf.Lerp(fCycleStart, fCycleEnd, fTime) % 1;

            // UpdateDayLight runs before UpdateSkyColor so a phase change picks its blend in the
            // same frame.
            UpdateDayLight();
            UpdateSkyColor();
            UpdateTime();
            UpdateClock(fTime);

            yield return new WaitForEndOfFrame();
        }

        // Flipping the flag and starting a fresh Cycle chains night and day without end; this
        // instance finishes after one more frame.
        s_bNightTime =!s_bNightTime;
        StartCoroutine(Cycle());

        yield return new WaitForEndOfFrame();
    }

    public void UpdateDayLight() {
        // Advances one phase per call in the fixed order Night, Dawn, Day, Dusk, and each branch
        // needs both its threshold passed and the previous phase. Night to Dawn also needs the
        // time below m_fDayTime, because Night begins above 0.8, which is also above 0.2 and would
        // otherwise jump straight to Dawn before midnight.
        if (s_fCurTime > m_fNightTime && m_curDayPhase == DayPhase.Dusk) {
            m_curDayPhase = DayPhase.Night;
        }
        else if (s_fCurTime > m_fDuskTime && m_curDayPhase == DayPhase.Day) {
            m_curDayPhase = DayPhase.Dusk;

            RenderSettings.fogStartDistance = 60;
            RenderSettings.ambientSkyColor = m_colFullDay;
            RenderSettings.fogColor = m_colFullDay;
        }
        else if (s_fCurTime > m_fDayTime && m_curDayPhase == DayPhase.Dawn) {
            m_curDayPhase = DayPhase.Day;
        }
        else if (s_fCurTime > m_fDawnTime && s_fCurTime < m_fDayTime && m_curDayPhase == DayPhase.Night) {
            m_curDayPhase = DayPhase.Dawn;

            RenderSettings.fogStartDistance = 20;
            RenderSettings.ambientSkyColor = m_colFullNight;
            RenderSettings.fogColor = m_colFullNight;
        }
    }
    /// <summary>
    /// Blends only during Dawn and Dusk, each 0.2 of a day wide. For example, at 0.7 in Dusk t =
    /// (0.7 - 0.6) / 0.2 = 0.5, putting fog start at 40 and fog end at 80.
    /// </summary>
    void UpdateSkyColor() {
        if (m_curDayPhase == DayPhase.Dawn) {
            float newCurTime = s_fCurTime - m_fDawnTime;

            RenderSettings.ambientSkyColor = Color.Lerp(m_colFullNight, m_colFullDay, newCurTime / 0.2f);
            RenderSettings.fogColor = Color.Lerp(m_colFogNight, m_colFogDay, newCurTime / 0.2f);
            RenderSettings.fogStartDistance = Mathf.Lerp(20, 60, newCurTime / 0.2f);
            RenderSettings.fogEndDistance = Mathf.Lerp(60, 100, newCurTime / 0.2f);
        }
        else if (m_curDayPhase == DayPhase.Dusk) {
            float newCurTime = s_fCurTime - m_fDuskTime;

            RenderSettings.ambientSkyColor = Color.Lerp(m_colFullDay, m_colFullNight, newCurTime / 0.2f);
            RenderSettings.fogColor = Color.Lerp(m_colFogDay, m_colFogNight, newCurTime / 0.2f);
            RenderSettings.fogStartDistance = Mathf.Lerp(60, 20, newCurTime / 0.2f);
            RenderSettings.fogEndDistance = Mathf.Lerp(100, 60, newCurTime / 0.2f);
        }
    }

    /// <summary>
    /// LerpUnclamped lets the arrow go slightly past its end angle when fTime overshoots 1 on the
    /// last frame.
    /// </summary>
    void UpdateClock(float fTime) {

        Vector3 v3Start = Global.GetClockDayStart();
        Vector3 v3End = Global.GetClockDayEnd();
        if (s_bNightTime) {
            v3Start = Global.GetClockNightStart();
            v3End = Global.GetClockNightEnd();
        }

        m_transformArrow.localEulerAngles = Vector3.LerpUnclamped(v3Start, v3End, fTime);
    }

    /// <summary>
    /// Daytime is always clear. At night a roll of 0–149 gives normal rain for 0–34 (35 in 150),
    /// electric rain for 35–50 (16 in 150) and clear otherwise, and each spell is awaited before
    /// the next roll.
    /// </summary>
    public IEnumerator WeatherSystem() {

        RenderSettings.ambientIntensity = m_nLightIntensity;

        while (true) {
            int nRange = Random.Range(0, 150);


            if (!s_bNightTime) { yield return Clear(); continue; }


            if (nRange >= 0 && nRange <= 34) {
                yield return NormalRain();
            }
            else if (nRange >= 35 && nRange <= 50) {
                yield return ElectricRain();
            }
            else { //Not raining
                yield return Clear();
            }
        }
    }

    public IEnumerator Clear() {
        //Do nothing for random time;

        m_psRainEffect.Stop();

        // Integer Random.Range excludes its max, so spells last 20 to 29 seconds.
        int nRange = Random.Range(20, 30);
        yield return new WaitForSeconds(nRange);
    }
    public IEnumerator NormalRain() {
        //Play normal rain for random time

        m_psRainEffect.Play();

        int nRange = Random.Range(20, 30);
        yield return new WaitForSeconds(nRange);

        m_psRainEffect.Stop();
    }

    public IEnumerator ElectricRain() {

        //Play Electric rain for random time
        m_psRainEffect.Play();

        int nRange = Random.Range(20, 30);

        float fTime = Time.time;
        float fLastThunderFlash = 0;
        int count = 0;

        // Polls every half second. A burst needs at least 8 s since the last one plus a roll above
        // 60 (39 in 100), and since fLastThunderFlash starts at 0, none can happen before
        // Time.time reaches 8.
        while (Time.time - fTime < nRange) {

            // Random chance that it flashes after 60 chance + every 8 seconds
            if (Time.time - fLastThunderFlash < 8 || Random.Range(0, 100) <= 60) {
                yield return new WaitForSeconds(0.5f);

            }
            else {
                // A burst is one flash, or two if the roll after the first is 50 or below (51 in
                // 100); its time counts toward the spell's length.
                count = 0;
                while (true) {
                    RenderSettings.ambientIntensity = Random.Range(6f, 7f);
                    yield return new WaitForSeconds(0.07f);
                    RenderSettings.ambientIntensity = m_nLightIntensity;

                    yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

                    count++;

                    if (count >= 2) { break; }

                    if (Random.Range(0, 100) > 50) { break; }
                }

                fLastThunderFlash = Time.time;
            }
        }

        m_psRainEffect.Stop();
    }

    /// <summary>
    /// Shows elapsed days and hours from s_fTotalTime, not the time of day; for example, 2.5 shows
    /// "2 Days" and "12 Hrs 00 Min".
    /// </summary>
    void UpdateTime() {
        int nTotalDays = (int)s_fTotalTime;
        float curTime = s_fTotalTime - nTotalDays;
        float fTotalHours = 24 * curTime;  //multiply by 24 to get total hours

        int nHrs = (int)fTotalHours;

        float fTotalMins = 60 * (fTotalHours - Mathf.Floor(fTotalHours));

        float fMins = fTotalMins - (fTotalMins - Mathf.Floor(fTotalMins));

        m_txtDays.text = string.Format("{0} Days", nTotalDays);
        m_txtTime.text = string.Format("{0} Hrs {1} Min", nHrs.ToString("00"), fMins.ToString("00"));
    }

    /// <summary>
    /// Halting every coroutine on death also freezes rain; a flash still running drops back to the
    /// normal intensity.
    /// </summary>
    void OnDeath(MISSIONOVER deathBy) {
        StopAllCoroutines();
        RenderSettings.ambientIntensity = m_nLightIntensity;
    }

    /// <summary>
    /// Converts to whole minutes, adds the distance to the end time plus a jitter from -nRange to
    /// nRange - 1, and converts back to a fraction of a day.
    /// </summary>
    public float GetEndTimePercentage(float fCurPercentage, int nActualEndTime, int nRange) {
        //We will get the min as relative to 1440 
        int minagain = (int)PercentageToMin(fCurPercentage);

        int minDifferent = Mathf.Abs(nActualEndTime - minagain);
        minDifferent += Random.Range(-nRange, nRange);
        minagain += minDifferent;

        float minPercentage = MinToPercentage(minagain);

        return minPercentage;
    }

    void OnDestroy()
    {
        // The event is static and outlives the level, so the handler leaves with this object.
        GameManager.OnDeath -= OnDeath;
    }
}
