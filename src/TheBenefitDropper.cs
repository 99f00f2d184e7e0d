/*
 * Spawns a random pickup prefab at a random X offset from this object on a countdown that runs
 * only while unpaused and the player lives; the interval is either fixed or redrawn between
 * minRandom and maxRandom after each drop.
 */
using UnityEngine;

public class TheBenefitDropper : MonoBehaviour {

    GameManager gameManager;
    ThePlayerScript thePlayerScript;

    public float dropTimer;
    public float dropCooldown;
    float oldDropCooldown;

    public bool doCooldownRandom;
    public float minRandom;
    public float maxRandom;

    public float posXMin;
    public float posXMax;

    public GameObject[] theBenefitObject;
    public int totalObject;
    int i;
	// Use this for initialization
	void Start () {
        GameObject gameMainController = GameObject.FindWithTag("GameController");
        gameManager = gameMainController.GetComponent<GameManager>();

        GameObject thePlayer = GameObject.FindWithTag("Player");
        thePlayerScript = thePlayer.GetComponent<ThePlayerScript>();

        // The inspector cooldown is kept so fixed mode can return to it.
        oldDropCooldown = dropCooldown;
        dropTimer = dropCooldown;
	}

    // Update is called once per frame
    void Update()
    {
        if (gameManager.isPaused == false && thePlayerScript.isDead == false)
        {
            dropTimer -= Time.deltaTime;
            if (dropTimer <= 0f)
            {
                // This reload is overwritten below once the next cooldown is chosen, so the new
                // interval governs the coming wait.
                dropTimer = dropCooldown;

                if (doCooldownRandom == true)
                {
                    dropCooldown = Random.Range(minRandom, maxRandom);
                }
                else
                {
                    dropCooldown = oldDropCooldown;
                }
                dropTimer = dropCooldown;

                Vector3 spawnPos = new Vector3(transform.position.x + Random.Range(posXMin, posXMax), transform.position.y, transform.position.z);
                // Integer Random.Range excludes totalObject, so indices run 0 to totalObject - 1;
                // totalObject must not exceed the array length.
                i = Random.Range(0, totalObject);
                Instantiate(theBenefitObject[i], spawnPos, transform.rotation);
            }
        }
    }
}
