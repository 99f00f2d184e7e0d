/*
 * Runs one enemy: its health, movement, hit reactions and death, plus the level change for a boss.
 * Each trigger hit subtracts a per-source damage, adds score, rescales the health bar and flashes
 * the sprite. Update clamps health, turns zero health into death, and plays a short fade before it
 * scores, spawns deadEffect and removes the object. Movement is either a side-to-side bounce with
 * vertical drift and spin, or a chase toward an offset from the object tagged targetTag. The chase
 * runs when artificialIntelligent is set or when onShock switches it on. Objects tagged
 * GameController and Player, and a child 0 holding an AudioSource, must exist when Start runs.
 */
using UnityEngine;

public sealed class TheEnemyScript : MonoBehaviour
{
    private GameManager gameManager;

    public GameObject healthBar;
    public float maxHealthPoint;
    public float healthPoint;
    public bool isDead;
    public GameObject deadEffect;
    /// <summary>
    /// Indexed by hit source: 0 Bullet, 1 Missile, 2 MissileExp, 3 Protector, 4 Player, so five
    /// entries are needed.
    /// </summary>
    public float[] damage;
    private AudioSource audioSource;
    /// <summary>
    /// Clip 0 plays on every hit and clip 1 plays on death.
    /// </summary>
    public AudioClip[] audClip;
    private ThePlayerScript thePlayerScript;

    public bool onShock;
    public bool artificialIntelligent;
    public float artificialSpeed;
    public float artificialRotSpeed;

    public bool isVec3_X_Random;
    public float vec3RandomMin;
    public float vec3RandomMax;
    public float vec3MinY;
    public float vec3MaxY;
    public float vec3TimeMin;
    public float vec3TimeMax;
    private float vec3Timer;

    /// <summary>
    /// Added to the target position in chase mode, so the enemy homes on a point offset from the
    /// target rather than onto the target itself.
    /// </summary>
    public Vector3 overThroughtVec3;
    public string targetTag = "Player";
    /// <summary>
    /// Enemies that fall below this y are removed without the dead score.
    /// </summary>
    public float autoDestroyLimit = -5;

    public bool isBodyAttack;
    private float bodyAttackTimer;
    public float bodyAttackReTimer;
    public float bodyAttRandomMin;
    public float bodyAttRandomMax;
    private float bodyAttChangeActiveTime;
    public float bodyAttChangeActiveReTime;
    public string nameOfAnim;
    public GameObject bodyAttackAnim;

    //Enemy Move
    public float speedX;
    public float speedY;
    public bool isLeft;
    public float goLimited;
    /// <summary>
    /// Drops by 10 per second from 1 and is used as the sprite's alpha. Alpha therefore reaches 0
    /// after 0.1 s, and removal follows at -0.5, which is 0.15 s after death.
    /// </summary>
    private float deadTimer = 1;

    public bool goLimitRandom;
    public float maxGoLimited;
    private float goLimitTimer;

    public float rotSpeed;
    private float rot;

    //Enemy Fade
    private float colorFade;

    //Times of Fade
    private float timeFade;

    //Score when enemy be hitted
    public int hitScore;
    public int deadScore;

    public int levelIncrease;
    public bool iAmBoss;
    /// <summary>
    /// Keeps the boss level-up to a single run, because the dead boss stays for several fade
    /// frames.
    /// </summary>
    private bool isCount;

