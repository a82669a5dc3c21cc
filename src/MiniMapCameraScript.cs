/*
 * Runs a top-down minimap camera that follows the player and keeps one marker object per tracked
 * target. Awake builds the target list from the inspector `targets`, and AddTarget, RemoveTarget
 * and RemoveAllTargets change it at runtime; each entry pairs a target with the marker it spawned.
 * Each frame Update puts the camera above the player and places every marker. Targets farther than
 * miniMapRadius - 15 are pinned to that ring and show only the arrow. Nearer ones sit at their own
 * spot, shrink toward the centre, and show the target pointer or nothing. Update reads
 * miniMapRadiusStartScaleDown, which Start sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniMapCameraScript : MonoBehaviour
{
    public Transform player;
    public Transform compassImage;
    public RenderTexture miniMapRenderTexture;
    public GameObject locationMarkerPrefab;
    public Animator impulseEffect;
    /// <summary>
    /// Read only in Awake to seed targetsList, so later edits to this list have no effect here.
    /// </summary>
    public List<Transform> targets;

    /// <summary>
    /// Visible radius of the minimap (in game units)
    /// </summary>
    [Range(10.0f, 200.0f)]
    public int miniMapRadius = 100;

    private Transform tr;
    /// <summary>
    /// Distance at which markers reach full size, set in Start to 40% of miniMapRadius (40 for a
    /// radius of 100); OnValidate does not refresh it.
    /// </summary>
    private float miniMapRadiusStartScaleDown;
    /// <summary>
    /// Each entry owns its marker GameObject, which RemoveTarget and RemoveAllTargets destroy.
    /// </summary>
    private List<TargetInfo> targetsList;

    /// <summary>
    /// Links a tracked transform to its marker instance, that instance's MiniMapTargetMarker
    /// component and the scale the marker is resized from.
    /// </summary>
    public class TargetInfo
    {
        public Transform targetTransform;
        public Transform markerIcon;
        public MiniMapTargetMarker markerScripts;
        /// <summary>
        /// Captured once at creation, so Update scales from a fixed base each frame instead of
        /// compounding its own changes.
        /// </summary>
        public Vector3 markerOriginalLocalScale;
        /// <summary>
        /// When false, the marker is hidden inside the ring, but the edge arrow still appears.
        /// </summary>
        public bool showTargetMarker;

    }

    void Awake()
    {
        tr = transform;
        targetsList = new List<TargetInfo>();
        // Every inspector target gets the default prefab with its target marker shown.
        InitialiseTargets(targets);
    }

    void Start()
    {	
        // Set camera properties
        tr.position = new Vector3(0.0f, 200.0f, 0.0f);
        // Pitch 90 points the camera straight down; Update overwrites this position and rotation
        // every frame.
        tr.eulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
        tr.localScale = Vector3.one;

        // Set the player if it has not been set
        if (player == null)
        {
            player = GameManager.carTransform;
        }

        // Update radar visible range
        Camera cam = GetComponent<Camera>();
        // Half the view height spans miniMapRadius world units, and the compass is scaled to the
        // full diameter to match.
        cam.orthographicSize = miniMapRadius;
        compassImage.localScale = new Vector3(miniMapRadius * 2, miniMapRadius * 2, 1);

        miniMapRadiusStartScaleDown = miniMapRadius * 0.4f;

        // Hidden until CoroutineMiniMapFlash shows it.
        impulseEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the view size and compass in step with miniMapRadius whenever it is edited in the
    /// inspector.
    /// </summary>
    void OnValidate()
    {
        // Update radar visible range anytime if it's changed
        Camera cam = GetComponent<Camera>();
        cam.orthographicSize = miniMapRadius;
        compassImage.localScale = new Vector3(miniMapRadius * 2, miniMapRadius * 2, 1);
    }

    /// <summary>
    /// Destroys all existing markers first, so calling it again replaces the targets rather than
    /// adding to them.
    /// </summary>
    public void InitialiseTargets(List<Transform> targets)
    {
        // Delete all targets if any.
        RemoveAllTargets();
        // Add input targets first.
        foreach (Transform targetToAdd in targets)
        {
            // Create marker icon and set its scripts
            AddTarget(targetToAdd, true);
        }
    }

    public void RemoveAllTargets()
    {
        // Only the markers are destroyed, and the tracked objects are left in place.
        foreach (TargetInfo targetInfo in targetsList)
        {
            // Destroy marker it self not the transform
            Destroy(targetInfo.markerIcon.gameObject);
        }
        targetsList = new List<TargetInfo>();
    }

    /// <summary>
    /// Add new target with the show target marker enable
    /// </summary>
    /// <param name="targetToAdd"></param>
    public void AddTarget(Transform targetToAdd, bool showTargetMarker)
    {
        AddTarget(targetToAdd, showTargetMarker, locationMarkerPrefab);
    }

    /// <summary>
    /// Add new target with the show target marker enable in custom marker icon
    /// </summary>
    /// <param name="targetToAdd"></param>
    /// <param name="showTargetMarker"></param>
    /// <param name="mapMarker"></param>
    public void AddTarget(Transform targetToAdd, bool showTargetMarker, GameObject mapMarker)
    {
        // Covers calls made before Awake has created the list.
        if (targetsList == null)
        {
            targetsList = new List<TargetInfo>();
        }

        // Spawned far away at (1000, 1000, 1000) so it stays off the map until the next Update
        // places it.
        Transform markerTransform = Instantiate(mapMarker, new Vector3(1000.0f, 1000.0f, 1000.0f), Quaternion.identity).transform;
        MiniMapTargetMarker markerScripts = markerTransform.GetComponent<MiniMapTargetMarker>();

        TargetInfo newTarget = new TargetInfo();
        newTarget.targetTransform = targetToAdd;
        newTarget.markerIcon = markerTransform;
        newTarget.markerScripts = markerScripts;
        newTarget.markerOriginalLocalScale = markerTransform.localScale ;
        newTarget.showTargetMarker = showTargetMarker;
        
        targetsList.Add(newTarget);
    }

    public void MiniMapFlash()
    {
        // Overlapping calls each start their own coroutine, so the first one to finish hides the
        // effect even if a later flash began less than a second before.
        StartCoroutine(CoroutineMiniMapFlash());
    }

    private IEnumerator CoroutineMiniMapFlash()
    {
        impulseEffect.gameObject.SetActive(true);
        impulseEffect.SetTrigger("Flash");
        yield return new WaitForSeconds(1.0f);
        impulseEffect.gameObject.SetActive(false);
    }

    public void RemoveTarget(Transform targetToRemove)
    {
        // Only the first entry for the transform is removed; a transform that is not in the list
        // is ignored.
        for (int i = 0; i < targetsList.Count; i++)
        {
            if (targetsList[i].targetTransform == targetToRemove)
            {
                // Delete markerIcon transform's
                Destroy(targetsList[i].markerIcon.gameObject);
                // The break straight after RemoveAt means the shifted indices are never read.
                targetsList.RemoveAt(i);
                // Break the looop.
                break;
            }
        }
    }

    void Update()
    {
        // Overrides Start's height of 200. Using player.forward as the up vector rotates the map
        // so the player's heading points up on screen.
        tr.position = player.position + Vector3.up * 150.0f;
        tr.LookAt(player.position, player.forward);
        // Reset every frame so the compass keeps a fixed world rotation while the camera turns.
        compassImage.eulerAngles = new Vector3(90.0f, 0.0f, 0.0f);

        if (targetsList != null && targetsList.Count > 0)
        {
            foreach (TargetInfo target in targetsList)
            {
                // A null or destroyed target is skipped; the targets after it are still placed.
                if (target.targetTransform == null)
                {
                    continue;
                }
                // The target is flattened to the camera's height, so distance is measured in the
                // horizontal plane only.
                Vector3 position = new Vector3(target.targetTransform.position.x, tr.position.y, target.targetTransform.position.z);
                Vector3 posDiff = position - tr.position;
                float posDiffMag = Vector3.Magnitude(posDiff);
                // For example, with a radius of 100, a target 200 units away is placed 85 units
                // out along the same direction, at full scale, showing only the arrow.
                if (posDiffMag > miniMapRadius - 15)
                {
                    target.markerIcon.localScale = target.markerOriginalLocalScale;
                    posDiff.Normalize();
                    target.markerIcon.position = tr.position + posDiff * (miniMapRadius - 15) + Vector3.down * 8.0f;
                    target.markerIcon.rotation = Quaternion.LookRotation(tr.up);
                    target.markerScripts.EnableArrowPointerOnly();
                }
                else
                {
                    target.markerIcon.position = position + Vector3.down * 8.0f;
                    target.markerIcon.rotation = Quaternion.LookRotation(tr.up);

                    // Scale the marker icon as the icon get further from center of the small map
                    float markerSizeMultiplier = Mathf.InverseLerp(0.0f, miniMapRadiusStartScaleDown, posDiffMag);
                    markerSizeMultiplier = Mathf.Clamp(markerSizeMultiplier, 0.5f, 1.0f);
                    target.markerIcon.localScale = target.markerOriginalLocalScale * markerSizeMultiplier;
                    
                    if(target.showTargetMarker)
                    {
                        target.markerScripts.EnableTargetPointerOnly();
                    }
                    else
                    {
                        target.markerScripts.DisableAllMarkers();
                    }
                }
            }
        }
    }
}
