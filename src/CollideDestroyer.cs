/*
 * Gives a scene object hit points that trigger contacts wear down, and awards score through the
 * GameManager found by the GameController tag on every damaging hit. Start caches the manager, the
 * optional AudioSource and the object tagged TheWarner, and fills health to its maximum. Update
 * mirrors health onto a bar's X scale and removes the object once it falls to y -5 or lower.
 * OnTriggerEnter2D tests the other collider's tag in separate if blocks, so a tag equal to more
 * than one configured name runs every matching block.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollideDestroyer : MonoBehaviour {

    private GameManager gameManager;
    public int getScore;

    public float maxHealthPoint;
    public float healthPoint;
    public GameObject healthBar;

    /// <summary>
    /// Tag whose contact schedules removal outright, with no damage and no score.
    /// </summary>
    public string targetColliderName;
    public float destroyTimer;
    /// <summary>
    /// Parallel arrays: a contact tagged elseColliderName[k] subtracts Damage[k]; both need at
    /// least four entries, since indices 0 to 3 are read on every contact.
    /// </summary>
    public string[] elseColliderName;
    public float[] Damage;
    private AudioSource audSound;

    public GameObject theDestroyEffect;
    private GameObject TheWarner;
	// Use this for initialization
	void Start () {

        GameObject gameMainController = GameObject.FindWithTag("GameController");
        gameManager = gameMainController.GetComponent<GameManager>();
        audSound = GetComponent<AudioSource>();
        // Health starts full here, so any healthPoint set beforehand is replaced by
        // maxHealthPoint.
        healthPoint = maxHealthPoint;

        TheWarner = GameObject.FindWithTag("TheWarner");
		
	}
	
	// Update is called once per frame
	void Update () {

        if (healthBar != null)
        {
            // Fraction of health left, e.g. 25 of 100 gives 0.25, which becomes the bar's X scale;
            // Y is kept and Z is taken from this object's own scale.
            float getHealth = healthPoint / maxHealthPoint;
            RectTransform myHealthBar = healthBar.GetComponent<RectTransform>();
            myHealthBar.transform.localScale = new Vector3(getHealth,
                myHealthBar.transform.localScale.y,
                transform.localScale.z);
        }

        // Objects that fall to y -5 or below are removed without effect, warning or score.
        if(transform.position.y <= -5f){
            Destroy(gameObject);
        }

		
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == targetColliderName)
        {
            if (theDestroyEffect != null)
            {
                Instantiate(theDestroyEffect, transform.position, transform.rotation);
            }

            if (TheWarner != null)
            {
                // The warner's second child is switched on; this block repeats in every branch
                // that ends in removal.
                TheWarner.transform.GetChild(1).gameObject.SetActive(true);
                Debug.Log("Warning!!!");
            }

            // Removal waits destroyTimer seconds, so the object stays in the scene and can still
            // receive contacts meanwhile.
            Destroy(gameObject, destroyTimer);
        }

        if (collision.tag == elseColliderName[0])
        {
            if (audSound != null)
            {
                audSound.Play();
            }
            // Score is added on every damaging hit, not only the killing one.
            gameManager.Score(getScore);

            // Example: maxHealthPoint 50 and Damage[0] 20 leaves 30, then 10, then -10 on the
            // third hit, which is clamped to 0 and starts removal.
            healthPoint = healthPoint - Damage[0];
            if (healthPoint <= 0)
            {
                healthPoint = 0;
                if (theDestroyEffect != null)
                {
                    Instantiate(theDestroyEffect, transform.position, transform.rotation);
                }

                if (TheWarner != null)
                {
                    TheWarner.transform.GetChild(1).gameObject.SetActive(true);
                    Debug.Log("Warning!!!");
                }

                Destroy(gameObject, destroyTimer);
            }
        }

        if (collision.tag == elseColliderName[1])
        {
            if (audSound != null)
            {
                audSound.Play();
            }
            gameManager.Score(getScore);

            healthPoint = healthPoint - Damage[1];
            if (healthPoint <= 0)
            {
                healthPoint = 0;
                if (theDestroyEffect != null)
                {
                    Instantiate(theDestroyEffect, transform.position, transform.rotation);
                }

                if (TheWarner != null)
                {
                    TheWarner.transform.GetChild(1).gameObject.SetActive(true);
                    Debug.Log("Warning!!!");
                }


                Destroy(gameObject, destroyTimer);
            }

        }

        if (collision.tag == elseColliderName[2])
        {
            if (audSound != null)
            {
                audSound.Play();
            }
            gameManager.Score(getScore);

            healthPoint = healthPoint - Damage[2];
            if (healthPoint <= 0)
            {
                healthPoint = 0;
                if (theDestroyEffect != null)
                {
                    Instantiate(theDestroyEffect, transform.position, transform.rotation);
                }

                if (TheWarner != null)
                {
                    TheWarner.transform.GetChild(1).gameObject.SetActive(true);
                    Debug.Log("Warning!!!");
                }


                Destroy(gameObject, destroyTimer);
            }
        }

        if (collision.tag == elseColliderName[3])
        {
            if (audSound != null)
            {
                audSound.Play();
            }
            gameManager.Score(getScore);

            healthPoint = healthPoint - Damage[3];
            if (healthPoint <= 0)
            {
                healthPoint = 0;
                if (theDestroyEffect != null)
                {
                    Instantiate(theDestroyEffect, transform.position, transform.rotation);
                }

                if (TheWarner != null)
                {
                    TheWarner.transform.GetChild(1).gameObject.SetActive(true);
                    Debug.Log("Warning!!!");
                }

                Destroy(gameObject, destroyTimer);
            }
        }

        // The TimeBomb tag is fixed in code and always costs 25 health, independent of the Damage
        // array.
        if (collision.tag == "TimeBomb")
        {
            if (audSound != null)
            {
                audSound.Play();
            }
            gameManager.Score(getScore);

            healthPoint -= 25f;
            if (healthPoint <= 0f)
            {
                healthPoint = 0;
                if (theDestroyEffect != null)
                {
                    Instantiate(theDestroyEffect, transform.position, transform.rotation);
                }

                if (TheWarner != null)
                {
                    TheWarner.transform.GetChild(1).gameObject.SetActive(true);
                    Debug.Log("Warning!!!");
                }

                Destroy(gameObject, destroyTimer);
            }
        }
    }
}
