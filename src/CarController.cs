/*
 * Drives a wheeled vehicle from touch input. Update turns screen-edge touches into steer and
 * throttle values, swaps drag and handling while braking, and toggles drift particles and sound;
 * FixedUpdate then hands those values to Move. Move steers the front colliders, adds yaw torque
 * near the ground, then realigns velocity, applies motor and brake torque, caps speed, adds
 * downforce and runs traction control in that order. m_CurrentTorque is shared state that
 * ApplyDrive reads and AdjustTorque lowers or raises. A garage event clears the garage flags after
 * a delay.
 */
using System;
using UnityEngine;


public class CarController : MonoBehaviour
{
    [Header("References")]
    public CarDriveType m_CarDriveType = CarDriveType.FourWheelDrive;
    /// <summary>
    /// Indices 0 and 1 are the steered front wheels and 2 and 3 the rear; ApplyDrive and
    /// TractionControl rely on this order and on at least four entries.
    /// </summary>
    public WheelCollider[] m_WheelColliders = new WheelCollider[4];
    /// <summary>
    /// Matched by index with m_WheelColliders in UpdateWheels.
    /// </summary>
    public GameObject[] m_WheelMeshes = new GameObject[4];
    public Transform m_CentreOfMass;

	/// <summary>
	/// Measured in whatever unit m_SpeedType selects.
	/// </summary>
	public float m_Topspeed = 200;
    public float m_Downforce = 100f;	
	public float m_DownforceAir = 1500;

    [Header("Steer Helpers")]
    [Space(10)]
    [Range(0f, 1f)]
    public float m_SteerHelper = 0;
    [Range(0f, 1f)]
    public float m_TractionControl = 0;

    [Header("Max Speed")]
    [Space(10)]
    public SpeedType m_SpeedType;

    [Header("Torque")]
    [Space(10)]
    public float m_RotatePowerNormal;
    public float m_RotatePowerBrake;
    public float m_ReverseTorque;
    public float m_MaximumSteerAngle;
    public float m_FullTorqueOverAllWheels;

    [Header("Misc")]
    [Space(10)]
    public float m_SlipLimit;
    public GameObject spotLights;
    public LayerMask groundLayerMask;
    
    [Header("Drifting")]
    public GameObject wheelDriftEffectPrefab;
    public Transform[] wheelDriftEffectPos;
    /// <summary>
    /// CarAudio also reads this mask to decide which collisions play crash sounds.
    /// </summary>
    public LayerMask obstaclesToAvoid;

    [Header("Colliders")]
    public BoxCollider boxFront;
    public BoxCollider boxBack;
    public BoxCollider boxSide;

    // Hide in inspector
    [HideInInspector]
    public bool insideGarage;

    [HideInInspector]
    public bool enteringGarage;

    [Header("Weapons")]
    public bool equipTurret = true;
    public GameObject turretPrefab;
    public Transform turretPosition;

    public enum CarDriveType
    {
        FrontWheelDrive,
        RearWheelDrive,
        FourWheelDrive
    }

    public enum SpeedType
    {
        MPH,
        KPH
    }

    public float BrakeInput { get; private set; }
    public float AccelInput { get; private set; }

    public float MaxSpeed { get { return m_Topspeed; } }
    /// <summary>
    /// Converts m/s to miles per hour whatever m_SpeedType says; ApplyDrive compares it with 5.
    /// </summary>
    public float CurrentSpeed { get { return m_Rigidbody.velocity.magnitude * 2.2369363f; } }

    private Quaternion[] m_WheelMeshLocalRotations;

    private CarAudio m_carAudio;
    private ParticleSystem[] wheelDriftEffect;

    private int m_GearNum;
    private float m_GearFactor;
    /// <summary>
    /// Yaw from the last SteerHelper call that had all wheels on the ground.
    /// </summary>
    private float m_OldRotation;
    private float timeSinceDeath;
    private float m_CurrentTorque;
    private float m_CurrentTurnSpeed;
    /// <summary>
    /// Steer helper value from the Inspector, restored whenever the car is not braking.
    /// </summary>
    private float m_OriginalHandling;
    private float m_TurnHandling;
    /// <summary>
    /// Steering and throttle from touch, each -1, 0 or 1, cleared at the start of every Update.
    /// </summary>
    private float h;
    private float v;
    private int screenCenterX;
    private bool underWater;
    private Rigidbody m_Rigidbody;

