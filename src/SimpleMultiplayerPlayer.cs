/*
 * Moves the object to random whole-number X and Z from -75 to 74, at height 0.5.
 */
using UnityEngine;

public class SimpleMultiplayerPlayer : MonoBehaviour
{
    public void OnTeleport()
    {
        transform.position = new Vector3(Random.Range(-75, 75), 0.5f, Random.Range(-75, 75));
    }
}
