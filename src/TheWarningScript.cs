/*
 * Plays its audio each time the object is enabled, deactivates the object after warnDuration
 * seconds, and resets time so the next enable counts from 0.
 */
using UnityEngine;

public class TheWarningScript : MonoBehaviour {
    private AudioSource audSource;
    public float warnDuration;
    private float time;

    void OnEnable ()
    {
      
       audSource = GetComponent<AudioSource>();
        if(audSource != null)
        {
            audSource.Play();
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        if(time >= warnDuration)
        {
            time = 0;
            this.gameObject.SetActive (false);
        }
    }
}
