/*
 * Central game-state controller: a UI Toggle is the single pause switch, read every frame to set
 * Time.timeScale, the pause and play widgets and the music rotation. Score, high score and wave
 * are read from PlayerPrefs at Start and written back as they change, so a session resumes from
 * the stored values. Other scripts read isPaused and call Score and Level, while the player's
 * isDead flag drives the game-over objects and the banner ad. Retry and ResetLevel clear stored
 * progress, and UI handlers play a click from the first child's AudioSource before acting.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    ThePlayerScript thePlayerScript;
    IsBannerAds isBannerAds;
    bool adShowed;
    public TheSummoner theSummoner;
    AudioSource audSource;
    public AudioClip[] audClip;
    int clipIndex;
    public int maxClip;
    float clipTimer;

    public bool isPaused;
    public Toggle tog;
    public GameObject play;
    public GameObject paused;
    public GameObject pauseMenu;

    public int mainScore;
    public Text mainScoreText;

    public int highScore;
    public Text highScoreText, highScoreTextForMenu;
    public GameObject resetQuestion;

    public GameObject[] showOnGameOver;

    public GameObject Image_Start;
    public GameObject Button_Start;
    float startBG_Fade;
    bool started;


    public GameObject introduce;
    public GameObject vocalOn, vocalOff;
    bool vocalIsOn;

    public int mainLevel;
    public Text levelText;
    public Animator levelTextAnim;

	// Use this for initialization
	void Start () {

        // The toggle is on at launch, so the game starts paused with time frozen until StartGame
        // or Resume turns it off.
        tog.isOn = true;
        isPaused = tog.isOn;

        // A stored value wins when present; the inspector value is only the fallback.
        mainLevel = PlayerPrefs.GetInt("mainLevel", mainLevel);
        // Wave label: with maxLevel 10, waves 9 and above show Final and lower ones show Wave N.
        if (mainLevel >= theSummoner.maxLevel - 1)
        {
            levelText.text = "Final";
        }
        else
        {
            levelText.text = "Wave " + mainLevel;
        }
        levelTextAnim.Play("Text_Wave_Anim", -1, 0f);

        isBannerAds = GetComponentInChildren<IsBannerAds>();
        GameObject thePlayer = GameObject.FindWithTag("Player");
        thePlayerScript = thePlayer.GetComponent<ThePlayerScript>();

        mainScore = PlayerPrefs.GetInt("mainScore", mainScore);
        mainScoreText.text = "SCORE :" + mainScore;

        highScore = PlayerPrefs.GetInt("highScore", highScore);
        highScoreText.text = "HIGH SCORE :" + highScore;
        highScoreTextForMenu.text = highScoreText.text;

        Image_Start.SetActive(true);

        audSource = GetComponent<AudioSource>();
        // Integer Random.Range excludes its upper bound, so the index is 0 to maxClip - 1; maxClip
        // must not exceed the audClip length.
        clipIndex = Random.Range(0, maxClip);
        audSource.clip = audClip[clipIndex];
        audSource.Play();

	}

    void Update()
    {

        isPaused = tog.isOn;


        // During the start fade the toggle is forced off every frame and the start image's alpha
        // falls by deltaTime from 1, so the fade lasts about one second before both start objects
        // are hidden.
        if (started)
        {
            tog.isOn = false;
            isPaused = tog.isOn;
            startBG_Fade -= Time.deltaTime;
            Image_Start.GetComponent<Image>().color = new Color(1f, 1f, 1f, startBG_Fade);
            if (startBG_Fade <= 0f)
            {
                started = false;
                Image_Start.SetActive(false);
                Button_Start.SetActive(false);
            }
        }

        // While the introduce panel is open, isPaused reads true for other scripts, but timeScale
        // below still follows the toggle alone.
        if(!introduce.activeInHierarchy){
            isPaused = tog.isOn;
        }else{
            isPaused = true;   
        }

        if (tog.isOn == false)
        {
            Time.timeScale = 1f;
            play.SetActive(false);
            pauseMenu.SetActive(false);
            paused.SetActive(true);

            // Music switches to a random clip after every 15 seconds of unpaused play; the same
            // clip can be picked again.
            clipTimer += Time.deltaTime;
            if(clipTimer >= 15f){
                clipIndex = Random.Range(0, maxClip);
                clipTimer = 0f;
                audSource.clip = audClip[clipIndex];
                audSource.Play();
            }
        }

        else if (tog.isOn == true)
        {
            Time.timeScale = 0f;
            play.SetActive(true);
            pauseMenu.SetActive(true);
            paused.SetActive(false);
            // Setting the timer to 15 makes the first unpaused frame after a pause pick and start
            // a new clip at once.
            clipTimer = 15f;
            audSource.Pause();
        }

        if (thePlayerScript.isDead == true)
        {
            // adShowed latches the banner state so ShowBanner and HideBanner run only on the
            // change into or out of death, while the game-over objects are set every frame.
            if (adShowed == false)
            {
                adShowed = true;
                isBannerAds.ShowBanner();
            }
            foreach(GameObject go in showOnGameOver){
                go.SetActive(true);
            }
        }
        else
        {
            if (adShowed == true)
            {
                adShowed = false;
                isBannerAds.HideBanner();
            }
           foreach(GameObject go in showOnGameOver){
                go.SetActive(false);
           }
        }
    }

    public void Score(int score)
    {
        mainScore += score;
        mainScoreText.text = "SCORE :" + mainScore;
        Debug.Log("Score : " + mainScore);
       
        // The high score follows the score only while the player lives and is saved at once; a tie
        // also rewrites it.
        if (mainScore >= highScore && thePlayerScript.isDead == false)
        {
            highScore = mainScore;
            highScoreText.text = "HIGH SCORE :" + highScore;
            PlayerPrefs.SetInt("highScore", highScore);
        }

        // The running score is written to PlayerPrefs only when a Boss-tagged object is found
        // whose TheEnemyScript reports dead while the player lives.
        GameObject boss = GameObject.FindWithTag("Boss");
        if(boss != null){
            if(boss.GetComponent<TheEnemyScript>().isDead == true 
               && thePlayerScript.isDead == false){
                PlayerPrefs.SetInt("mainScore", mainScore);
                Debug.Log("mainScore is Saved " + mainScore);
            }
        }
    }

    /// <summary>
    /// Restores a fresh run: zeroes score and wave in memory and PlayerPrefs, refills the player's
    /// health, sets chance to 1 and the protector timer to its full duration, moves the player to
    /// the start point and removes all Monster, Boss, Bullet, EnemyBullet and EnemyBulletBig
    /// objects.
    /// </summary>
    public void Retry()
    {
        thePlayerScript.CheckConnection();
        
        AudioSource audSource = transform.GetChild(0).GetComponent<AudioSource>();
        audSource.Play();
        
        mainScore = 0;
        PlayerPrefs.SetInt("mainScore", mainScore);
        mainScoreText.text = "SCORE :" + mainScore;

        thePlayerScript.isDead = false;
        thePlayerScript.healthPoint = thePlayerScript.maxHealthPoint;
        PlayerPrefs.SetFloat("Player_healthPoint", thePlayerScript.healthPoint);
        thePlayerScript.chance = 1;
        PlayerPrefs.SetInt("chance", thePlayerScript.chance);
        thePlayerScript.button_Revive.SetActive(true);
        thePlayerScript.protectorTimer = thePlayerScript.protectorDuration;
        PlayerPrefs.SetFloat("Player_protectorTimer", thePlayerScript.protectorTimer);
        thePlayerScript.transform.position = new Vector3(0f, -2.7f, 0f);

        CameraScript camScript = GameObject.FindWithTag("MainCamera").GetComponent<CameraScript>();
        camScript.playerDead = false;
        

        mainLevel = 0;
        levelText.text = "Wave " + mainLevel;
        levelTextAnim.Play("Text_Wave_Anim", -1, 0f);

        PlayerPrefs.SetInt("mainLevel", mainLevel);

        GameObject[] monsterDestroyer = GameObject.FindGameObjectsWithTag("Monster");
        foreach(GameObject monster in monsterDestroyer){
            Destroy(monster);
        }

        GameObject[] bossDestroyer = GameObject.FindGameObjectsWithTag("Boss");
        foreach (GameObject boss in bossDestroyer)
        {
            Destroy(boss);
        }

        GameObject[] bulletDestroyer = GameObject.FindGameObjectsWithTag("Bullet");
        foreach (GameObject bullet in bulletDestroyer)
        {
            Destroy(bullet);
        }

        GameObject[] bulletEnemyDestroyer = GameObject.FindGameObjectsWithTag("EnemyBullet");
        foreach (GameObject bullet in bulletEnemyDestroyer)
        {
            Destroy(bullet);
        }

        GameObject[] bulletEnemyBSDestroyer = GameObject.FindGameObjectsWithTag("EnemyBulletBig");
        foreach (GameObject bullet in bulletEnemyBSDestroyer)
        {
            Destroy(bullet);
        }

        // FindWithTag returns a single object, so at most one TimeBomber is removed.
        GameObject bombDestroyer = GameObject.FindWithTag("TimeBomber");
        Destroy(bombDestroyer);
    }

    public void Resume()
    {
        tog.isOn = false;
        AudioSource audSource = transform.GetChild(0).GetComponent<AudioSource>();
        audSource.Play();
    }

    public void StartGame()
    {
        // StartGame only arms the fade; Update performs the unpause and hides the start screen
        // when the alpha reaches 0.
        startBG_Fade = 1f;
        started = true;
        AudioSource audSource = transform.GetChild(0).GetComponent<AudioSource>();
        audSource.Play();
        Button_Start.SetActive(false);
    }

    public void ShareOnFacebook()
    {
        AudioSource audSource = transform.GetChild(0).GetComponent<AudioSource>();
        audSource.Play();
        Application.OpenURL("https://web.facebook.com/dalviViaGames/");
    }

    public void ResetQuestion_NO()
    {
        AudioSource audSource = transform.GetChild(0).GetComponent<AudioSource>();
        audSource.Play();
        resetQuestion.SetActive(false);
    }

    public void ResetQuestion_YES()
    {
        AudioSource audSource = transform.GetChild(0).GetComponent<AudioSource>();
        audSource.Play();
        // Confirming the reset runs the full Retry before closing the dialog.
        Retry();
        resetQuestion.SetActive(false);
    }

    public void ShowResetQuestion()
    {
        AudioSource audSource = transform.GetChild(0).GetComponent<AudioSource>();
        audSource.Play();
        resetQuestion.SetActive(true);
    }

    /// <summary>
    /// Passing true mutes all audio through the global listener volume and shows vocalOff; false
    /// restores volume 1 and shows vocalOn.
    /// </summary>
    public virtual void Vocal(bool IsOn){
        vocalIsOn = IsOn;
        if (vocalIsOn == true)
        {
            AudioListener.volume = 0f;
            vocalOn.SetActive(false);
            vocalOff.SetActive(true);
        }
        else if (vocalIsOn == false)
        {
            AudioListener.volume = 1f;
            vocalOn.SetActive(true);
            vocalOff.SetActive(false);
        }
    }

    public void OnApplicationQuit()
    {
        AudioSource audSource = transform.GetChild(0).GetComponent<AudioSource>();
        audSource.Play();
        Application.Quit();
    }

    public void CountMonsters(){
        GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
        for (int i = 0; i < monsters.Length; i++){
            Debug.Log("Monster : " + i);
        }
    }

    /// <summary>
    /// Waves advance only while the player lives; the new value is saved at once and the label uses
    /// the same Final threshold as Start, without replaying its animation.
    /// </summary>
    public void Level(int lv){
        if(thePlayerScript.isDead == false){
            mainLevel += lv;
            PlayerPrefs.SetInt("mainLevel", mainLevel);
            if (mainLevel >= theSummoner.maxLevel - 1)
            {
                levelText.text = "Final";
            }
            else
            {
                levelText.text = "Wave " + mainLevel;
            }
        }
    }

    /// <summary>
    /// Unlike Retry, clears only wave and score, leaving the player and scene objects as they are.
    /// </summary>
    public void ResetLevel(){
        mainLevel = 0;
        levelText.text = "Wave " + mainLevel;
        PlayerPrefs.SetInt("mainLevel", mainLevel);

        mainScore = 0;
        PlayerPrefs.SetInt("mainScore", mainScore);
        mainScoreText.text = "SCORE :" + mainScore;
    }

    public void OpenIntroduce()
    {
        introduce.SetActive(true);
    }

    public void CloseIntroduce()
    {
        introduce.SetActive(false);
    }
}