    // Functions
    private void Awake()
    {
        m_TurnHandling = 0.2f;
        m_CurrentTurnSpeed = m_RotatePowerNormal;
        m_OriginalHandling = m_SteerHelper;
        
        // Initialize audio
        m_carAudio = GetComponent<CarAudio>();

        // Initialize Wheels Drifting Particles
        wheelDriftEffect = new ParticleSystem[wheelDriftEffectPos.Length];
        // One effect per position, parented so it follows its wheel.
        for(int i = 0; i < wheelDriftEffectPos.Length; i++)
        {
            GameObject effectInstance = Instantiate(wheelDriftEffectPrefab, wheelDriftEffectPos[i].position, wheelDriftEffectPos[i].rotation);
            effectInstance.transform.parent = wheelDriftEffectPos[i];
            wheelDriftEffect[i] = effectInstance.GetComponent<ParticleSystem>();
        }

        // Removed again in OnDestroy.
        GarageManager.OnInsideGarage += OnInsideGarage;
    }

    private void Start()
    {
        m_WheelMeshLocalRotations = new Quaternion[4];
        screenCenterX = Screen.width / 2;
        
        // Loop through each wheel mesh
        for (int i = 0; i < 4; i++)
        {
            m_WheelMeshLocalRotations[i] = m_WheelMeshes[i].transform.localRotation;
        }
        
        // Initialize the rigidbody
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.centerOfMass = m_CentreOfMass.localPosition;

        // Example: full torque 1000 with traction control 0.2 starts at 800.
        m_CurrentTorque = m_FullTorqueOverAllWheels - (m_TractionControl * m_FullTorqueOverAllWheels);

        // Initialize turret
        if(equipTurret)
        {
            GameObject Turret = Instantiate(turretPrefab, turretPosition.position, turretPosition.rotation);
            Turret.transform.parent = turretPosition;
        }        
    }



    private void Update()
    {
        // Cleared each frame so lifting a finger stops the input.
        v = 0;
        h = 0;

        // Touch Controls
        foreach (Touch touch in Input.touches)
        {
            // Screen zones by x: left 10% steers left, 10-20% steers right, 80-90% brakes or
            // reverses, last 10% accelerates; the middle does nothing. Later touches overwrite
            // earlier ones, e.g. on a 1000 px screen a touch at 150 sets h to 1.
            if (touch.position.x > 0 && touch.position.x <= Screen.width * 0.1f)
            {
                h = -1f;
            }
            
            else if (touch.position.x > Screen.width * 0.1f && touch.position.x < Screen.width * 0.2f)
            {
                h = 1f;
            }

            else if (touch.position.x > Screen.width * 0.8f && touch.position.x < Screen.width * 0.9f)
            {
                v = -1f;
            }

            else if (touch.position.x > Screen.width * 0.9f && touch.position.x < Screen.width)
            {
                v = 1f;
            }
        }
        
        // Steering only counts while a throttle or brake zone is held.
        if (v == 0f)
        {
            h = 0f; // To stop steering while immobile
        }

        // Braking swaps in lower linear and angular drag, the fixed 0.2 steer helper and the brake
        // turn power.
        if(v == -1)
        {
            m_Rigidbody.drag = 0.5f;
            m_Rigidbody.angularDrag = 4f;
            m_SteerHelper = m_TurnHandling;
            m_CurrentTurnSpeed = m_RotatePowerBrake;
        }
        else
        {
            m_Rigidbody.drag = 0.1f;
            m_Rigidbody.angularDrag = 6f;
            m_SteerHelper = m_OriginalHandling;
            m_CurrentTurnSpeed = m_RotatePowerNormal;
        }

        // Play drift effects
        if (!CheckIfGrounded())
            return;

        // While airborne the method has already returned, so particles keep whatever state they
        // had.
        bool isBraking = v == -1;

        for (int i = 0; i < wheelDriftEffect.Length; i++)
        {
            if (isBraking)
            {
                if (!wheelDriftEffect[i].isPlaying)
                {
                    // Started only for wheels not yet playing; the else branch below stops the
                    // effects and sound on every non-braking grounded frame.
                    m_carAudio.PlayDriftSound(true);
                    wheelDriftEffect[i].Play();
                }
            }
            else
            {
                wheelDriftEffect[i].Stop();
                m_carAudio.PlayDriftSound(false);
            }
        }
    }


    private void FixedUpdate()
    {
        // v goes in as both throttle and footbrake; Move clamps one to 0..1 and the other to
        // -1..0, so v = 1 only accelerates and v = -1 only brakes.
        Move(h, v, v);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("GroundLake"))
        {
            if (!underWater)
            {
                underWater = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("GroundLake"))
        {
            underWater = false;
        }
    }

    public void OnInsideGarage(bool bInsideGarage)
    {
        if (bInsideGarage == true)
            return;

        // Invoke calls by name, so StartCar must keep that name; leaving the garage clears the
        // flags 0.5 s later.
        Invoke("StartCar", 0.5f);
    }

