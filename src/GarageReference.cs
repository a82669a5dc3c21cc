/*
 * Exposes a player start transform for other scripts to read.
 */
using UnityEngine;

public class GarageReference : MonoBehaviour
{
    public Transform playerStartPos = null;
}
