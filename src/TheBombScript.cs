/*
 * A moving countdown bomb: each unpaused frame it moves by randomFS, shows remaining time on its
 * child TextMesh, and beeps from a coroutine whose wait shortens as time runs out. Thirty contacts
 * with the configured tags destroy it early with the explosion effect; the first such contact also
 * makes the timer run five times faster with the shortest beeps. Once the timer reaches zero, the
 * next unpaused beep spawns the explosion and removes the bomb.
 */
using System.Collections;
using UnityEngine;

public class TheBombScript : MonoBehaviour {

    GameManager gameManager;
    float healthPoint;
    TextMesh textTime;
    float timer;
    float speedSound = 1f;
    public float timeSetting;
    bool triggered;

    public string[] triggerNamesTag;
    public GameObject explosionEffect;
    public float randomFS, minFS, maxFS;
    float triggerSoundSpeed = 1f;
	// Use this for initialization
	void Start () {
        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();

        // Thirty hits: each tagged contact removes one point.
        healthPoint = 30f;
        textTime = transform.GetChild(0).GetComponent<TextMesh>();
        timer = timeSetting;
        speedSound = 1;
        randomFS = Random.Range(minFS, maxFS);

        StartCoroutine(Countdown());
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Three tags are compared, so triggerNamesTag needs at least three entries.
        if(collision.tag == triggerNamesTag[0] || collision.tag == triggerNamesTag[1] || collision.tag == triggerNamesTag[2])
        {
            healthPoint--;
            triggered = true;
        }
    }
	
	// Update is called once per frame
	void Update () {

        if(healthPoint <= 0f)
        {
            Instantiate(explosionEffect, transform.position, transform.rotation);
            Destroy(gameObject);
        }
        if (gameManager.isPaused == false)
        {

            // randomFS is a per-frame step, not multiplied by deltaTime.
            transform.Translate(new Vector3(0f, randomFS, 0f));
            timer -= Time.deltaTime * triggerSoundSpeed;  
 
            if(timer <= 0f)
            {
                timer = 0f;

            }
         
            // Minutes come from integer division and seconds from the remainder to two decimals:
            // 75.5 shows as 1:15.50.
            textTime.text = ((int)timer / 60).ToString("f0") + ":" + (timer % 60f).ToString("f2");

           
            if (triggered == true)
            { 
                speedSound = 0.1f;
                triggerSoundSpeed = 5;
            }

            if(triggered == false)
            { 
 
                // Beep interval by remaining time: 15 to 10 s gives 0.5 s, 10 to 5 s 0.32 s, 5 to
                // 1 s 0.2 s, below 1 s 0.1 s; above 15 s the starting 1 s stays.
                if(timer <= 15f && timer >= 10)
                {
                    speedSound = 0.5f;
                }
                else if(timer <= 10f && timer >= 5)
                {
                    speedSound = 0.32f;
                }
                else if(timer <= 5f && timer >= 1f)
                {
                    speedSound = 0.2f;
                }
                else if(timer <= 1f)
                {
                    speedSound = 0.1f;
                }

            }
        }
      
	}

    IEnumerator Countdown(){
        // speedSound is read anew each cycle, so interval changes made in Update apply from the
        // next beep.
        yield return new WaitForSeconds(speedSound);

        // A cycle that comes while paused skips its beep, and the loop goes on.
        if (gameManager.isPaused == false)
        {
            GetComponent<AudioSource>().Play();
            if (timer <= 0f)
            {
                Instantiate(explosionEffect, transform.position, transform.rotation);
                Destroy(gameObject);
            }
        }
        yield return Countdown();
    }
  
}
