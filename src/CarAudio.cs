using UnityEngine;

/// <summary>
/// Needs a Rigidbody and a CarController on the same object. It adds its own three AudioSources in
/// Awake.
/// </summary>
public class CarAudio : MonoBehaviour
{
    [Header("Engine Sound Parameters")]
    [Range(0, 1)]
	public float engineSoundVolume = 0.3f;
    public AudioClip soundEngine;
	[Range(0, 50)]
    [Tooltip ("The rated speed is the speed at which the pitch of the engine sound will be 1. This rated speed has to be set for each vehicle. It depends on the Mass and the Forward Power.")]
    public float ratedMaxSpeed = 15f;
    [Range(0, 1)]
	public float minPitch = 0.4f;  	// This is the pitch when the car is stationary.   
    public bool showSpeedInConsole;
    
    [Header("Drifting Sound Parameters")]
    [Range(0, 1)]
    public float driftSoundVolume = 0.1f;
    public AudioClip soundDrift;

    [Header("Crash Sounds")]
    [Range(0, 40)]
    public float minVelToPlaySmallHit = 5f;
    [Range(0, 40)]
    public float minVelToPlayBigHit = 15f;
    public AudioClip soundSmallHit;
    public AudioClip soundBigHit;
    
    private Rigidbody rb;
    private CarController carController;

    private float timeSinceDeath;

    private AudioSource audioSourceEngine;           // Source of the engine sound.
    private AudioSource audioSourceDrift;            // Source of the drift sound.
    private float ratedMaxSpeedSquared;
    private AudioSource audioSourceCrash;            // Source of the crash sound.  

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        carController = GetComponent<CarController>();

        // --- Initialize Engine Sound ---
        // We create a separate AudioSource for the engine sound.
        audioSourceEngine = gameObject.AddComponent<AudioSource>();
        audioSourceEngine.clip = soundEngine;
        audioSourceEngine.volume = engineSoundVolume;
        audioSourceEngine.playOnAwake = false;
        audioSourceEngine.loop = true;
        // A spatialBlend of 0 plays the sound as 2D, so volume does not depend on where the camera
        // is.
        audioSourceEngine.spatialBlend = 0;
        
        // --- Initialize Drift Sound ---
        // We create a separate AudioSource for the drift sound.
        audioSourceDrift = gameObject.AddComponent<AudioSource>();
        audioSourceDrift.clip = soundDrift;
        audioSourceDrift.volume = driftSoundVolume;
        audioSourceDrift.playOnAwake = false;
        audioSourceDrift.loop = true;
        audioSourceDrift.spatialBlend = 0;

        // --- Initialize Crash Sound ---
        // We create a separate AudioSource for the crash sounds.
        audioSourceCrash = gameObject.AddComponent<AudioSource>();
        audioSourceCrash.volume = 0.5f;
        audioSourceCrash.playOnAwake = false;
        audioSourceCrash.loop = false;
        audioSourceCrash.spatialBlend = 0;
        audioSourceCrash.clip = soundDrift;
    }

	// Called when the game starts
	void Start ()
    {
        timeSinceDeath = 0;

        // This starts the engine sound.
        audioSourceEngine.Play();       

        // The square is cached so Update can divide sqrMagnitude by it without a square root.
        ratedMaxSpeedSquared = Mathf.Pow(ratedMaxSpeed, 2);
	}
	
	
	// Every frame, we are checking the velocity of the rigidbody, to act in consequence.
	void Update ()
    {
        if (GameManager.Instance.isPlayerDead)
            timeSinceDeath += Time.deltaTime;

        // Pitch grows with the square of speed and has no upper limit. With a rated speed of 15,
        // 7.5 m/s gives 0.25 (held up to minPitch 0.4), 15 gives 1 and 30 gives 4.
        if (timeSinceDeath < 2)
        {
            // If the vehicle is going faster, the pitch of the engine sound will grow until it reaches the ratedMaxSpeed.
            // If the vehicle is going slower, the pitch will go back to the minPitch value.
            audioSourceEngine.pitch = Mathf.Max(minPitch, rb.velocity.sqrMagnitude / ratedMaxSpeedSquared);
        }
        else
        {
            // Each source loses 0.5 volume per second, so the default engine volume of 0.3 is
            // silent after 0.6 s.
            if (audioSourceEngine.volume > 0)
                audioSourceEngine.volume -= 0.5f * Time.deltaTime;
            
            if (audioSourceDrift.volume > 0)
                audioSourceDrift.volume -= 0.5f * Time.deltaTime;
        
            if (audioSourceCrash.volume > 0)
                audioSourceCrash.volume -= 0.5f * Time.deltaTime;
        }

    }
    
    // When a collision with an obstacle occurs, a small or big crash sound is played
    // depending on the impact velocity.
    void OnCollisionEnter (Collision c)
    {
        // A mask of -1 has every bit set, so every layer counts as an obstacle.
        if(carController.obstaclesToAvoid == -1 || ((1 << c.gameObject.layer) & carController.obstaclesToAvoid) != 0)
        {
            // A hit while a crash sound is still playing is ignored, so crash sounds never overlap
            // or cut each other off.
            if(audioSourceCrash.isPlaying == false)
            {
                // The pitch changes even when the impact is below both thresholds and nothing
                // plays.
                audioSourceCrash.pitch = Random.Range(0.5f, 1.5f);

                if(c.relativeVelocity.magnitude > minVelToPlayBigHit)
                {
                    audioSourceCrash.clip = soundBigHit;
                    audioSourceCrash.Play();
                }
                else if(c.relativeVelocity.magnitude > minVelToPlaySmallHit)
                {
                    audioSourceCrash.clip = soundSmallHit;
                    audioSourceCrash.Play();
                }
            }
        }
	}

    public void PlayDriftSound(bool bPlay)
    {
        
        // Play restarts the clip from the beginning if it is already playing.
        if(bPlay)
        {
            audioSourceDrift.Play();
        }
        else
        {
            audioSourceDrift.Stop();
        }

    }
}
