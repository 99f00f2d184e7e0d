using UnityEngine;

/// <summary>
/// Destroys its own GameObject once destroyTimer seconds of frames have passed.
/// </summary>
public class TimerDestroyer : MonoBehaviour
{
    public float destroyTimer;

	// Update is called once per frame
	void Update () {
        destroyTimer -= Time.deltaTime;
        if(destroyTimer <= 0)
        {
            Destroy(this.gameObject);
        }
	}
}
