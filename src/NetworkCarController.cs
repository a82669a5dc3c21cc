/*
 * Drives a networked car from mouse or touch input. Update turns input and ground contact into a
 * rotation value and an acceleration value, and FixedUpdate applies them to the Rigidbody as yaw,
 * forward force and torque. Only the local player writes input, and only the copy with authority
 * applies physics. Init builds a score label for this player under the manager's score zone. Drift
 * particles run while the car slides sideways fast enough.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[RequireComponent(typeof(NetworkTransform))]
public class NetworkCarController : NetworkBehaviour
{
    public Transform m_trCenterOfMassPos;
    /// <summary>
    /// A ray is cast downward from each of these to check whether the car touches the ground.
    /// </summary>
    public Transform[] m_trWheelsGroundCheck;
    public LayerMask m_lmGround;

    [Header("Speed")]
    public float m_fRotationSpeed = 45f;
    public float m_fSpeed = 2f;

    [Header("Ground")]
    public float m_fGroundCheckDistance = 0.6f;
    public float m_fGroundDrag = 2f;
    public float m_fGroundAngularDrag = 4f;

    [Header("Drifting")]
    public ParticleSystem[] m_psWheelDriftEffect;

    protected Rigidbody m_rigidbody;
    protected Collider m_collider;
    
    /// <summary>
    /// Written by Update each frame and read by FixedUpdate, with values -1, 0 or 1.
    /// </summary>
    protected float m_fRotation;
    protected float m_fAcceleration;
    /// <summary>
    /// Computed once in Start and used to split steering between the left and right halves of the
    /// screen.
    /// </summary>
    protected int m_nScreenCenterX;

    /// <summary>
    /// Synced from the server. Init uses it for the label's object name and text.
    /// </summary>
    [SyncVar]
    [HideInInspector]
    public string m_rPlayerName = string.Empty;
    [HideInInspector]
    public Text m_txtScoreZone = null;
    [HideInInspector]
    public bool m_bWasInit = false;

    #region Initialisation
    // Use this for initialization
    void Start ()
    {
        this.m_nScreenCenterX = Screen.width / 2;

        this.m_rigidbody = GetComponent<Rigidbody>();
        this.m_collider = GetComponent<Collider>();

        // Grounded drag is the starting value. Update switches to lower drag while the car is
        // airborne.
        this.m_rigidbody.drag = this.m_fGroundDrag;
        this.m_rigidbody.angularDrag = this.m_fGroundAngularDrag;
        this.m_rigidbody.centerOfMass = this.m_trCenterOfMassPos.localPosition;

        // Only the local player's car is followed by the main camera.
        if (this.isLocalPlayer)
        {
            Camera.main.GetComponent<CameraFollow>().player = this.transform;
        }
    }

    public void Init()
    {
        // Already initialised, nothing to do
        if (this.m_bWasInit)
        {
            return;
        }

        //init the score zone version
        GameObject goZone = new GameObject(this.m_rPlayerName + "score");
        // Passing false makes the label take UI-local placement instead of keeping its world
        // position.
        goZone.transform.SetParent(NetZombieSmashManager.s_Instance.m_uiScoreZone.transform, false);

        this.m_txtScoreZone = goZone.AddComponent<Text>();
        m_txtScoreZone.alignment = TextAnchor.MiddleCenter;
        m_txtScoreZone.font = NetZombieSmashManager.s_Instance.m_uiScoreFont;
        m_txtScoreZone.resizeTextForBestFit = true;
        m_txtScoreZone.text = this.m_rPlayerName + ": 0";

        this.m_bWasInit = true;
    }
    #endregion

    [ClientCallback]
    private void Update()
    {
        if (!NetworkClient.active)
        {
            return;
        }

        // Resetting first gives zero input to FixedUpdate whenever a return below is taken.
        this.m_fRotation = 0f;
        this.m_fAcceleration = 0f;

        // This is to make sure the player's controls are only working when the game is active
        if (!NetZombieSmashManager.s_Instance.m_bGameActive)
        {
            return;
        }

        // Then player can only controls themselves
        // Stop other player from controlling it if they cross into your vehicle
        if (!this.isLocalPlayer)
        {
            return;
        }

        // At most one touch detected
        if (Input.touches.Length <= 1)
        {
            this.m_fAcceleration = 1f;
            this.m_fRotation = 0f;
            if (Input.GetMouseButton(0))
            {
                this.m_fRotation = 1f;
                if (Input.mousePosition.x < this.m_nScreenCenterX)
                {
                    this.m_fRotation = -1f;
                }
            }
        }
        else // Several touches detected
        {
            this.m_fAcceleration = -1f;
            this.m_fRotation = 0f;
        }

        float localVelX = 0f;
        // In the air, input is dropped and drag is lowered. On the ground, normal drag is restored
        // and sideways speed is measured.
        if (!this.IsGrounded())
        {
            this.m_fRotation = 0f;
            this.m_fAcceleration = 0f;
            this.m_rigidbody.drag = 0.2f;
            this.m_rigidbody.angularDrag = 0.5f;
        }
        else
        {
            this.m_rigidbody.drag = this.m_fGroundDrag;
            this.m_rigidbody.angularDrag = this.m_fGroundAngularDrag;
            // The x component of local-space velocity is the sideways slide.
            localVelX = Mathf.Abs(this.transform.InverseTransformDirection(this.m_rigidbody.velocity).x);
        }

        for (int i = 0; i < this.m_psWheelDriftEffect.Length; i++)
        {
            // Airborne cars measure 0, so their particles always stop.
            if (localVelX < 5f)
            {
                this.m_psWheelDriftEffect[i].Stop();
            }
            else
            {
                this.m_psWheelDriftEffect[i].Play();
            }
        }
    }

    [ClientCallback]
    private void FixedUpdate()
    {
        if (!NetworkClient.active)
        {
            return;
        }

        // Authentication
        if (!this.hasAuthority)
        {
            return;
        }

        // Rotations
        Quaternion quaternion = this.m_rigidbody.rotation * Quaternion.Euler(0f, this.m_fRotation * this.m_fRotationSpeed * Time.fixedDeltaTime, 0f);
        this.m_rigidbody.MoveRotation(quaternion);

        // Accelerate the vehicle
        this.m_rigidbody.AddForce(this.m_fAcceleration * this.transform.forward * this.m_fSpeed * Time.deltaTime, ForceMode.VelocityChange);

        // Support drift
        this.m_rigidbody.AddTorque(this.m_fRotation * this.transform.up * this.m_fRotationSpeed * Time.deltaTime, ForceMode.VelocityChange);
    }

    private bool IsGrounded()
    {
        foreach (Transform tr in m_trWheelsGroundCheck)
        {
            Debug.DrawRay(tr.position, -tr.up * this.m_fGroundCheckDistance, Color.yellow);
            if (Physics.Raycast(tr.position, -tr.up, this.m_fGroundCheckDistance, this.m_lmGround))
            {
                return true;
            }
        }

        return false;
    }


    #region Server Behaviours
    [Server]
    public void ZombieHit()
    {
        if (!NetworkServer.active)
        {
            Debug.LogWarning("[Server] function 'System.Void NetworkCarController::ZombieHit()' called on client");
            return;
        }
    }
    #endregion

    #region client side value updating functions
    [ClientRpc]
    void RpcDestroyed()
    {
    }
    #endregion
}