    public void Move(float steering, float accel, float footbrake)
    {
        // Wheel meshes are only synced above 4 m/s.
        if (m_Rigidbody.velocity.magnitude > 4)
        {
            UpdateWheels();
        }

        steering = Mathf.Clamp(steering, -1, 1);
        AccelInput = accel = Mathf.Clamp(accel, 0, 1);
        // Negating makes a v of -1 into a brake of 1.
        BrakeInput = footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
        // Example: steering 0.5 with a 30 degree maximum turns wheels 0 and 1 by 15 degrees.
        float steerAngle = steering * m_MaximumSteerAngle;

        m_WheelColliders[0].steerAngle = steerAngle;
        m_WheelColliders[1].steerAngle = steerAngle;

        // Yaw torque uses Acceleration mode, so mass does not matter, and is skipped when no wheel
        // is within 1 unit of ground.
        if (IsGroundedFar())
        {
            m_Rigidbody.AddTorque(steering * transform.up * m_CurrentTurnSpeed * Time.deltaTime, ForceMode.Acceleration);
        }


        SteerHelper();
        ApplyDrive(AccelInput, BrakeInput);
        CapSpeed();
        AddDownForce();
        TractionControl();
    }

    private void SteerHelper()
    {
        // A wheel without contact ends the method early, before m_OldRotation is updated.
        for (int i = 0; i < m_WheelColliders.Length; ++i)
        {
            WheelHit wheelhit;
            m_WheelColliders[i].GetGroundHit(out wheelhit);
            if (wheelhit.normal == Vector3.zero)
                return; // wheels arent on the ground so dont realign the rigidbody velocity
        }

        // this is needed to avoid gimbal lock problems that will make the car suddenly shift direction
        if (Mathf.Abs(m_OldRotation - transform.eulerAngles.y) < 10f)
        {
            // Example: yaw changed 4 degrees since last step and steer helper 0.5, so velocity is
            // turned 2 degrees toward the new heading. A jump across 0/360 fails the check above
            // and is skipped.
            var turnadjust = (transform.eulerAngles.y - m_OldRotation) * m_SteerHelper;
            Quaternion velRotation = Quaternion.AngleAxis(turnadjust, Vector3.up);
            m_Rigidbody.velocity = velRotation * m_Rigidbody.velocity;
        }
        m_OldRotation = transform.eulerAngles.y;
    }

