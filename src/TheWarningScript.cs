using UnityEngine;

public class TheWarningScript : MonoBehaviour {
    private AudioSource audSoruce;
    public float warnDuration;
    private float time;

    /// <summary>
    /// Plays the warning sound every time the object is activated, not only the first time.
    /// </summary>
    void OnEnable ()
    {
      
       audSoruce = GetComponent<AudioSource>();
        if(audSoruce != null)
        {
            audSoruce.Play();
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        if(time >= warnDuration)
        {
            // Resetting before deactivating gives the next activation the full warnDuration.
            time = 0;
            this.gameObject.SetActive (false);
        }
    }
}
