/*
 * Scrolls this object's material texture along Y by offsetSpeed per second while the game is
 * unpaused and the player alive, and holds it still otherwise.
 */
using UnityEngine;

public class TheBackgroundScript : MonoBehaviour {

    GameManager gameManager;
    ThePlayerScript thePlayerScript;
    float offset;
    public float offsetSpeed;
	// Use this for initialization
	void Start () {
        GameObject gameMainController = GameObject.FindWithTag("GameController");
        gameManager = gameMainController.GetComponent<GameManager>();
        GameObject thePlayer = GameObject.FindWithTag("Player");
        thePlayerScript = thePlayer.GetComponent<ThePlayerScript>();
	}
	
	// Update is called once per frame
	void Update () {
        if (gameManager.isPaused == false && thePlayerScript.isDead == false)
        {
            // The offset grows without wrapping; while timeScale is 0 the scaled deltaTime adds
            // nothing.
            offset += Time.deltaTime * offsetSpeed;
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, offset);
        }
	}
}
