/*
 * A component with one public flag, playerDead, and no other member.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

    public bool playerDead;
}
