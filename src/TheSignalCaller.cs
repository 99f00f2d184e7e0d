/*
 * Spawns Signal at this position offset by x, y, z whenever timer reaches 0, then reloads the
 * timer from reTimer.
 */
using UnityEngine;

public class TheSignalCaller : MonoBehaviour
{
    public GameObject Signal;
    private Vector3 v3;
    public float x,y,z;
    public float timer;
    public float reTimer;
    void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            timer = reTimer;
            v3 = new Vector3(transform.position.x + x,transform.position.y + y ,transform.position.z + z);
            Instantiate(Signal, v3, transform.rotation);
        }
    }
}
