/*
 * Moves one or more garage door parts between their closed and open anchor transforms and detects
 * when a car has fully driven in. Start builds forward and reverse start/end tables from those
 * anchors. OpenDoor and CloseDoor start a coroutine that lerps every part through one of the
 * tables while the door sound plays forward or backward, timed to the transition. Trigger
 * callbacks track the car's Front and Back colliders; once both are inside, the car is flagged,
 * GarageManager is notified and the door closes. The shared doorStatus keeps overlapping requests
 * from moving the doors at the same time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GarageController : MonoBehaviour
{
    /// <summary>
    /// Transition marks a running door coroutine; other requests wait until it becomes Open or
    /// Closed.
    /// </summary>
    private enum DoorStatus
    {
        Transition,
        Open,
        Closed
    }

    [Header("Player position.")]
    public Transform playerStartPos = null;
    public Transform playerEndPos = null;

    [Header("Opening/Closing sound.")]
    public AudioClip garageDoorSound = null;
    
    [Header("Doors information to open or close.")]
    public DoorInfo[] doorInfo = default;

    [Header("Beacon")]
    public GameObject prefabBeacon = null;
    public Transform posBeacon;

    private float[] moveSpeed = null;
    private float[] rotationSpeed = null;

    [Range(0.1f, 5f)]
    public float transitionTime = 1.0f;
    private AudioSource audioSourceGarageDoor = null;
    private float garageDoorPitch;

    private DoorRuntimeInfo[] doorInfoClosing = null;
    private DoorRuntimeInfo[] doorInfoOpening = null;

    private DoorStatus doorStatus = DoorStatus.Closed;
    private CarController carController = null;

    private bool frontInGarage;
    private bool backInGarage;
    private ParticleSystem psBeacon = null;

    /// <summary>
    /// Cached in Awake, so GetTransform returns null before Awake has run.
    /// </summary>
    private Transform _transform;

    public Transform GetTransform()
    {
        return _transform;
    }
    private void Awake()
    {
        audioSourceGarageDoor = gameObject.AddComponent<AudioSource>();
        audioSourceGarageDoor.clip = garageDoorSound;
        audioSourceGarageDoor.volume = 1;
        audioSourceGarageDoor.playOnAwake = false;
        audioSourceGarageDoor.loop = false;
        audioSourceGarageDoor.spatialBlend = 1f;
        audioSourceGarageDoor.rolloffMode = AudioRolloffMode.Linear;
        audioSourceGarageDoor.maxDistance = 80;
        audioSourceGarageDoor.Play();

        _transform = GetComponent<Transform>();
    }

    private void Start()
    {
        doorInfoClosing = new DoorRuntimeInfo[doorInfo.Length];
        doorInfoOpening = new DoorRuntimeInfo[doorInfo.Length];
        // Anchor poses are captured once here, so moving the anchors later does not change the
        // door path. Opening goes from closed to open and closing is the exact reverse.
        for (int i = 0; i < doorInfo.Length; i++)
        {
            doorInfoOpening[i] = new DoorRuntimeInfo();
            doorInfoOpening[i].endPos = doorInfo[i].doorPosOpen.position;
            doorInfoOpening[i].startPos = doorInfo[i].doorPosClosed.position;
            doorInfoOpening[i].endRot = doorInfo[i].doorPosOpen.rotation;
            doorInfoOpening[i].startRot = doorInfo[i].doorPosClosed.rotation;


            doorInfoClosing[i] = new DoorRuntimeInfo();
            doorInfoClosing[i].endPos = doorInfo[i].doorPosClosed.position;
            doorInfoClosing[i].startPos = doorInfo[i].doorPosOpen.position;
            doorInfoClosing[i].endRot = doorInfo[i].doorPosClosed.rotation;
            doorInfoClosing[i].startRot = doorInfo[i].doorPosOpen.rotation;
        }

        // Set Beacons
        GameObject beacon = Instantiate(prefabBeacon, Vector3.zero, prefabBeacon.transform.localRotation);
        // worldPositionStays false turns the zero spawn position into a zero local offset under
        // posBeacon.
        beacon.transform.SetParent(posBeacon, false);
        psBeacon = beacon.GetComponent<ParticleSystem>();

        carController = GameManager.carTransform.GetComponent<CarController>();

        CalculateMoveParameters();
    }

    /// <summary>
    /// Calculates how much to increase the position
    /// and rotation each frame in order to complete
    /// the effect in the specified transition time.
    /// </summary>
    private void CalculateMoveParameters()
    {
        moveSpeed = new float[doorInfo.Length];
        rotationSpeed = new float[doorInfo.Length];

        for (int i = 0; i < doorInfo.Length; i++)
        {
            moveSpeed[i] = Vector3.Distance(doorInfo[i].doorPosOpen.position, doorInfo[i].doorPosClosed.position) / transitionTime;
            rotationSpeed[i] = Quaternion.Angle(doorInfo[i].doorPosOpen.rotation, doorInfo[i].doorPosClosed.rotation) / transitionTime;
        }

        // Pitch makes the whole clip last exactly one transition; for example, a 3 s clip with
        // transitionTime 1.5 plays at pitch 2.
        garageDoorPitch = audioSourceGarageDoor.clip.length / transitionTime;
    }

    /// <summary>
    /// Checks if the all part objects of the car are taken in, and the door is open.
    /// </summary>
    public void TriggerCheck(Collider collider)
    {
        // A closed door ignores the car, so it can only be marked as entering while the door is
        // open or moving.
        if (doorStatus == DoorStatus.Closed)
            return;

        carController.enteringGarage = true;

        // The door closes only after both the Front and Back colliders have entered, whichever
        // arrives first.
        if (collider.name == "Front")
        {
            frontInGarage = true;
            CanCloseDoor(backInGarage);
        }
        else if (collider.name == "Back")
        {
            backInGarage = true;
            CanCloseDoor(frontInGarage);
        }
    }

    public void TriggerCheckExit(Collider collider)
    {
        // Once the car counts as inside, exits are ignored so the flags stay set until
        // ResetParams.
        if (carController.insideGarage == true)
            return;

        if (collider.name == "Front")
        {
            frontInGarage = false;
        }
        if (collider.name == "Back")
        {
            backInGarage = false;
        }

        // The entering flag clears only when neither part is still in the trigger.
        if (frontInGarage == false && backInGarage == false)
        {
            carController.enteringGarage = false;
        }
    }

    private void CanCloseDoor(bool bCheck)
    {
        if (bCheck)
        {
            carController.insideGarage = true;
            // Listeners are notified before the door starts closing.
            if (GarageManager.OnInsideGarage != null) GarageManager.OnInsideGarage(true);
            CloseDoor();
        }
    }

    /// <summary>
    /// Starts a coroutine to slowly open the door.
    /// Will only open the door it is has been closed.
    /// </summary>
    public void OpenDoor()
    {
        if (doorStatus == DoorStatus.Open)
            return;

        StartCoroutine(OpenCloseDoorCoroutine(true));
    }

    /// <summary>
    /// Starts a coroutine to slowly close the door.
    /// Will only close the door if it is has been opened.
    /// </summary>
    public void CloseDoor()
    {
        if (doorStatus == DoorStatus.Closed)
            return;
        StartCoroutine(OpenCloseDoorCoroutine(false));
    }

    /// <summary>
    /// Moves the door from the open/closed position
    /// to its opposite destination over a period of time,
    /// specified by the transition time variable.
    /// </summary>
    private IEnumerator OpenCloseDoorCoroutine(bool bOpen)
    {
        // Polls every 0.2 s until any running transition ends, then checks again, because the
        // finished move may already have reached the requested state.
        while (doorStatus == DoorStatus.Transition)
        {
            yield return new WaitForSeconds(0.2f);
        }

        // Check for trying to open or close multiple times.
        if (bOpen == true && doorStatus == DoorStatus.Open)
            yield break;
        if (bOpen == false && doorStatus == DoorStatus.Closed)
            yield break;

        // Fired once per real move, with the direction and this garage's transform.
        if (GarageManager.OnGarageAction != null) GarageManager.OnGarageAction(bOpen, _transform);

        float percentageElapsed = 0f;

        doorStatus = DoorStatus.Transition;

        audioSourceGarageDoor.Stop();

        DoorRuntimeInfo[] runtimeInfo = null;
        
        if (bOpen)
        {
            psBeacon.Play();
            runtimeInfo = doorInfoOpening;
            audioSourceGarageDoor.time = 0f;
            audioSourceGarageDoor.pitch = garageDoorPitch;

        }
        else
        {
            psBeacon.Stop();
            runtimeInfo = doorInfoClosing;
            // With a negative pitch the clip plays backward, so it starts from its last sample and
            // runs toward the start.
            audioSourceGarageDoor.timeSamples = audioSourceGarageDoor.clip.samples - 1;
            audioSourceGarageDoor.pitch = -garageDoorPitch;
        }

        audioSourceGarageDoor.Play();

        while (percentageElapsed < 1f)
        {
            // Progress is a fraction of transitionTime; Lerp clamps it to 1, so an overshooting
            // last step still lands exactly on the end pose.
            percentageElapsed += Time.deltaTime / transitionTime;

            for (int i = 0; i < doorInfo.Length; i++)
            {
                doorInfo[i].garageDoorObject.position = Vector3.Lerp(runtimeInfo[i].startPos, runtimeInfo[i].endPos, percentageElapsed);
                doorInfo[i].garageDoorObject.rotation = Quaternion.Lerp(runtimeInfo[i].startRot, runtimeInfo[i].endRot, percentageElapsed);
            }
            yield return new WaitForFixedUpdate();
        }
        // The status changes only after the loop ends, so the door counts as in transition for the
        // whole move.
        doorStatus = bOpen ? DoorStatus.Open : DoorStatus.Closed;
    }

    public void ResetParams()
    {
        // Clears both part flags so a later entry needs Front and Back to enter again.
        frontInGarage = false;
        backInGarage = false;
    }
}