    private GameObject TheWarner;
    private bool isWarned;
    // Use this for initialization
    void Start()
    {
        GameObject gameObjectManager = GameObject.FindWithTag("GameController");
        gameManager = gameObjectManager.GetComponent<GameManager>();
        // Logs the monsters on the board once, when this one spawns.
        gameManager.CountMonsters();

        GameObject playerGameObject = GameObject.FindWithTag("Player");
        thePlayerScript = playerGameObject.GetComponent<ThePlayerScript>();

        // May be null; the warner's children are only touched behind null checks.
        TheWarner = GameObject.FindWithTag("TheWarner");

        // Hit and death sounds play through child 0, not through an AudioSource on this object.
        audioSource = transform.GetChild(0).GetComponent<AudioSource>();

        healthPoint = maxHealthPoint;
        isDead = false;

        // The int Random.Range excludes 3, so the starting direction is picked 50/50.
        int forleftToRight = Random.Range(1, 3);

        if (forleftToRight == 1)
        {
            isLeft = false;
        }
        if (forleftToRight == 2)
        {
            isLeft = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Health is clamped to 0..maxHealthPoint here. Reaching 0 sets isDead, and nothing in this
        // class clears it. Trigger hits only subtract health, so a death is noticed on the next
        // Update.
        if(healthPoint <= 0)
        {
            healthPoint = 0;
            isDead = true;
        }

        if(healthPoint >= maxHealthPoint)
        {
            healthPoint = maxHealthPoint;
        }


        if(isDead == true)
        {
            // This block runs even while paused or after the player dies, so a death fade that has
            // started always completes.
            deadTimer -= Time.deltaTime * 10;
            Color deadFade = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, deadTimer);
            GetComponent<SpriteRenderer>().color = deadFade;

            if(deadTimer <= -0.5)
            {
                gameManager.Score(deadScore);
                // The sound plays on a child of this object, which is let go so that it lives
                // until the clip has played.
                audioSource.clip = audClip[1];
                audioSource.Play();
                audioSource.transform.parent = null;
                Destroy(audioSource.gameObject, audClip[1].length);

                Instantiate(deadEffect, transform.position, transform.rotation);

                if (TheWarner != null)
                {
                    // Child 1 of the warner is shown on the death of any enemy, boss or not.
                    TheWarner.transform.GetChild(1).gameObject.SetActive(true);
                    Debug.Log("Booom!!!");
                }

                Destroy(gameObject);
            }
        }

        // All movement, flashing, boss handling and body attacks below halt while paused or once
        // the player is dead.
        if(thePlayerScript.isDead == false && gameManager.isPaused == false)
        {
            if (!artificialIntelligent)
            {
                if (goLimitRandom)
                {
                    // Every 2.6 s a new speedX is drawn from [-maxGoLimited, maxGoLimited]. A
                    // negative value reverses the direction that each isLeft state moves in.
                    goLimitTimer += Time.deltaTime;
                    if (goLimitTimer >= 2.6f)
                    {
                        goLimitTimer = 0;
                        speedX = Random.Range(-maxGoLimited, maxGoLimited);
                    }
                }

                if (isLeft == true)
                {
                    // Translate is in local space while the limit test uses world x, so a nonzero
                    // rotSpeed makes the path curve. For example, with goLimited 2 an enemy that
                    // reaches x 2.05 snaps back to 2 and turns around.
                    transform.Translate(speedX * Time.deltaTime, 0, 0);
                    if (transform.position.x >= goLimited)
                    {
                        transform.position = new Vector3(goLimited, transform.position.y, transform.position.z);
                        isLeft = false;
                    }
                }

                // This is a separate if rather than an else, so the frame that hits the right
                // limit also takes the first step back.
                if (isLeft == false)
                {
                    transform.Translate(-speedX * Time.deltaTime, 0, 0);
                    if (transform.position.x <= -goLimited)
                    {
                        transform.position = new Vector3(-goLimited, transform.position.y, transform.position.z);
                        isLeft = true;
                    }
                }

                transform.Translate(0, speedY * Time.deltaTime, 0);

                // rot grows without bound; Quaternion.Euler accepts any angle.
                rot = rot + (Time.deltaTime * rotSpeed);
                transform.rotation = Quaternion.Euler(0, 0, rot);
            }
            else
            {
                // An object tagged targetTag must exist while the enemy chases. The enemy moves
                // toward that object plus overThroughtVec3 at artificialSpeed units per second.
                GameObject PlayerObject = GameObject.FindWithTag(targetTag);

                gameObject.GetComponent<Rigidbody2D>().transform.position = Vector2.MoveTowards(transform.position, PlayerObject.transform.position + overThroughtVec3, Time.deltaTime * artificialSpeed);
                Vector3 vectorToPlayer = PlayerObject.transform.position - transform.position;
                // Subtracting the target vector each frame pulls the up axis toward the direction
                // away from the target. Over time the enemy's local down side turns to face the
                // target, and only the direction of the assigned vector matters.
                gameObject.GetComponent<Rigidbody2D>().transform.up -= (vectorToPlayer * Time.deltaTime * artificialRotSpeed);

                if (isVec3_X_Random)
                {
                    vec3Timer += Time.deltaTime;
                    // A fresh threshold is drawn every frame and compared with the running timer.
                    // The offset therefore changes no sooner than vec3TimeMin, and no later than
                    // the first frame past vec3TimeMax, after the previous change.
                    var timeShootRandom = Random.Range(vec3TimeMin, vec3TimeMax);
                    if (vec3Timer >= timeShootRandom)
                    {
                        vec3Timer = 0;
                        overThroughtVec3.x = Random.Range(vec3RandomMin, vec3RandomMax);
                        overThroughtVec3.y = Random.Range(vec3MinY, vec3MaxY);
                    }
                }
            }


            if (transform.position.y <= autoDestroyLimit)
            {
                Destroy(gameObject);
            }

            // A hit sets colorFade to 0.6 and timeFade to 0.07, and this block waits those 0.07 s
            // before setting the sprite and health-bar alpha back to 1. Setting colorFade to 1
            // then stops the block. colorFade starts at 0, so the first unpaused frame also sets
            // both alphas to 1.
            if (colorFade <= 0.6)
            {
                if (timeFade >= 0)
                {
                    timeFade -= Time.deltaTime;
                }

                if (timeFade <= 0)
                {
                    colorFade = 1;

                    Color faded = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, colorFade);
                    GetComponent<SpriteRenderer>().color = faded;

                    SpriteRenderer hpFade = healthBar.GetComponentInChildren<SpriteRenderer>();
                    Color hpFaded = new Color(hpFade.color.r, hpFade.color.g, hpFade.color.b, colorFade);
                    hpFade.color = hpFaded;
                }
            }

            if (iAmBoss)
            {
                // isDead is set at the top of this Update, so an unpaused boss is handled in the
                // same frame its death is detected.
                if (healthPoint <= 0 && isDead == true && isCount == false)
                {
                    isCount = true;
                    // The level rises by one and the player's chance is reset to 1. Chance, health
                    // and protector time are then written to PlayerPrefs, and the Text_Level
                    // animation restarts from its first frame (layer -1, normalized time 0).
                    gameManager.Level(1);
                    thePlayerScript.chance = 1;
                    PlayerPrefs.SetInt("chance", thePlayerScript.chance);
                    PlayerPrefs.SetFloat("Player_healthPoint", thePlayerScript.healthPoint);
                    PlayerPrefs.SetFloat("Player_protectorTimer", thePlayerScript.protectorTimer);

                    GameObject levelHigher = GameObject.FindWithTag("Text_Level");
                    Animator textLevel = levelHigher.GetComponent<Animator>();
                    textLevel.Play("Text_Wave_Anim", -1, 0);
                }

                // Shows the warning once, on the boss's first unpaused frame.
                if (!isWarned)
                {
                    isWarned = true;

                    if (TheWarner != null)
                    {
                        TheWarner.transform.GetChild(0).gameObject.SetActive(true);
                        Debug.Log("Warning!!!");
                    }
                    else
                    {
                        Debug.Log("Warner is Null");
                    }
                }
            }

            if (isBodyAttack)
            {
                // bodyAttackTimer starts at 0, so the first attack begins on the first unpaused
                // frame. For example, a range of 3..5 with bodyAttChangeActiveReTime 0.5 shows
                // each attack for 0.5 s and starts the next one 3 to 5 s after it.
                if (bodyAttackTimer <= 0)
                {
                    bodyAttackReTimer = Random.Range(bodyAttRandomMin, bodyAttRandomMax);
                    bodyAttackTimer = bodyAttackReTimer;
                    bodyAttChangeActiveTime = bodyAttChangeActiveReTime;

                    if (bodyAttackAnim != null)
                    {
                        // This AudioSource sits on the enemy itself, separate from the child used
                        // for hit and death sounds.
                        GetComponent<AudioSource>().Play();
                        bodyAttackAnim.SetActive(true);

                        Animator animator = bodyAttackAnim.GetComponent<Animator>();
                        animator.Play(nameOfAnim, -1, 0);
                    }

                }
                if (bodyAttackTimer >= 0)
                {
                    bodyAttChangeActiveTime -= Time.deltaTime;
                    if(bodyAttChangeActiveTime <= 0 && bodyAttackAnim != null)
                    {
                        bodyAttackAnim.SetActive(false);
                    }

                    bodyAttackTimer -= Time.deltaTime;
                }

                // The sprite is hidden while the attack object is active, so the attack animation
                // takes its place.
                if (bodyAttackAnim == null || !bodyAttackAnim.activeInHierarchy)
                {
                    GetComponent<SpriteRenderer>().enabled = true;
                }
                else
                {
                    GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }

        // GetKeyDown is true only on the frame a key is pressed, so both keys must go down in the
        // same frame. Health 0 then becomes a death on the next Update.
        if (Input.GetKeyDown(KeyCode.Q) && Input.GetKeyDown(KeyCode.E))
        {
            healthPoint = 0;
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Each tagged branch repeats the same steps with a different damage. It plays clip 0,
        // subtracts the damage, adds hitScore only while not yet dead, and clamps health at 0. It
        // then switches to chase mode for good when onShock is set, rescales the health bar and
        // starts the flash.
        if (collision.tag == "Bullet")
        {
            audioSource.clip = audClip[0];
            audioSource.Play();

            healthPoint -= damage[0];

            if (isDead == false) gameManager.Score(hitScore);

            if (healthPoint <= 0)
            {
                healthPoint = 0;
            }

            if (onShock == true)
            {
                artificialIntelligent = true;
            }


            // Bar width is health over maximum, so 30 of 120 gives an x scale of 0.25.
            // GetComponentInChildren checks healthBar itself first, so healthBar's own
            // RectTransform is used when it has one.
            float fullHP = healthPoint / maxHealthPoint;
            var hpBar = healthBar.GetComponentInChildren<RectTransform>();
            Vector3 healthTake = new Vector3(fullHP, hpBar.localScale.y, hpBar.localScale.z);
            hpBar.localScale = healthTake;

            // Alpha drops to 0.6 for 0.07 s, and the restore step in Update brings it back to 1.
            timeFade = 0.07f;
            colorFade = 0.6f;
            Color faded = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, colorFade);
            GetComponent<SpriteRenderer>().color = faded;

            SpriteRenderer hpFade = healthBar.GetComponentInChildren<SpriteRenderer>();
            Color hpFaded = new Color(hpFade.color.r, hpFade.color.g, hpFade.color.b, colorFade);
            hpFade.color = hpFaded;
        }

        if (collision.tag == "Missile")
        {
            audioSource.clip = audClip[0];
            audioSource.Play();

            healthPoint -= damage[1];

            if (isDead == false) gameManager.Score(hitScore);

            if (healthPoint <= 0)
            {
                healthPoint = 0;
            }

            if (onShock == true)
            {
                artificialIntelligent = true;
            }

            float fullHP = healthPoint / maxHealthPoint;
            var hpBar = healthBar.GetComponentInChildren<RectTransform>();
            Vector3 healthTake = new Vector3(fullHP, hpBar.localScale.y, hpBar.localScale.z);
            hpBar.localScale = healthTake;

            timeFade = 0.07f;
            colorFade = 0.6f;
            Color faded = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, colorFade);
            GetComponent<SpriteRenderer>().color = faded;

            SpriteRenderer hpFade = healthBar.GetComponentInChildren<SpriteRenderer>();
            Color hpFaded = new Color(hpFade.color.r, hpFade.color.g, hpFade.color.b, colorFade);
            hpFade.color = hpFaded;
        }

        if (collision.tag == "MissileExp")
        {
            audioSource.clip = audClip[0];
            audioSource.Play();
            healthPoint -= damage[2];

            if (isDead == false) gameManager.Score(hitScore);

            if (healthPoint <= 0)
            {
                healthPoint = 0;
            }

            if (onShock == true)
            {
                artificialIntelligent = true;
            }

            float fullHP = healthPoint / maxHealthPoint;
            var hpBar = healthBar.GetComponentInChildren<RectTransform>();
            Vector3 healthTake = new Vector3(fullHP, hpBar.localScale.y, hpBar.localScale.z);
            hpBar.localScale = healthTake;

            timeFade = 0.07f;
            colorFade = 0.6f;
            Color faded = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, colorFade);
            GetComponent<SpriteRenderer>().color = faded;

            SpriteRenderer hpFade = healthBar.GetComponentInChildren<SpriteRenderer>();
            Color hpFaded = new Color(hpFade.color.r, hpFade.color.g, hpFade.color.b, colorFade);
            hpFade.color = hpFaded;
        }

