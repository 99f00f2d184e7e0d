/*
 * Spawns the bullet prefab at this transform on a timer, with either a fixed or a random interval.
 * It can also alternate between firing windows and holding windows. Update counts the timer down
 * every frame and fires once it reaches 0. No shot fires while paused, while the Player-tagged
 * ThePlayerScript reports death, or during a hold window.
 */
using UnityEngine;

public class TheEnemyShooter : MonoBehaviour
{
    private GameManager gameManager;

    private ThePlayerScript thePlayerScript;
    public GameObject bullet;

    private AudioSource audSource;

    public float reShootTime;
    public float shootTimer;

    public bool doRandomShoot;
    public float minShootTimer;
    public float maxShootTimer;

    public bool onDelayShoot;
    public bool delayShoot;
    public float delayShootTimer;
    public float delayShootDuration;
    public float delayShootStopDuration;

    // Use this for initialization
    void Start()
    {
        GameObject gameObjectManager = GameObject.FindWithTag("GameController");
        gameManager = gameObjectManager.GetComponent<GameManager>();

        GameObject playerGameObject = GameObject.FindWithTag("Player");
        thePlayerScript = playerGameObject.GetComponent<ThePlayerScript>();

        audSource = transform.GetChild(0).GetComponent<AudioSource>();

        // With random timing the first shot comes after a draw from [minShootTimer,
        // maxShootTimer], so 1 and 3 give a wait of 1 to 3 s.
        if (doRandomShoot)
        {
            shootTimer = Random.Range(minShootTimer, maxShootTimer);
        }
        else
        {
            shootTimer = reShootTime;
            minShootTimer = reShootTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown also runs while paused or after the player dies. A shot that comes due
        // then fires on the first frame that firing is allowed again.
        shootTimer = shootTimer - Time.deltaTime;



        if (gameManager.isPaused == false && thePlayerScript.isDead == false && shootTimer <= 0 && !delayShoot)
        {
            if (audSource != null)
            {
                audSource.Play();
            }

            if (doRandomShoot)
            {
                shootTimer = Random.Range(minShootTimer, maxShootTimer);
            }
            else
            {
                shootTimer = reShootTime;
            }

            if (bullet != null)
            {
                Instantiate(bullet, transform.position, transform.rotation);
            }
        }

        // With onDelayShoot set, delayShootTimer alternates between a hold lasting
        // delayShootDuration and a firing window lasting delayShootStopDuration. These updates run
        // after the fire check, so each switch takes effect on the next frame.
        if(delayShoot && onDelayShoot)
        {
            delayShootTimer -= Time.deltaTime;
            if(delayShootTimer <= 0)
            {
                delayShootTimer = delayShootStopDuration;
                delayShoot = false;
            }
        }

        if(!delayShoot && onDelayShoot)
        {
            delayShootTimer -= Time.deltaTime;
            if (delayShootTimer <= 0)
            {
                delayShootTimer = delayShootDuration;
                delayShoot = true;
            }
        }

    }
}
