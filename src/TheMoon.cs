/*
 * Makes this object follow its parent. Unless the game is paused or the player is dead, it moves
 * toward the parent's position at 1.5 units per second and spins by rotSpeed degrees per second.
 */
using UnityEngine;

public class TheMoon : MonoBehaviour
{
    private GameManager gameManager;
    private ThePlayerScript thePlayerScript;

    public float rot;
    public float rotSpeed;
    // Use this for initialization
    void Start()
    {
        GameObject gameObjectManager = GameObject.FindWithTag("GameController");
        gameManager = gameObjectManager.GetComponent<GameManager>();

        GameObject playerGameObject = GameObject.FindWithTag("Player");
        thePlayerScript = playerGameObject.GetComponent<ThePlayerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        Transform enemyTransform = transform.parent.transform;

        if (thePlayerScript.isDead == false && gameManager.isPaused == false)
        {
            gameObject.GetComponent<Rigidbody2D>().transform.position = Vector2.MoveTowards(transform.position, enemyTransform.transform.position, Time.deltaTime * 1.5f);

            // rot accumulates without bound; Quaternion.Euler accepts any angle.
            rot = rot + (rotSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Euler(0, 0, rot);
        }
    }
}
