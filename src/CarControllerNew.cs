using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CarControllerNew : MonoBehaviour {

	[Range(500, 10000)]
	[Header("Car mass and recoil")]
	public int carMass = 2000;				//This is the mass of the vehicle. All the other physics parameters depend on this

	[Tooltip("Defines how much EXTRA reaction force is applied to the car when it hits a zombie.")]
	[Range(0, 1)]
	public float hitImpactFactor = 1f;


	[Header("Engine and Steering Power")]
	//These MUST be tweaked for every vehicle
	public float forwardPower = 6500;		//The force with which the vehicle is pushed ahead when the gas pedal is pressed
	public float maxSpeed = 100;			//The maximum speed attainable (compared as a squared value for performance)
	public float groundDrag = 3;			//This is how much deceleration is applied to the car when it is on the ground (plus decelaration due to rolling resistance)
	public float rotatePower = 650;			//The torque with which the car is spun along its up axis when the steering wheel is turned 
	public float maxAngularVelocity = 100;	//The maximum rotation speed attainable (in degrees per second)
	public float groundAngularDrag = 4;		//This is how much angularDrag is there when the car is on the ground

	[Header("Wheels Steering and Spinning")]
	public bool hasWheels = true;
	public float wheelsDiameter = 0.7f;
	public Transform[] wheelsFront;			//Front wheels, steered and spun
	public Transform[] wheelsBack;			//Back wheels, only spun

	[Header("Ground Check and Stability")]
	public Transform[] wheelsGroundCheck;	//These are points where we send raycasts to check whether the car is on the ground
	public LayerMask groundLayerMask;		//This defines what is ground for the purpose of the above raycasts
	public float groundCheckDistance = 0.6f;//The distance of the raycast to check whether we are on the ground
	public Transform centerOfMassPos;		//This defines the position of the center of mass. The car becomes more stable when the center of mass is lowered.

	[Header("Drifting")]
	public GameObject wheelDriftEffectPrefab;	//Particle effect for drifting
	public Transform[] wheelDriftEffectPos;		//Positions where the drifting particle effect should be created

	[Header("Health Parameters")]
	public LayerMask obstaclesToAvoid;
	public GameObject sparksEffect;//Particle effect for collision sparks
	public float thresholdVelocity = 10;
	public float timeBetweenHits = 0.5f;

	private int timeSurvived = 0;

	private Rigidbody rb;
	private Transform tr;
	private ParticleSystem ps;
	private CarPedal carBtnButton;
	private CarSteering carBtnSteering;
	private CarSteering carSteering;
	private float gravity;
	private float dt;
	private float timeLastHit;
	private float timeSinceDeath = 0f;
	private bool isGrounded;

	private float wheelSteeringAngle;
	private float wheelSpinningAngle;
	private float spinningConstant;
	private Vector3 chassisOriginalPos;
	private Transform chassisTargetPos;

	private ParticleSystem[] wheelDriftEffect;

	[Header("Engine Sound Parameters")]
	public AudioClip soundEngine;
	public bool showSpeedInConsole = false;
	private AudioSource audioSourceEngine;
	[Range(0, 1)]
	public float engineSoundVolume = 0.2f;
	[Tooltip("The rated speed is the speed at which the pitch of the engine sound will be 1. This rated speed has to be set for each vehicle. It depends on the Mass and the Forward Power.")]
	[Range(0, 100)]
	public float ratedMaxSpeed = 35f;
	[Range(0, 2)]
	public float minEnginePitch = 0.8f;
	[Range(0, 2)]
	public float maxEnginePitch = 1.6f;
	private float ratedMaxSpeedSquared;
	private float maxAngularVelocityRad;
	private float maxSpeedSquared;

	[Header("Drifting Sound Parameters")]
	public AudioClip soundDrift;
	private AudioSource audioSourceDrift;
	[Range(0, 1)]
	public float driftSoundVolume = 0.1f;

	[Header("Light")]
	public GameObject spotLights;

	[Header("Chassis Movement")]
	public Transform chassis;
	[Range(0, 0.1f)]
	public float chassisVertcalMovement = 0.04f;
	[Range(0, 3)]
	public float chassisVibrationSpeed = 0.5f;

	[Header("Crash Sounds")]
	private AudioSource audioSourceCrash;
	public AudioClip soundSmallHit;
	public AudioClip soundBigHit;
	[Range(0, 40)]
	public float minVelToPlaySmallHit = 5f;
	[Range(0, 40)]
	public float minVelToPlayBigHit = 15f;

	[Header("Weapons")]
	public bool equipTurret = true;
    public TurretType turretType;
	[Range(0, 5)]
	public int turretUpgradeLevel = 0;
	public GameObject turretPrefab;
	public Transform turretPosition;

	private float dir;
	private float powerToApply;
	private float rotationDirection;
	private float rotationMultiplier = 1f;

	//Other
	private Vector3 constStabilityForceDown;
	private Vector3 constStabilityForceTorque;
	private Vector3 constNotGroundedDownwardForce;

	void Awake () {
		tr = transform;
		// Requires a main camera carrying CameraFollow when the car wakes.
		Camera.main.GetComponent<CameraFollow>().player = transform;

		//Get rigidbody reference
		rb = GetComponent<Rigidbody>();
		rb.useGravity = true;
		//Set drag values
		rb.drag = groundDrag;
		rb.angularDrag = groundAngularDrag;

		gravity = Physics.gravity.y;
		// Degrees of wheel spin per metre travelled, which is 360 over the circumference. With a
		// diameter of 0.7: 360 / 2.199 ≈ 163.7 degrees per metre.
		spinningConstant = 360f / (Mathf.PI * wheelsDiameter);

		//Initialize particle effects
		wheelDriftEffect = new ParticleSystem[wheelDriftEffectPos.Length];
		for(int i = 0; i < wheelDriftEffectPos.Length; i++) {
			GameObject driftEffectRef = Instantiate(wheelDriftEffectPrefab, wheelDriftEffectPos[i].position, wheelDriftEffectPos[i].rotation);
			driftEffectRef.transform.parent = wheelDriftEffectPos[i];
			wheelDriftEffect[i] = driftEffectRef.GetComponent<ParticleSystem>();
		}

		//Initialize sound
		audioSourceEngine = gameObject.AddComponent<AudioSource>();
		audioSourceEngine.clip = soundEngine;
		audioSourceEngine.volume = engineSoundVolume;
		audioSourceEngine.playOnAwake = false;
		audioSourceEngine.loop = true;
		audioSourceEngine.spatialBlend = 0f;	//make the sound 2D

		audioSourceDrift = gameObject.AddComponent<AudioSource>();
		audioSourceDrift.clip = soundDrift;
		audioSourceDrift.volume = driftSoundVolume;
		audioSourceDrift.playOnAwake = false;
		audioSourceDrift.loop = true;
		audioSourceDrift.spatialBlend = 0f;	//make the sound 2D

		audioSourceCrash = gameObject.AddComponent<AudioSource>();
		audioSourceCrash.volume = 0.5f;
		audioSourceCrash.playOnAwake = false;
		audioSourceCrash.loop = false;
		audioSourceCrash.spatialBlend = 0f;	//make the sound 2D
		audioSourceCrash.clip = soundSmallHit;

		// Unsubscribed in OnDestroy; the two must stay paired.
		AmbientController.ActionSetLights += SetLightStatus;

		//Set the physics parameters based on our currently active save file
		SetupVehicle();
	}

	void Start() {

		CalculateFixedUpdateConstants();
		timeSinceDeath = 0;
		rb.centerOfMass = centerOfMassPos.localPosition;
		audioSourceEngine.Play();
		// Squared once so speed checks can compare against sqrMagnitude without a square root.
		ratedMaxSpeedSquared = Mathf.Pow(ratedMaxSpeed, 2);
		maxSpeedSquared = Mathf.Pow(maxSpeed, 2);
		// Rigidbody.angularVelocity is in radians per second; 100 degrees per second is about
		// 1.745 rad/s.
		maxAngularVelocityRad = maxAngularVelocity * Mathf.PI / 180f;
		// Start runs after every Awake, so this applies the carMass that SetupVehicle computed.
		rb.mass = carMass;
	}

	/*This function calculates input variables and is called once per frame*/
	void Update() {
		dt = Time.deltaTime;

		//Sound related
		if (GameManager.Instance.isPlayerDead) {
			// After death the sounds hold for one second, then fade at 0.5 volume per second. The
			// default engine volume of 0.2 reaches zero in 0.4 s.
			timeSinceDeath += Time.deltaTime;

			if (timeSinceDeath >= 1f) {
				if (audioSourceEngine.volume > 0)
				{
					audioSourceEngine.volume -= 0.5f * Time.deltaTime;
				}
				if (audioSourceDrift.volume > 0) 
				{
					audioSourceDrift.volume -= 0.5f * Time.deltaTime;
				}
				if (audioSourceCrash.volume > 0) 
				{
					audioSourceCrash.volume -= 0.5f * Time.deltaTime;
				}
			}
		}

		//Load the buttons
		carBtnSteering = Controls.btnCarSteering;
		carBtnButton = Controls.btnCarPedal;

		//Ignore the controls once the player is dead
		if (GameManager.Instance.isPlayerDead) {
			// Overrides the inputs read just above, so a dead player's car only coasts.
			carBtnButton = CarPedal.None;
			carBtnSteering = CarSteering.None;
		}

		//Calculate the direction for the control steering multiplier
		dt = Time.deltaTime;
		rotationDirection = (int)carBtnSteering;
		rotationMultiplier = 1f;
		dir = Vector3.Dot(tr.forward, rb.velocity);
		// Forward speeds under 0.03 count as stopped, so dir is only -1, 0 or 1.
		dir = Mathf.Abs(dir) < 0.03f ? 0 : Mathf.Sign(dir);

		//Check to see if we are grounded
		isGrounded = IsGrounded();
		float sidewaysSlipVelocity;

		//If we are NOT on the ground, reset the physics parameters
		if (!isGrounded) {
			// In the air, input is discarded, drag is low and engine power drops to zero at once,
			// so the car keeps its momentum.
			carBtnSteering = CarSteering.None;
			carBtnButton = CarPedal.None;
			rb.drag = 0.1f;
			rb.angularDrag = 0.5f;
			powerToApply = 0;
			sidewaysSlipVelocity = 0;
		}
		//If we ARE grounded, calculate and apply the proper drag, force and angularVelocity
		else {
			/*In this section we apply power to the rigidbody based on the input given by the user. If the gas pedal or the reverse gear is pressed,
			 * we simply increase or decrease the power that is applied (the actual application of power happens in FixedUpdate).*/
		
			//Apply power to the rigidbody in the right direction (if we push the gas pedal or the reverse gear)
			if (carBtnButton == CarPedal.Gas || carBtnButton == CarPedal.Reverse) {
				//If we are pushing the gas pedal, power to apply raises to forward_power
				if (carBtnButton == CarPedal.Gas) {
					powerToApply = Mathf.Lerp (powerToApply, forwardPower, 3f * dt);
					// While the gas is held, power never drops below 3000. It jumps straight to
					// 3000 from zero or from a reverse value, then eases toward forwardPower.
					powerToApply = Mathf.Clamp (powerToApply, 3000, float.PositiveInfinity);
				} 
				//If we are pushing the reverse gear, power raises to half of forward_power
				else if (carBtnButton == CarPedal.Reverse) {
					powerToApply = Mathf.Lerp (powerToApply, -forwardPower * 0.5f, 1f * dt);
					// Reverse eases toward half of forwardPower and is always at least 1000 in
					// magnitude, e.g. -3250 for forwardPower 6500.
					powerToApply = Mathf.Clamp (powerToApply, float.NegativeInfinity, -1000);
				}

				//If we are not steering, add decelaration
				if (carBtnSteering == CarSteering.None) {
					rb.drag = Mathf.Lerp (rb.drag, groundDrag, 3f * dt);
					//Keep the rigidbody's drag at least at groundDrag in this case
					rb.drag = Mathf.Clamp (rb.drag, groundDrag, float.PositiveInfinity);
				} 
				//If steering, gradually raise the rigidbody drag
				else {
					// Steering with a pedal pressed raises drag toward groundDrag + 1 at 3 per
					// second. Coasting while steering targets groundDrag + 2.
					rb.drag = Mathf.MoveTowards (rb.drag, groundDrag + 1, 3f * dt);
					//Keep the rigidbody drag at least at groundDrag in this case
					rb.drag = Mathf.Clamp (rb.drag, groundDrag, float.PositiveInfinity);
				}

				//Reset the turn multiplier
				rotationMultiplier = 1;
			}
			//If the accelerator or the brake are NOT pressed
			//(because if the handbrake is pressed, we shouldn't reset the power)
			else if (carBtnButton == CarPedal.None) {
		
				//Reset the power to zero
				powerToApply = Mathf.MoveTowards (powerToApply, 0, 4000 * dt);

				//If we are not steering, bring the drag back to groundDrag
				if (carBtnSteering == CarSteering.None) {
					rb.drag = Mathf.Lerp (rb.drag, groundDrag, 3f * dt);
					//Keep the rigidbody drag at least at groundDrag in this case
					rb.drag = Mathf.Clamp (rb.drag, groundDrag, float.PositiveInfinity);
				} 
				//If steering, gradually raise the rigidbody drag
				else {
					rb.drag = Mathf.MoveTowards (rb.drag, groundDrag + 2, 3f * dt);
					//Keep the rigidbody drag at least at groundDrag in this case
					rb.drag = Mathf.Clamp (rb.drag, groundDrag, float.PositiveInfinity);
				}

				//Reset the turn multiplier
				rotationMultiplier = 1;
			}
			//If the handbrake is pressed, set the drag to groundDrag-1.5, reset power to zero, rotationMultiplier to 1.5
			else if (carBtnButton == CarPedal.HandBrake) {
				// The handbrake cuts power immediately and lowers drag by 1.5 (to 1.5 for the
				// default groundDrag of 3). It also allows 1.5 times the turn rate.
				powerToApply = 0;
				rb.drag = groundDrag - 1.5f;
				rotationMultiplier = 1.5f;
			}

			//If the handbrake is NOT pressed and we ARE moving backwards, we need to invert the steering control
			if (carBtnButton != CarPedal.HandBrake && dir == -1) {
				// When rolling backwards the steering sign flips, except with the handbrake held.
				rotationDirection = - (int)carBtnSteering;
			}

			//Limit the turn multiplier if the rigidbody is moving very slowly
			float vSqr = rb.velocity.sqrMagnitude;
			// Below 4 m/s (16 is 4 squared), turning scales with speed squared. At 2 m/s the
			// multiplier is 4/16 = 0.25, and at rest the car cannot turn.
			if (vSqr <= 16) {
				rotationMultiplier *= vSqr / 16f;
			}

			//Reset the angularDrag to its default value just in case we have made changes to it
			rb.angularDrag = groundAngularDrag;

			/*This is how we check whether we want to start showing the drift particle effect.
			 * We convert the velocity of the rigidbody from GLOBAL space to LOCAL space and then look at the "x" component.
			 * Sideways velocity is along the local_x (left or right). If we're moving forward while turning, the local_x velocity
			 * increases as we turn because we keep the momentum from before the turn is applied. This is the perfect way to know
			 * whether a car is drifting or not.*/
			//Start showing the dust (drifting) particle effect when the velocity along local_x becomes to large
			sidewaysSlipVelocity = Mathf.Abs(transform.InverseTransformDirection(rb.velocity).x);

			// Sideways slip above 8 m/s counts as a drift. A zero start lifetime hides the
			// particles without stopping the emitters.
			for (int i = 0; i < wheelDriftEffect.Length; i++)
			{
				if (sidewaysSlipVelocity < 8f)
				{
					wheelDriftEffect[i].startLifetime = 0f;
					audioSourceDrift.Stop();
				}
				//When the drifting emitter is emitting, start drift sound if it isn't playing
				else
				{
					wheelDriftEffect[i].startLifetime = 1f;

					if (!audioSourceDrift.isPlaying) {
						audioSourceDrift.Play ();
					}
				}
			}

			//Increase pitch of engine sound based on the current speed
			audioSourceEngine.pitch = Mathf.Lerp(minEnginePitch, maxEnginePitch, vSqr / ratedMaxSpeedSquared);
		}

		if (hasWheels) {
			/*In this section we rotate the front wheels based on the input given by the user
			 * and spin all wheels based on the current speed and direction of travel.*/
			//Rotate the steering wheels (not the wheel colliders) based on user input
			carSteering = carBtnSteering;

			//Target steering angle of the front wheels
			float wheelTargetTurnAngle = (int)carSteering * 45;

			//Interpolate to the target angle
			float t = 5 * dt;
			wheelSteeringAngle = Mathf.Lerp (wheelSteeringAngle, wheelTargetTurnAngle, t);

			//Spin the wheels based on the current speed
			wheelSpinningAngle += dir * spinningConstant * rb.velocity.magnitude * dt;
			//Wrap the angle around after a full turn
			if (wheelSpinningAngle > 360) {
				// -360 is the same orientation as 360, so the wheel shows no jump and the stored
				// angle stays bounded while driving forward.
				wheelSpinningAngle = -360;
			}

			//Set the wheels' local rotation angles
			Vector3 rotationFrontWheels = new Vector3 (wheelSpinningAngle, wheelSteeringAngle, 0);
			Vector3 rotationBackWheels = new Vector3 (wheelSpinningAngle, 0, 0);

			foreach (Transform t2 in wheelsFront) {
				t2.localEulerAngles = rotationFrontWheels;
			}
			foreach (Transform t2 in wheelsBack) {
				t2.localEulerAngles = rotationBackWheels;
			}
		}
	}
	void CalculateFixedUpdateConstants() {
		// gravity is negative, so these vectors point down. They are per-second rates that
		// FixedUpdate multiplies by dt.
		constStabilityForceDown = Vector3.up * gravity * 500;
		constStabilityForceTorque = Vector3.right * 700;
		constNotGroundedDownwardForce = Vector3.up * gravity * 80f;
	}


	/*This function handles the physics calculations of the car and is called every 0.02 seconds*/
	void FixedUpdate () {

		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
		dt = Time.deltaTime;


		if (isGrounded) {
			//Apply power only if we are not going too fast (avoid sqrt -> use sqrmagnitude to limit speed)
			if(rb.velocity.sqrMagnitude < maxSpeedSquared) {
				// VelocityChange ignores rb.mass, so each step adds powerToApply × dt to the speed
				// whatever carMass is.
				rb.AddForce(tr.forward * powerToApply * dt, ForceMode.VelocityChange);
			}

			//Rotate only if we are not going too fast (we could not use maxAngularVelocity to limit it because we need
			//to turn left when we reverse and turn right when we move forward)
			//OR
			//If we are going very slow, we start drifting so we need to turn if we want to
			if (carBtnButton == CarPedal.HandBrake || rb.angularVelocity.magnitude < maxAngularVelocityRad) {
				rb.AddTorque(rotationDirection * rotationMultiplier * tr.up * rotatePower * dt, ForceMode.VelocityChange);
			}

			//Add force in the downward direction
			rb.AddForce (constStabilityForceDown * dt, ForceMode.VelocityChange);

			// Torque about the local x axis, signed by travel direction and absent when dir is 0.
			rb.AddRelativeTorque (dir * constStabilityForceTorque * dt, ForceMode.VelocityChange);
		}
		else {
			//Add extra gravity when the car is in the air
			rb.AddForce(constNotGroundedDownwardForce * dt, ForceMode.VelocityChange);
		}
	}


	/*This function checks if the car is on the ground or not*/
	bool IsGrounded () {
		// One ray hit on any check point counts as grounded. With no check points the car is never
		// grounded.
		for (int i = 0; i < wheelsGroundCheck.Length; i++) {
			if (Physics.Raycast (wheelsGroundCheck [i].position, -wheelsGroundCheck [i].up, groundCheckDistance, groundLayerMask)) {
				return true;
			}
		}
		return false;
	}



	/// <summary>
	/// Only hits on layers in obstaclesToAvoid count; a mask of -1 (Everything) accepts every
	/// layer.
	/// </summary>
	void OnCollisionEnter(Collision c) {

		//Check whether we hit an obstacle
		if(obstaclesToAvoid == -1 || ((1 << c.gameObject.layer) & obstaclesToAvoid) != 0) 
        {
            // Hits within timeBetweenHits of the last accepted hit are dropped entirely, sparks
            // and sound included. Only accepted hits restart the window.
            if (Time.time < timeLastHit + timeBetweenHits) {
                return;
            }
            timeLastHit = Time.time;

            //Calculate the collision force magnitude
            float collisionForce = c.relativeVelocity.magnitude;

            //Generate sparks at the point of collision
            if (collisionForce > 5f) {
                // collisionForce is the relative speed, not a force. Sparks need more than 5 and
                // use the first contact point.
                Instantiate(sparksEffect, c.contacts[0].point, Quaternion.LookRotation(c.contacts[0].normal));
            }

            //Don't play crash sound if a crash sound is already playing!
            if (!audioSourceCrash.isPlaying) 
            {
                // Random pitch between 0.5 and 1.5 varies repeated hits.
                audioSourceCrash.pitch = Random.Range(0.5f, 1.5f);

                // Big hits are tested first. At or below minVelToPlaySmallHit nothing plays.
                if (collisionForce > minVelToPlayBigHit) 
                {
                    audioSourceCrash.volume = 0.2f;
                    audioSourceCrash.clip = soundBigHit;
                    audioSourceCrash.Play();
                }
                else if (collisionForce > minVelToPlaySmallHit) 
                {
                    audioSourceCrash.volume = 0.1f;
                    audioSourceCrash.clip = soundSmallHit;
                    audioSourceCrash.Play();
                }
            }
        }
	}


	/*This function is called by a zombie script after it collides with the car*/
	public void ApplyForceToCarAtPoint(Vector3 forceVector, Vector3 collisionContactPoint) {
		// Scaled by hitImpactFactor in 0..1. Unlike the driving forces, ForceMode.Force is divided
		// by mass.
		rb.AddForceAtPosition (hitImpactFactor * forceVector, collisionContactPoint, ForceMode.Force);
	}
		

	/*Switches the spotlights on or off*/
	void SetLightStatus(bool isSwitchedOn) {
		spotLights.SetActive(isSwitchedOn);
	}

	/*This function sets the parameters that this car controller script uses based on our currently equipped "Vehicle", which contains the stats for the current cars*/
	void SetupVehicle() {
		Vehicle currentVehicle = ProgressData.data.GetSelectedVehicle();

		// Stats map linearly: power 5 gives 4500 + 2000 = 6500, and handling 6 gives 420 + 222 =
		// 642.
		forwardPower = 4500 + 400 * currentVehicle.power;
		rotatePower = 420 + 37 * currentVehicle.handling;

		// Weight 6 gives 2000. Weight 3 or less would give 500 or below and is held at 500, the
		// inspector minimum.
		int carMassTemp = -1000 + 500 * currentVehicle.weight;
		carMass = (int)Mathf.Clamp(carMassTemp, 500, float.MaxValue);

		// The weapon stat is both the on/off switch and the turret upgrade level.
		equipTurret = 0 < currentVehicle.weapon;
		turretType = currentVehicle.turretType;
		turretUpgradeLevel = currentVehicle.weapon;

		if (equipTurret) {
			EquipTurret(turretType, turretUpgradeLevel);
		}
	}

	void EquipTurret(TurretType t, int upgradeLevel) {
		// Nothing is spawned for TurretType.None or level 0.
		if (t == TurretType.None || upgradeLevel == 0) {
			return;
		}

		//Create the turret object and align it with the car
		GameObject turretObject = Instantiate(turretPrefab, turretPosition.position, turretPosition.rotation);
		turretObject.transform.parent = turretPosition;

		//Set up turret's parameters
		TurretScriptAutoAim turretScript = turretObject.GetComponent<TurretScriptAutoAim>();
		if (t == TurretType.BulletTurret) {
			// Levels below 1 get level-1 values, and levels above 5 get level-5 values.
			if (upgradeLevel <= 1) {
				turretScript.SetTurretParametersAndStart(t, 270, 5f, 10, 2);
			}
			else if (upgradeLevel == 2) {
				turretScript.SetTurretParametersAndStart(t, 360, 5f, 10, 2);
			}
			else if (upgradeLevel == 3) {
				turretScript.SetTurretParametersAndStart(t, 360, 8f, 10, 2);
			}
			else if (upgradeLevel == 4) {
				turretScript.SetTurretParametersAndStart(t, 360, 8f, 12, 2);
			}
			else if (upgradeLevel >= 5) {
				turretScript.SetTurretParametersAndStart(t, 360, 8f, 12, 3);
			}
		}
		else if (t == TurretType.LaserTurret) {
			if (upgradeLevel <= 1) {
				turretScript.SetTurretParametersAndStart(t, 270, 0.5f, 10, 9);
			}
			else if (upgradeLevel == 2) {
				turretScript.SetTurretParametersAndStart(t, 360, 0.5f, 10, 9);
			}
			else if (upgradeLevel == 3) {
				turretScript.SetTurretParametersAndStart(t, 360, 1f, 10, 9);
			}
			else if (upgradeLevel == 4) {
				turretScript.SetTurretParametersAndStart(t, 360, 1f, 12, 9);
			}
			else if (upgradeLevel >= 5) {
				turretScript.SetTurretParametersAndStart(t, 360, 1.5f, 12, 9);
			}
		}
	}

	void OnDestroy()
	{
		// The event is static and outlives the level, so the handler leaves with this object.
		AmbientController.ActionSetLights -= SetLightStatus;
	}
}