    // ApplyDrive Brake and Acceleration
    private void ApplyDrive(float accel, float footbrake)
    {
        if (accel == 0 && footbrake == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                m_WheelColliders[i].motorTorque = 0f;
                // With no input, motor torque is removed and a huge brake torque holds the car
                // still.
                m_WheelColliders[i].brakeTorque = float.MaxValue / 2f;
                
            }
        }
        else
        {
            for (int w = 0; w < 4; w++)
            {
                m_WheelColliders[w].brakeTorque = 0;
            }

            float thrustTorque = 0;

            int i = 0;

            switch (m_CarDriveType)
            {
                case CarDriveType.FourWheelDrive:
                    

                    // Four-wheel drive gives each wheel a quarter of m_CurrentTorque. The two-wheel
                    // modes give each driven wheel half.
                    thrustTorque = accel * (m_CurrentTorque / 4f);
                    
                    for (i = 0; i < 4; i++)
                    {
                        m_WheelColliders[i].motorTorque = thrustTorque;
                    }

                    break;

                case CarDriveType.FrontWheelDrive:
                    thrustTorque = accel * (m_CurrentTorque / 2f);
                    m_WheelColliders[0].motorTorque = m_WheelColliders[1].motorTorque = thrustTorque;

                    break;

                case CarDriveType.RearWheelDrive:   
                    thrustTorque = accel * (m_CurrentTorque / 2f);
                    m_WheelColliders[2].motorTorque = m_WheelColliders[3].motorTorque = thrustTorque;
                    break;
            }

            for(i = 0; i < 4; i++)
            {
                // Moving forward faster than 5 mph, footbrake becomes brake torque, which is zero
                // while only accelerating. Otherwise a held brake drives the wheels backward, so
                // holding brake first stops the car, then reverses it.
                if (CurrentSpeed > 5 && Vector3.Angle(transform.forward, m_Rigidbody.velocity) < 50f)
                {
                    m_WheelColliders[i].brakeTorque = float.MaxValue * footbrake * 0.3f;
                }
                else if (footbrake > 0)
                {
                    m_WheelColliders[i].brakeTorque = 0f;
                    m_WheelColliders[i].motorTorque = -m_ReverseTorque * footbrake;
                }
            }

        }
        
    }

    // Max Speed Limit
    private void CapSpeed()
    {
        // Velocity is in m/s; it is converted to the chosen unit for the check, and the excess
        // removed by rescaling the velocity without changing its direction.
        float speed = m_Rigidbody.velocity.magnitude;
        switch (m_SpeedType)
        {
            case SpeedType.MPH:
            
			speed *= 2.2369363f;
			if (speed > m_Topspeed)
            {
                m_Rigidbody.velocity = (m_Topspeed / 2.2369363f) * m_Rigidbody.velocity.normalized;
            }
			break;

            case SpeedType.KPH:
			speed *= 3.6f;
			if (speed > m_Topspeed)
            {
                // Example: top speed 200 KPH and 60 m/s (216 KPH) sets speed to about 55.6 m/s.
                m_Rigidbody.velocity = (m_Topspeed / 3.6f) * m_Rigidbody.velocity.normalized;
            }
			break;
        }
    }

    
    /// <summary>
    /// Only the driven wheels are checked for slip.
    /// </summary>
    private void TractionControl()
    {
        switch (m_CarDriveType)
        {
            case CarDriveType.FourWheelDrive:
                WheelHit wheelHit;
                // loop through all wheels
                for (int i = 0; i < 4; i++)
                {
                    m_WheelColliders[i].GetGroundHit(out wheelHit);

                    AdjustTorque(wheelHit.forwardSlip);
                }
                break;
            
            case CarDriveType.RearWheelDrive:
                m_WheelColliders[2].GetGroundHit(out wheelHit);
                AdjustTorque(wheelHit.forwardSlip);

                m_WheelColliders[3].GetGroundHit(out wheelHit);
                AdjustTorque(wheelHit.forwardSlip);
                break;

            case CarDriveType.FrontWheelDrive:
                m_WheelColliders[0].GetGroundHit(out wheelHit);
                AdjustTorque(wheelHit.forwardSlip);

                m_WheelColliders[1].GetGroundHit(out wheelHit);
                AdjustTorque(wheelHit.forwardSlip);
                break;
        }
    }


    private void AdjustTorque(float forwardSlip)
    {
        // Example: traction control 0.5 changes torque by 5 per wheel check. A lowering step can
        // take torque slightly below zero; after that it can only rise, and rises stop at full
        // torque.
        if (forwardSlip >= m_SlipLimit && m_CurrentTorque >= 0)
        {
            m_CurrentTorque -= 10 * m_TractionControl;
        }
        else
        {
            m_CurrentTorque += 10 * m_TractionControl;
            if (m_CurrentTorque > m_FullTorqueOverAllWheels)
            {
                m_CurrentTorque = m_FullTorqueOverAllWheels;
            }
        }
    }


    public bool CheckIfGrounded()
    {
        // If any wheel is grounded, return true
        for(int i = 0; i < m_WheelColliders.Length; i++)
        {
            WheelHit wheelhit;
            m_WheelColliders[i].GetGroundHit(out wheelhit);
            
            // A zero normal means the collider has no contact this step.
            if (wheelhit.normal != Vector3.zero)
                return true;
        }

        return false;
    }

    private bool IsGroundedFar()
    {
        foreach(WheelCollider wheel in m_WheelColliders)
        {
            // Reaches 1 unit below each wheel on groundLayerMask, so it counts ground slightly
            // beyond actual contact.
            if (Physics.Raycast(wheel.transform.position, -wheel.transform.up, 1f, groundLayerMask))
                return true;
        }

        return false;
    }


    public void StartCar()
    {
        insideGarage = false;
        enteringGarage = false;
    }

    public void TurnOnHeadLamps(bool bOn)
    {
        spotLights.SetActive(bOn);
    }


    private void AddDownForce()
    {
        // On the ground, downforce grows with speed, e.g. 100 at 20 m/s pushes 2000 along the
        // car's down axis. In the air, gravity scaled by m_DownforceAir is added as a force.
        if(CheckIfGrounded())
            m_WheelColliders[0].attachedRigidbody.AddForce(-transform.up * m_Downforce * 
                m_WheelColliders[0].attachedRigidbody.velocity.magnitude);
		else
            m_Rigidbody.AddForce(m_DownforceAir * Physics.gravity);
    }


    private void UpdateWheels()
    {
        // Loops over the mesh count, so m_WheelColliders needs at least as many entries.
        for(int i = 0; i < m_WheelMeshes.Length; i++)
        {
            Quaternion rot;
            Vector3 pos;
            m_WheelColliders[i].GetWorldPose(out pos, out rot);
            m_WheelMeshes[i].transform.position = pos;
            m_WheelMeshes[i].transform.rotation = rot;
        }

    }

    void OnDestroy()
    {
        // The event is static and outlives the level, so the handler leaves with this object.
        GarageManager.OnInsideGarage -= OnInsideGarage;
    }
}
