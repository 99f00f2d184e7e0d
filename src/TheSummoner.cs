/*
 * Spawns the prefab for the GameManager's current level every reTimer seconds, but only while the
 * game is unpaused, the player is alive and no object tagged Boss exists. When the level reaches
 * the end of the monster array, it resets the level to 0 before spawning.
 */
using UnityEngine;

public class TheSummoner : MonoBehaviour
{
    private GameManager gameManager;
    private ThePlayerScript thePlayerScript;
    public float sumTimer;
    public float reTimer;
    public GameObject[] monster;
    private Vector3 vec3;
    public float y;
    private float randomX;
    public bool doRandomX;
    private int level;

    [HideInInspector] public int maxLevel;
	// Use this for initialization
	void Start ()
    {
        GameObject gameMainController = GameObject.FindWithTag("GameController");
        gameManager = gameMainController.GetComponent<GameManager>();

        GameObject thePlayer = GameObject.FindWithTag("Player");
        thePlayerScript = thePlayer.GetComponent<ThePlayerScript>();

        vec3 = new Vector3(transform.position.x, transform.position.y + y, transform.position.z);
        sumTimer = reTimer;
       
        //counting array
        for (int x = 0; x <= monster.Length; ++x)
        {
            // The loop runs up to x = monster.Length, so maxLevel ends equal to the array length,
            // for example 5 for five prefabs.
            maxLevel = x;
        }
	}
	
	// Update is called once per frame
	void Update () {
        //finding Boss
        GameObject boss = GameObject.FindWithTag("Boss");



        //do random Position X
        if (doRandomX)
        {
            // Integer Range excludes its upper bound, so the spawn x is one of -3, -2, -1, 0, 1 or
            // 2.
            randomX = Random.Range(-3,3);
            vec3 = new Vector3(randomX, transform.position.y + y, transform.position.z);
        }


        //ping Boss
        if (gameManager.isPaused == false 
            && thePlayerScript.isDead == false
            && boss == null)
        {
            sumTimer -= Time.deltaTime;
            if(sumTimer <= 0)
            {
                // Wrapping at maxLevel keeps monster[level] in range; with five prefabs, level 5
                // goes back to 0.
                if(gameManager.mainLevel >= maxLevel)
                {
                    Debug.Log("Congratulation! You are Cleared All Wave!");
                    gameManager.mainLevel = 0;
                    gameManager.Level(0);
                }

                level = gameManager.mainLevel;
                sumTimer = reTimer;
                Instantiate(monster[level], vec3, transform.rotation);
            }
        }
    }

    public void GameReset()
    {
        sumTimer = reTimer;
    }
}
