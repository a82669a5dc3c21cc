/*
 * Drives the scene's look through five presets of fog colour, ambient light, camera background and
 * water horizon colour, plus rain and thunder. Start picks a random preset, applies it at once and
 * starts CoroutineCycleAmbients. That coroutine blends to the next preset over transitionTime,
 * rolls the preset's rain and thunder chances, holds for ambientDurationTime, then fades the rain
 * out, repeating until game over. SetRain and CoroutineThunderFlashes run beside the cycle and
 * share isRainy, isThundery and index with it. The static ActionSetLights tells listeners whether
 * lights should be on for each preset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Camera))]
public class AmbientController : MonoBehaviour {

	public enum AmbientType 
	{
		Sunny,
		Sunset,
		Night,
		Rain,
		Green,
	}

	private struct AmbientColorsSetting
	{
		public Color32 _FogColor;
		public Color32 _AmbientColor;
		public Color32 _WaterColor;
		public int     _ChanceOfRain;
		public int     _ChanceOfThunderWhenRaining;
		public bool	   _SetLightStatus;
	}
	[Header("Ambient setting")]
	public AmbientType ambientType = AmbientType.Green;
	[Range(0,500)]
	public int fogDistanceNear = 20; 	// Start applying fog at 20 meter
	[Range(0,500)]
	public int fogDistanceFar = 100;		// Fully obscure scene at 100 meter

	[Header("Timings")]
	[Range(5, 60)]
	public float ambientDurationTime = 35f;
	[Range(5, 60)]
	public float transitionTime = 5.0f;

	/// <summary>
	/// Flashes pick an intensity between Min and Max (6 to 7), then drop back to Normal (1.5).
	/// Normal is also the resting value set in Start and on game over.
	/// </summary>
	float lightIntensityThunderNormal = 1.50f;
	float lightIntensityThunderMin    = 6.00f;
	float lightIntensityThunderMax    = 7.00f;

	[Header("References to materials")]
	public Material waterMaterial;

	[Header("Effects")]
	public GameObject rainEffectPrefab;
	/// <summary>
	/// Static, so listeners subscribe without a reference to this component. It is invoked with
	/// each preset's _SetLightStatus and cleared on quit.
	/// </summary>
	public static UnityAction<bool> ActionSetLights;

	public AudioClip rainSoundEffect;
	public AudioClip thunderSoundEffect;

	// Member data
	Camera mainCamera;
	bool isAmbientCyclingActive;
	/// <summary>
	/// index names the current preset and walks from 0 to maxIndex - 1, where maxIndex is the count
	/// of AmbientType values (5) set in Start.
	/// </summary>
	int index;
	int maxIndex;
	AudioSource audioSourceRain;
	AudioSource audioSourceThunder;

	bool isRainy;
	bool isThundery;

	// Required only to toggle state between rain and non-rain
	ParticleSystem psRainEffect;

	void OnValidate() {

		// In play mode the cycle owns these settings, so inspector edits are not previewed.
		if(Application.isPlaying) {
			return;
		}

		// Keeps the fog range ordered; for example, near 120 with far 100 raises far to 120.
		if(fogDistanceNear > fogDistanceFar) {
			fogDistanceFar = fogDistanceNear;
		}

		// Awake does not run in edit mode, so the camera is fetched here before SetFog uses it.
		if(mainCamera == null)
		{
			mainCamera = GetComponent<Camera>();
		}

		SetFog ();
		SetAmbient (ambientType);
	}

	void Awake() {

		mainCamera = GetComponent<Camera>();

		// Rain Sound Effect
		audioSourceRain = gameObject.AddComponent<AudioSource>();
		// A looping, fully 2D source (spatialBlend 0) for rain, which SetRain starts, fades and
		// stops.
		audioSourceRain.clip				= rainSoundEffect;
		audioSourceRain.volume				= 1.0f;
		audioSourceRain.playOnAwake			= false;
		audioSourceRain.loop				= true;
		audioSourceRain.spatialBlend		= 0.0f;

		// Thunder Sound Effect
		audioSourceThunder = gameObject.AddComponent<AudioSource>();
		// The thunder source plays once per trigger, and CoroutineThunderFlashes sets its volume
		// and pitch before each play.
		audioSourceThunder.clip				= thunderSoundEffect;
		audioSourceThunder.volume			= 1.0f;
		audioSourceThunder.playOnAwake		= false;
		audioSourceThunder.loop				= false;
		audioSourceThunder.spatialBlend		= 0.0f;
	}

	protected void Start() {

		SetFog ();

		// Start cycling colors
		isAmbientCyclingActive = true;

		maxIndex = System.Enum.GetValues (typeof(AmbientType)).Length;
		// Random.Range with ints excludes the upper bound, so the starting preset is 0 to 4.
		index = Random.Range (0, maxIndex);

		ambientType = (AmbientType)index;

		// One rain particle system serves the whole run and stays stopped until SetRain(true)
		// plays it.
		GameObject instantiateRainEffect = Instantiate(rainEffectPrefab);
		psRainEffect = instantiateRainEffect.GetComponent<ParticleSystem>();
		psRainEffect.Stop ();

		RenderSettings.ambientIntensity = lightIntensityThunderNormal;

		SetAmbient (ambientType);
		StartCoroutine(CoroutineCycleAmbients ());
		GameManager.OnDeath += OnGameOver;
	}

	/// <summary>
	/// Stops cycling and any thunder or rain fade, drops a flash back to the normal intensity, then
	/// fades rain out from its current volume.
	/// </summary>
	public void OnGameOver(MISSIONOVER deathBy)
	{
		isAmbientCyclingActive = false;
		StopAllCoroutines();
		RenderSettings.ambientIntensity = lightIntensityThunderNormal;
		StartCoroutine(SetRain(false));
	}

	void SetFog() {
		RenderSettings.fog 				= true;
		RenderSettings.fogMode 			= FogMode.Linear;
		// With the defaults, linear fog means nothing closer than 20 units is fogged and the full
		// fog colour is reached at 100.
		RenderSettings.fogStartDistance	= fogDistanceNear;
		RenderSettings.fogEndDistance	= fogDistanceFar;

		// Ensure that the camera end is farther than FogEndDistance so that it can always capture the background color
		mainCamera.farClipPlane			= RenderSettings.fogEndDistance + 5.0f;
	}

	/// <summary>
	/// Applies a preset instantly, with no blend and no change to rain; it is used at start and for
	/// editor previews.
	/// </summary>
	void SetAmbient(AmbientType t) {

		AmbientColorsSetting a = new AmbientColorsSetting();
		a = GetAmbientSettings(t);

		RenderSettings.fogColor 			= a._FogColor;
		RenderSettings.ambientLight 		= a._AmbientColor;
		// The background uses the fog colour so the sky matches fully fogged geometry.
		mainCamera.backgroundColor			= a._FogColor;
		waterMaterial.SetColor("_HorizonColor"	, a._WaterColor);

		if(ActionSetLights != null)
		{
			ActionSetLights.Invoke(a._SetLightStatus);
		}
	}

	AmbientColorsSetting GetAmbientSettings(AmbientType ambientType)		// Hacky method to store all the amient color settings. Probably should be using a database
	{
		// Chance fields are percentages compared with Random.Range(1, 101), so 0 means never, 50
		// half the time and 100 always. An unlisted value returns the struct with every field at
		// its default.
		AmbientColorsSetting a = new AmbientColorsSetting();
		switch(ambientType) {

		case AmbientType.Sunny:
			a._FogColor			  		= new Color32(210, 248, 255, 255);
			a._AmbientColor		  		= new Color32(255, 255, 255, 255);
			a._WaterColor		  		= new Color32( 94, 208, 255, 255);
			a._ChanceOfRain		  		= 0;
			a._ChanceOfThunderWhenRaining = 0;
			a._SetLightStatus		  	= false;
			break;

		case AmbientType.Sunset:
			a._FogColor			  		= new Color32(233, 180,  68, 255);
			a._AmbientColor		  		= new Color32(201, 133,  60, 255);
			a._WaterColor		  		= new Color32(251, 122,  74, 255);
			a._ChanceOfRain		  		= 0;
			a._ChanceOfThunderWhenRaining = 0;
			a._SetLightStatus		  	= false;
			break;

		case AmbientType.Night:
			a._FogColor			  		= new Color32(  0,   0,   0, 255);
			a._AmbientColor		 		= new Color32(146, 169, 223, 255);
			a._WaterColor		  		= new Color32(  0,   0,   0, 255);
			a._ChanceOfRain		  		= 50;
			a._ChanceOfThunderWhenRaining = 50;
			a._SetLightStatus		  	= true;
			break;

		case AmbientType.Rain:
			a._FogColor			  		= new Color32( 84,  84,  84, 255);
			a._AmbientColor		  		= new Color32(206, 206, 206, 255);
			a._WaterColor		  		= new Color32( 96,  96,  96, 255);
			a._ChanceOfRain		  		= 100;
			a._ChanceOfThunderWhenRaining = 100;
			a._SetLightStatus		  	= true;
			break;

		case AmbientType.Green:
			a._FogColor			  		= new Color32(115, 148,  78, 255);
			a._AmbientColor		  		= new Color32(184, 242, 165, 255);
			a._WaterColor		  		= new Color32( 94, 124,  61, 255);
			a._ChanceOfRain		  		= 0;
			a._ChanceOfThunderWhenRaining = 0;
			a._SetLightStatus		 	= false;
			break;

		default:
			break;
		}
		return a;
	}

	IEnumerator CoroutineCycleAmbients()
	{
		float percentage = 0.0f;
		while(isAmbientCyclingActive) {

			// Advances to the next preset, wrapping past the last back to 0.
			if(++index >= maxIndex) {
				index = 0;
			}

			// Index 4 is Green. Half the time it is skipped by stepping to 5, which wraps to
			// Sunny, so Green shows on roughly half the passes that reach it.
			if(index == 4) {
				if(Random.Range(1, 101) <= 50)
					index++;
				if(index >= maxIndex) {
					index = 0;
				}
			}

			// Start colours are read from the current settings rather than from the previous
			// preset, so the blend begins from what is displayed.
			Color32 fogStartCol	  				= RenderSettings.fogColor;
			Color32 ambStartCol	  				= RenderSettings.ambientLight;
			Color32 watStartCol	   				= waterMaterial.GetColor("_HorizonColor");
			AmbientColorsSetting targetAmbient 	= GetAmbientSettings((AmbientType)index);

			// Set Lights
			if(ActionSetLights != null) {
				ActionSetLights.Invoke(targetAmbient._SetLightStatus);
			}

			float time = 0f;
			while(time < transitionTime) {

				float dt = Time.deltaTime;
				time += dt;

				// On the last frame percentage can pass 1; Color32.Lerp clamps it, so the blend
				// ends exactly on the target colours.
				percentage = time / transitionTime;

				Color32 fogCol 	= Color32.Lerp(fogStartCol	, targetAmbient._FogColor	, percentage);
				Color32 ambCol 	= Color32.Lerp(ambStartCol	, targetAmbient._AmbientColor, percentage);
				Color32 watCol 	= Color32.Lerp(watStartCol	, targetAmbient._WaterColor	, percentage);


				RenderSettings.fogColor 			= fogCol;
				RenderSettings.ambientLight 		= ambCol;
				mainCamera.backgroundColor			= fogCol;
				waterMaterial.SetColor("_HorizonColor"	, watCol);

				// Waiting the last frame's delta gives roughly one blend step per frame.
				yield return new WaitForSeconds(dt);
				if(isAmbientCyclingActive == false)
					yield break;
			}

			// Thunder needs rain first, so Night thunders on about 25% of visits (50% × 50%) and
			// Rain thunders every time.
			isRainy   = Random.Range(1, 101) <= targetAmbient._ChanceOfRain 			? true : false;
			isThundery= isRainy && (Random.Range(1, 101) <= targetAmbient._ChanceOfThunderWhenRaining) ? true : false;

			// Started, not awaited, so the fade-in runs during the hold that follows.
			StartCoroutine(SetRain(isRainy));
			if(isThundery)
			{
				StartCoroutine(CoroutineThunderFlashes());
			}

			yield return new WaitForSeconds(ambientDurationTime);

			// Turn off rain and move to a new color
			StartCoroutine(SetRain(false));
			isThundery = false;

		}
	}

	/// <summary>
	/// Rain fades over two seconds each way. Fading in, the volume rises linearly to a random 0.5
	/// to 0.8; with 0.6 it is 0.3 after one second. Fading out starts from the current volume, so
	/// stopping during a fade-in fades down from that level.
	/// </summary>
	IEnumerator SetRain(bool bEnable) {
		if(bEnable) {
			psRainEffect.Play();

			audioSourceRain.volume = 0.0f;
			audioSourceRain.Play ();

			float fadeInDuration = 2.0f;
			float finalVolume = Random.Range(0.5f, 0.8f);
			float timeCounter = 0.0f;
			while (timeCounter < fadeInDuration) {
				timeCounter += Time.deltaTime;
				audioSourceRain.volume = (timeCounter / fadeInDuration)*finalVolume;
				yield return new WaitForEndOfFrame ();
			}
			audioSourceRain.volume = finalVolume;

		}
		else
		{
			float startVolume = audioSourceRain.volume;

			float fadeOutDuration = 2.0f;
			float timeCounter = fadeOutDuration;
			while (timeCounter > 0.0f) {
				timeCounter -= Time.deltaTime;
				audioSourceRain.volume = (timeCounter / fadeOutDuration)*startVolume;
				yield return new WaitForEndOfFrame ();
			}
			// The last frame can step past the end, so the exact end volume is set after each
			// loop; only then are the particles and sound stopped.
			audioSourceRain.volume = 0.0f;

			psRainEffect.Stop();
			audioSourceRain.Stop ();
		}
	}

	IEnumerator CoroutineThunderFlashes()
	{
		float delay = 1.0f;
		int numberOfFlashes = 1;
		// A later thundery preset starts its own loop, so this one ends once the preset changes.
		int thunderIndex = index;

		while(isThundery) {
			// Integer Random.Range gives a pause of 3 to 7 whole seconds between bursts.
			delay = Random.Range(3, 8);
			yield return new WaitForSeconds (delay);

			if(isThundery == false || index != thunderIndex)
				yield break;
			
			// Range(1, 4) yields 1 to 3 and the loop starts at 1, so a burst holds one fewer
			// flash: 0, 1 or 2. With 3, two flashes play at a thunder volume of 0.9.
			numberOfFlashes = Random.Range(1,4);
			for(int i=1; i < numberOfFlashes; i++) {

				// Each flash raises the intensity for 0.07 s, then returns it to normal for 0.1 to
				// 0.2 s.
				RenderSettings.ambientIntensity = Random.Range(lightIntensityThunderMin, lightIntensityThunderMax);
				yield return new WaitForSeconds (0.07f);
				RenderSettings.ambientIntensity = lightIntensityThunderNormal;
				yield return new WaitForSeconds (Random.Range (0.1f, 0.2f));

				// A playing clip is not restarted, so overlapping flashes share one thunder sound.
				if(!audioSourceThunder.isPlaying) {
					audioSourceThunder.volume = 0.3f * numberOfFlashes;
					audioSourceThunder.pitch = Random.Range (0.8f, 1.2f);
					audioSourceThunder.Play ();
				}
			}
		}
	}

	void OnApplicationQuit()
	{
		// Static fields outlive this component, so clearing the delegate drops every listener.
		ActionSetLights = null;
	}

	void OnDestroy()
	{
		// The event is static and outlives the level, so the handler leaves with this object.
		GameManager.OnDeath -= OnGameOver;
	}
}