        if (collision.tag == "Protector")
        {
            audioSource.clip = audClip[0];
            audioSource.Play();
            healthPoint -= damage[3];

            if (isDead == false) gameManager.Score(hitScore);

            if (healthPoint <= 0)
            {
                healthPoint = 0;
            }

            if (onShock == true)
            {
                artificialIntelligent = true;
            }

            float fullHP = healthPoint / maxHealthPoint;
            var hpBar = healthBar.GetComponentInChildren<RectTransform>();
            Vector3 healthTake = new Vector3(fullHP, hpBar.localScale.y, hpBar.localScale.z);
            hpBar.localScale = healthTake;

            timeFade = 0.07f;
            colorFade = 0.6f;
            Color faded = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, colorFade);
            GetComponent<SpriteRenderer>().color = faded;

            SpriteRenderer hpFade = healthBar.GetComponentInChildren<SpriteRenderer>();
            Color hpFaded = new Color(hpFade.color.r, hpFade.color.g, hpFade.color.b, colorFade);
            hpFade.color = hpFaded;
        }

        if (collision.tag == "Player")
        {
            audioSource.clip = audClip[0];
            audioSource.Play();
            healthPoint -= damage[4];

            if (isDead == false) gameManager.Score(hitScore);

            if (healthPoint <= 0)
            {
                healthPoint = 0;
            }

            if (onShock == true)
            {
                artificialIntelligent = true;
            }

            float fullHP = healthPoint / maxHealthPoint;
            var hpBar = healthBar.GetComponentInChildren<RectTransform>();
            Vector3 healthTake = new Vector3(fullHP, hpBar.localScale.y, hpBar.localScale.z);
            hpBar.localScale = healthTake;

            timeFade = 0.07f;
            colorFade = 0.6f;
            Color faded = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, colorFade);
            GetComponent<SpriteRenderer>().color = faded;

            SpriteRenderer hpFade = healthBar.GetComponentInChildren<SpriteRenderer>();
            Color hpFaded = new Color(hpFade.color.r, hpFade.color.g, hpFade.color.b, colorFade);
            hpFade.color = hpFaded;
        }

        if (collision.tag == "TimeBomb")
        {
            audioSource.clip = audClip[0];
            audioSource.Play();
            // TimeBomb uses a fixed 25 damage instead of an entry from the damage array.
            healthPoint -= 25;

            if (isDead == false) gameManager.Score(hitScore);

            if (healthPoint <= 0)
            {
                healthPoint = 0;
            }

            if (onShock == true)
            {
                artificialIntelligent = true;
            }

            float fullHP = healthPoint / maxHealthPoint;
            var hpBar = healthBar.GetComponentInChildren<RectTransform>();
            Vector3 healthTake = new Vector3(fullHP, hpBar.localScale.y, hpBar.localScale.z);
            hpBar.localScale = healthTake;

            timeFade = 0.07f;
            colorFade = 0.6f;
            Color faded = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, colorFade);
            GetComponent<SpriteRenderer>().color = faded;

            SpriteRenderer hpFade = healthBar.GetComponentInChildren<SpriteRenderer>();
            Color hpFaded = new Color(hpFade.color.r, hpFade.color.g, hpFade.color.b, colorFade);
            hpFade.color = hpFaded;
        }

    }


}
