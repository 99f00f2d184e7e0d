/*
 * Drives the player ship. Start picks stats from network reachability, bumps a play counter in
 * PlayerPrefs and restores saved health and shield time. Update then clamps health, shows or hides
 * the dead look, moves and bounds the ship from the virtual pad, and runs every countdown: fire
 * delay, muzzle shine, missile, shield, rage, hit grace and hit flash. RapidFire, Missile and
 * Revive are public entry points that check and reset those timers, while OnTriggerEnter2D
 * subtracts damage or applies potions. isDead is set only in Update, so a lethal hit takes full
 * visual effect on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class ThePlayerScript : MonoBehaviour
{

    private GameManager gameManager;
    public Animator anim;
    public Virtual_Ped virtualPed;
    public float movementSpeed;
    public float maxHealthPoint;
    public float healthPoint;
    public Slider healthBar;
    public bool isDead;
    public GameObject explosion;
    /// <summary>
    /// Damage per source tag, indexed 0 Monster, 1 EnemyBullet, 2 Boss, 3 EnemyBulletBig, 4
    /// BossBodyAttack or BossMissile, 5 TimeBomb or Meteor, so it needs at least six entries.
    /// </summary>
    public float[] damage;

    /// <summary>
    /// Muzzle flash objects; RapidFire and Update touch only elements 0 and 1, while the death and
    /// revive loops walk the whole array.
    /// </summary>
    public GameObject[] shine;
    /// <summary>
    /// Alpha of the muzzle shine; RapidFire sets it to 0.4 and Update raises it by 3 per second, so
    /// the flash lasts (1 - 0.4) / 3 = 0.2 s before the shine objects are switched off.
    /// </summary>
    private float shineTransparent;

    public GameObject[] theBullet;
    /// <summary>
    /// Seconds left before RapidFire may shoot again; counts down in Update and is reloaded from
    /// bulletReTimer on each shot.
    /// </summary>
    private float bulletDelay;
    public float bulletReTimer;
    /// <summary>
    /// Normal fire interval, kept so Update can restore bulletReTimer after rage forces it to 0.02.
    /// </summary>
    private float bulletReTimerOld;
    public AudioClip[] audioClip;
    private AudioSource audioSource;

    public GameObject holeL, holeR;
    public GameObject[] assFire;
    public GameObject heal;

    public GameObject protector;
    public float protectorDuration;
    public float protectorTimer;

    public GameObject rage;
    public float rageDuration;
    public float rageTimer;
    public float rageBullet;
    public float rageMissile;

    public GameObject theMissile;
    public float missileCooldownDuration;
    /// <summary>
    /// Static, so one cooldown is shared by every instance of this class; Start resets it to the
    /// full duration.
    /// </summary>
    public static float missileCooldownTimer;
    public Slider slider;

    private GameObject player;
    /// <summary>
    /// Blue and alpha of the hit flash: 0.5 right after a non-lethal hit, 1 once timeFade runs out.
    /// </summary>
    private float colorFade;
    private float timeFade;

    /// <summary>
    /// Grace time after a hit during which the trail collider on child 0 is disabled.
    /// </summary>
    private float getHitDelayTimer;
    public float getHitDelayDuration;
    public Image theHPbarImage;
    public Text TheHPText;

    /// <summary>
    /// Count of how many times Start has run, persisted under the gamePlayTime key.
    /// </summary>
    private int gamePlayTime;
    public GameObject button_Revive;
    /// <summary>
    /// Revives left; Start overwrites it from PlayerPrefs, with this inspector value as the default
    /// when the key is absent.
    /// </summary>
    public int chance = 1;

    /// <summary>
    /// Stats applied by CheckConnection when a network is reachable; oldHealth and oldReTimerBullet
    /// are the offline values.
    /// </summary>
    public float connectedExtraHealth;
    public float connectedExtraReBulletSpeed;
    public float oldHealth;
    public float oldReTimerBullet;

    // Use this for initialization
    void Start ()
    {
        // Must run before the health setup below, because it chooses maxHealthPoint and the fire
        // interval that healthPoint and bulletReTimerOld are taken from.
        CheckConnection();

        // เปิด แพทานว่า ยังไม่ตาย
        isDead = false; //แพทานว่า ยังไม่ตาย

        // รับค่าโอกาสชุบชีวิต
        chance = PlayerPrefs.GetInt("chance", chance);

        // Needs an object tagged GameController with a GameManager, or the next line throws.
        GameObject gameMainController = GameObject.FindWithTag("GameController");
        gameManager = gameMainController.GetComponent<GameManager>();

        gamePlayTime = PlayerPrefs.GetInt("gamePlayTime", gamePlayTime);
        // Incremented before the checks, so the very first play sees 1; plays 1 to 3 show the
        // intro and later ones hide it.
        gamePlayTime += 1;
        PlayerPrefs.SetInt("gamePlayTime", gamePlayTime);
        Debug.Log("Game Play Time " + gamePlayTime);

        if(gamePlayTime <= 3)
        {
            gameManager.introduce.SetActive(true);
        }
        else
        {
            gameManager.introduce.SetActive(false);
        }

        // After the increment this holds whenever the stored count was not negative, so the ship
        // starts with full health and a full shield.
        if(gamePlayTime >= 1)
        {
            healthPoint = maxHealthPoint; //แพทาน ฟุลเลือด
            protectorTimer = protectorDuration; // เปิด นักเวทย์กำบัง
        }

        // From the second play on, saved values replace the fresh ones; a missing key keeps the
        // full health and shield set just above.
        if (gamePlayTime >= 2)
        {
            healthPoint = PlayerPrefs.GetFloat("Player_healthPoint", healthPoint); //คงเหลือของเลือด ก่อนจบเกม
            protectorTimer = PlayerPrefs.GetFloat("Player_protectorTimer", protectorTimer); //คงเหลือ นักเวทย์กำบัง ก่อนจบเกม
        }
        

        // Same value CheckConnection already stored; it is the interval that Update restores once
        // rage ends.
        bulletReTimerOld = bulletReTimer; //เวลารัวปกติ
        // Starts the missile on a full cooldown, so Missile does nothing until that many seconds
        // of unpaused, alive play have passed.
        missileCooldownTimer = missileCooldownDuration;//เป็นตัวรีไทม์ ของ นิวเคลียร์ มีไว้เคลียร์ค่าด้วย

        player = this.gameObject;//ของแพทาน
        audioSource = GetComponent<AudioSource>();//เอาเสียงมาเป็นของตัวแพทาน
    }

    void Update ()
    {
        //ฉากหลังเลือด
        healthBar.value = healthPoint;
        // Shows raw floats, for example 75/100 when healthPoint is 75.
        TheHPText.text = healthPoint + "/" + maxHealthPoint;
        healthBar.maxValue = maxHealthPoint;

        // Runs every frame while health is at or below 0: it clamps health, saves health and
        // score, and hides the collider, sprite, exhaust and shine renderers.
        if (healthPoint <= 0)
        {
            healthPoint = 0; //ไม่ให้เลือดติดลบ

            isDead = true; //แพทาน ตาย
            PlayerPrefs.SetFloat("Player_healthPoint" ,healthPoint);
            PlayerPrefs.SetInt("mainScore" ,gameManager.mainScore);
            GetComponent<PolygonCollider2D>().enabled = !isDead;
            GetComponent<SpriteRenderer>().enabled = !isDead;
            for(int i = 0; i < assFire.Length; i++)
            {
                assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
            }
            for (int i = 0; i < shine.Length; i++)
            {
                shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
            }
            
        }

        // Caps overheal from the health potion one frame after it is picked up.
        if(healthPoint >= maxHealthPoint)
        {
            healthPoint = maxHealthPoint; //ไม่ให้เลือดเพิ่มเกิน
        }

        // After Revive clears isDead, this re-enables the renderers each frame; health between 0
        // and 1 triggers neither this branch nor the death branch.
        if (healthPoint >= 1)//แพทาน เกิด
        {
            GetComponent<PolygonCollider2D>().enabled = !isDead;
            GetComponent<SpriteRenderer>().enabled = !isDead;
            for (int i = 0; i < assFire.Length; i++)
            {
                assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
            }
            for (int i = 0; i < shine.Length; i++)
            {
                shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
            }
        }

        // Everything below freezes while dead or paused, including all countdowns, so shield and
        // rage time is not spent during a pause.
        if (isDead == false && gameManager.isPaused == false)
        {
            // Moves by pad axis times movementSpeed each frame without Time.deltaTime, so distance
            // per second follows the frame rate.
            transform.Translate(new Vector3(virtualPed.Horizontal() * movementSpeed, virtualPed.Vertical() * movementSpeed, 0));
            // Keeps the ship within x -3..3 and y -2.7..4 in world units.
            if(player.transform.position.x >= 3)
            {
                player.transform.position = new Vector3(3, transform.position.y, transform.position.z);
            }
            if (player.transform.position.x <= -3)
            {
                player.transform.position = new Vector3(-3, transform.position.y, transform.position.z);
            }
            if (player.transform.position.y >= 4)
            {
                player.transform.position = new Vector3(transform.position.x, 4, transform.position.z);
            }
            if (player.transform.position.y <= -2.7f)
            {
                player.transform.position = new Vector3(transform.position.x, -2.7f, transform.position.z);
            }

            // colorFade starts at 0, so on the first frame this sets blue and alpha to 1. After a
            // hit it waits out the 0.08 s timeFade, then restores the sprite's blue and alpha and
            // the health bar image's alpha.
            if (colorFade <= 0.5f) //แพทาน ผื่อมาเฉดคืน 
            {
                if (timeFade >= 0)
                {
                    timeFade -= Time.deltaTime;
                }
                if (timeFade <= 0)
                {
                    colorFade = 1;
                    Color color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, colorFade, colorFade);
                    GetComponent<SpriteRenderer>().color = color;
                    theHPbarImage.color = new Color(theHPbarImage.color.r, theHPbarImage.color.g, theHPbarImage.color.b, colorFade);
                }
            }

            // Can fall slightly below 0; RapidFire accepts any value at or below 0.
            if (bulletDelay >= 0)//ดีเลย์ รัว
            {
                bulletDelay -= Time.deltaTime;
            }
            // Fades the shine from 0.4 toward white and opaque; green, blue and alpha all follow
            // shineTransparent.
            if (shineTransparent <= 1)
            {
                shineTransparent += Time.deltaTime * 3;
                shine[0].GetComponent<SpriteRenderer>().color = new Color(1, shineTransparent, shineTransparent, shineTransparent); //ไฟ
                shine[1].GetComponent<SpriteRenderer>().color = new Color(1, shineTransparent, shineTransparent, shineTransparent); //ไฟ
            }
            if (shineTransparent >= 1)
            {
                shine[0].SetActive(false);                                 //ไฟ
                shine[1].SetActive(false);                                 //ไฟ
            }

            if (missileCooldownTimer >= 0)                                 //นิวเคลียร์ ระบบ ค่อยๆ คืน
            {
                missileCooldownTimer -= Time.deltaTime;
            }

            // While the timer is positive, the shield is shown and counts down; at 0 or below it
            // is hidden and the player collider is turned back on.
            if (protectorTimer <= 0)//นักเวทย์กำบัง ระบบ เปิด ปิด
            {
                protector.SetActive(false);
                GetComponent<PolygonCollider2D>().enabled = true;
            }
            else if (protectorTimer >= 0)
            {
                protectorTimer -= Time.deltaTime;
                // Alpha is the remaining fraction capped at 0.5. With a 10 s duration, 8 s left
                // gives 0.8, capped to 0.5, and 2 s left gives 0.2, so the shield fades only in
                // its last half.
                float protectorFade = protectorTimer / protectorDuration;
                if (protectorTimer / protectorDuration >= 0.5f)
                {
                    protectorFade = 0.5f;
                }
                SpriteRenderer protectorColor = protector.GetComponent<SpriteRenderer>();
                protectorColor.color = new Color(protectorColor.color.r, protectorColor.color.g, protectorColor.color.b, protectorFade);
                protector.SetActive(true);
            }

            // Rage forces a 0.02 s fire interval while the timer is at or above 0; the default 0
            // also passes, so rage is on for at least one frame unless the starting value is
            // negative.
            if (rageTimer >= 0)//ค่ายยา โกรธ
            {
                rageTimer -= Time.deltaTime;
                bulletReTimer = 0.02f;
                rage.SetActive(true);
            }
            else
            {
                // Restores the normal interval on every frame that rage is off.
                bulletReTimer = bulletReTimerOld;
                rage.SetActive(false);
            }

            // The trail collider on child 0 stays disabled until getHitDelayDuration has run out
            // after a hit; this needs a first child that carries a PolygonCollider2D.
            if (getHitDelayTimer >= 0)//หน่วงตาย
            {
                getHitDelayTimer -= Time.deltaTime;
                PolygonCollider2D trail = transform.GetChild(0).GetComponent<PolygonCollider2D>();
                trail.enabled = false;
            }
            else
            {
                PolygonCollider2D trail = transform.GetChild(0).GetComponent<PolygonCollider2D>();
                trail.enabled = true;
            }
        }

        //เปิดคำสั่ง ชุบชีวิต
        if(chance >= 1)
        {
            // Checked every frame, even while dead or paused, so the revive button shows whenever
            // at least one chance remains.
            button_Revive.SetActive(true);
        }
        if(chance <= 0)
        {
            button_Revive.SetActive(false);
        }
    }

    //ฟังก์ชั่น รัวกระสุน
    public void RapidFire()
    {
        // Fires only when the delay has run out, the player is alive and the game is not paused;
        // callers may invoke it every frame, since this gate sets the rate.
        if (bulletDelay <= 0 && isDead == false && gameManager.isPaused == false)
        {
            // Layer -1 lets the Animator find the layer holding GAnim, and normalized time 0
            // restarts the state on each shot.
            anim.Play("GAnim", -1, 0);
            // Takes the current interval, so under rage the next shot is allowed 0.02 s later.
            bulletDelay = bulletReTimer;
            shine[0].SetActive(true);
            shine[1].SetActive(true);
            shineTransparent = 0.4f;
            shine[0].GetComponent<SpriteRenderer>().color = new Color(1, 0.5f, 0.5f, shineTransparent);
            shine[1].GetComponent<SpriteRenderer>().color = new Color(1, 0.5f, 0.5f, shineTransparent);
            audioSource.clip = audioClip[0];
            audioSource.Play();
            Instantiate(theBullet[0], holeL.transform.position, holeL.transform.rotation);
            Instantiate(theBullet[0], holeR.transform.position, holeR.transform.rotation);
        }
    }

    //ฟังก์ชั่น นิวเคลียร์
    public void Missile()
    {
        // Same gate as RapidFire, but on the shared static cooldown.
        if (missileCooldownTimer <= 0 && isDead == false && gameManager.isPaused == false)
        {
            missileCooldownTimer = missileCooldownDuration;
            Instantiate(theMissile, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Harmful tags count only when the shield timer is at or below 0, while the potions below
    /// apply even under the shield. Each harmful tag plays hit sound 1, subtracts its damage entry,
    /// vibrates the device and, for all tags except TimeBomb and Meteor, starts the trail grace
    /// timer.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) //กระทบ
    {
        if(protectorTimer <= 0)
        {
            if (collision.tag == "Monster")
            {
                audioSource.clip = audioClip[1];
                audioSource.Play();
                healthPoint -= damage[0];
                Handheld.Vibrate();
                getHitDelayTimer = getHitDelayDuration;
                // isDead is still false here because only Update sets it, so these !isDead
                // assignments keep the renderers on until Update hides them next frame; the
                // explosion and the trail collider change right away.
                if (healthPoint <= 0)
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    GetComponent<PolygonCollider2D>().enabled = !isDead;
                    GetComponent<SpriteRenderer>().enabled = !isDead;
                    PolygonCollider2D trail = transform.GetChild(0).GetComponent<PolygonCollider2D>();
                    trail.enabled = false;
                    for (int i = 0; i < assFire.Length; i++)
                    {
                        assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                    for (int i = 0; i < shine.Length; i++)
                    {
                        shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                }
                else
                {
                    // A non-lethal hit makes the sprite half transparent with half its blue and
                    // dims the health bar; Update restores both after 0.08 s.
                    timeFade = 0.08f;
                    colorFade = 0.5f;
                    Color color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, colorFade, colorFade);
                    GetComponent<SpriteRenderer>().color = color;
                    theHPbarImage.color = new Color(theHPbarImage.color.r, theHPbarImage.color.g, theHPbarImage.color.b, colorFade);
                }
            }
            if (collision.tag == "EnemyBullet")
            {
                audioSource.clip = audioClip[1];
                audioSource.Play();
                healthPoint -= damage[1];
                Handheld.Vibrate();
                getHitDelayTimer = getHitDelayDuration;
                if (healthPoint <= 0)
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    GetComponent<PolygonCollider2D>().enabled = !isDead;
                    GetComponent<SpriteRenderer>().enabled = !isDead;
                    PolygonCollider2D trail = transform.GetChild(0).GetComponent<PolygonCollider2D>();
                    trail.enabled = false;
                    for (int i = 0; i < assFire.Length; i++)
                    {
                        assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                    for (int i = 0; i < shine.Length; i++)
                    {
                        shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                }
                else
                {
                    timeFade = 0.08f;
                    colorFade = 0.5f;
                    Color color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, colorFade, colorFade);
                    GetComponent<SpriteRenderer>().color = color;
                    theHPbarImage.color = new Color(theHPbarImage.color.r, theHPbarImage.color.g, theHPbarImage.color.b, colorFade);
                }
            }

            if (collision.tag == "Boss")
            {
                audioSource.clip = audioClip[1];
                audioSource.Play();
                healthPoint -= damage[2];
                Handheld.Vibrate();
                getHitDelayTimer = getHitDelayDuration;
                if (healthPoint <= 0)
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    GetComponent<PolygonCollider2D>().enabled = !isDead;
                    GetComponent<SpriteRenderer>().enabled = !isDead;
                    PolygonCollider2D trail = transform.GetChild(0).GetComponent<PolygonCollider2D>();
                    trail.enabled = false;
                    for (int i = 0; i < assFire.Length; i++)
                    {
                        assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                    for (int i = 0; i < shine.Length; i++)
                    {
                        shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                }
                else
                {
                    timeFade = 0.08f;
                    colorFade = 0.5f;
                    Color color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, colorFade, colorFade);
                    GetComponent<SpriteRenderer>().color = color;
                    theHPbarImage.color = new Color(theHPbarImage.color.r, theHPbarImage.color.g, theHPbarImage.color.b, colorFade);
                }
            }

            if (collision.tag == "EnemyBulletBig")
            {
                audioSource.clip = audioClip[1];
                audioSource.Play();
                healthPoint -= damage[3];
                Handheld.Vibrate(); 
                getHitDelayTimer = getHitDelayDuration;
                if (healthPoint <= 0)
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    GetComponent<PolygonCollider2D>().enabled = !isDead;
                    GetComponent<SpriteRenderer>().enabled = !isDead;
                    PolygonCollider2D trail = transform.GetChild(0).GetComponent<PolygonCollider2D>();
                    trail.enabled = false;
                    for (int i = 0; i < assFire.Length; i++)
                    {
                        assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                    for (int i = 0; i < shine.Length; i++)
                    {
                        shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                }
                else
                {
                    timeFade = 0.08f;
                    colorFade = 0.5f;
                    Color color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, colorFade, colorFade);
                    GetComponent<SpriteRenderer>().color = color;
                    theHPbarImage.color = new Color(theHPbarImage.color.r, theHPbarImage.color.g, theHPbarImage.color.b, colorFade);
                }
            }

            if (collision.tag == "BossBodyAttack" || collision.tag == "BossMissile")
            {
                audioSource.clip = audioClip[1];
                audioSource.Play();
                healthPoint -= damage[4];
                Handheld.Vibrate();
                getHitDelayTimer = getHitDelayDuration;
                if (healthPoint <= 0)
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    GetComponent<PolygonCollider2D>().enabled = !isDead;
                    GetComponent<SpriteRenderer>().enabled = !isDead;
                    PolygonCollider2D trail = transform.GetChild(0).GetComponent<PolygonCollider2D>();
                    trail.enabled = false;
                    for (int i = 0; i < assFire.Length; i++)
                    {
                        assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                    for (int i = 0; i < shine.Length; i++)
                    {
                        shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                }
                else
                {
                    timeFade = 0.08f;
                    colorFade = 0.5f;
                    Color color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, colorFade, colorFade);
                    GetComponent<SpriteRenderer>().color = color;
                    theHPbarImage.color = new Color(theHPbarImage.color.r, theHPbarImage.color.g, theHPbarImage.color.b, colorFade);
                }
            }
            // Unlike the other harmful tags, this one leaves getHitDelayTimer unchanged.
            if (collision.tag == "TimeBomb" || collision.tag == "Meteor")
            {
                audioSource.clip = audioClip[1];
                audioSource.Play();
                healthPoint -= damage[5];
                Handheld.Vibrate();
                if (healthPoint <= 0)
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    GetComponent<PolygonCollider2D>().enabled = !isDead;
                    GetComponent<SpriteRenderer>().enabled = !isDead;
                    PolygonCollider2D trail = transform.GetChild(0).GetComponent<PolygonCollider2D>();
                    trail.enabled = false;
                    for (int i = 0; i < assFire.Length; i++)
                    {
                        assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                    for (int i = 0; i < shine.Length; i++)
                    {
                        shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
                    }
                }
                else
                {
                    timeFade = 0.08f;
                    colorFade = 0.5f;
                    Color color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, colorFade, colorFade);
                    GetComponent<SpriteRenderer>().color = color;
                    theHPbarImage.color = new Color(theHPbarImage.color.r, theHPbarImage.color.g, theHPbarImage.color.b, colorFade);
                }
            }
        }
        if (collision.tag == "PotionHealth")
        {
            heal.GetComponent<Animator>().Play("HealEffectAnim", -1, 0);
            heal.GetComponent<ParticleSystem>().Play();
            heal.GetComponent<AudioSource>().Play();
            // Heals a tenth of max health, for example 10 out of 100; Update clamps any excess.
            healthPoint += (maxHealthPoint / 10);
        }
        if (collision.tag == "PotionProtector")
        {
            // Refills the shield, so the harmful tags above are ignored until it runs out.
            protectorTimer = protectorDuration;
        }
        if (collision.tag == "PotionRage")
        {
            // Update forces the 0.02 s fire interval until this timer drops below 0.
            rageTimer = rageDuration;
        }
    }

    /// <summary>
    /// Spends one chance, saves the remaining count, and brings the player back at full health with
    /// a full shield; with 0 chances it only hides the button, and a negative count changes
    /// nothing.
    /// </summary>
    public void Revive()
    {
        if(chance >= 1)
        {
            button_Revive.SetActive(false);
            protectorTimer = protectorDuration;
            chance -=1;
            PlayerPrefs.SetInt("chance" ,chance);
            healthPoint = maxHealthPoint;
            isDead = false;
            // Re-enables the collider and renderers at once instead of waiting for Update's health
            // check.
            GetComponent<PolygonCollider2D>().enabled = !isDead;
            GetComponent<SpriteRenderer>().enabled = !isDead;
            for (int i = 0; i < assFire.Length; i++)
            {
                assFire[i].GetComponent<SpriteRenderer>().enabled = !isDead;
            }
            for (int i = 0; i < shine.Length; i++)
            {
                shine[i].GetComponent<SpriteRenderer>().enabled = !isDead;
            }
            Debug.Log("You Are Live! " + chance);
        }
        else if (chance == 0)
        {
            button_Revive.SetActive(false);
        }
        
    }

    /// <summary>
    /// Any reachable network, carrier or local, counts as connected. It sets the maximum, not the
    /// current health, so calling it later changes the cap without healing.
    /// </summary>
    public void CheckConnection()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            bulletReTimer = connectedExtraReBulletSpeed;
            bulletReTimerOld = connectedExtraReBulletSpeed;
            maxHealthPoint = connectedExtraHealth;
            Debug.Log("Connected!");
        }
        else
        {
            bulletReTimer = oldReTimerBullet;
            bulletReTimerOld = oldReTimerBullet;
            maxHealthPoint = oldHealth;
            Debug.Log("Disconnected");
        }
    }
}
