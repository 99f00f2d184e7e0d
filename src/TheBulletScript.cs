/*
 * Moves a projectile each frame, removes it once it leaves the play area, and resolves its trigger
 * hits. Every shot moves along its local up axis, and also sideways when doRandom is set. A
 * missile also steers toward an object tagged priorityTrackName, or toward one tagged trackName
 * when no such object exists. A hit from a targetsTag tag costs one health point, and the other
 * listed tags remove the shot at once. Both kinds of hit report scoreAdd to the GameManager found
 * in Start.
 */
using UnityEngine;

public class TheBulletScript : MonoBehaviour
{
    private GameManager gameManager;
    public float maxHealthPoint;
    public float healthPoint;
    public float bulletSpeed;
    public float speedX;
    public bool doRandom;
    private int randomX;
    public GameObject theShine;
    public string[] targetTagInstanceDestroy;
    public string[] targetsTag;
    public bool isMonsterBullet;
    public float endDestroy;
    public bool isMissile;
    public float rot;
    public string trackName = "Monster";
    public string priorityTrackName = "Boss";
    public int scoreAdd;
    // Use this for initialization
    void Start()
    {
        GameObject gameObjectManager = GameObject.FindWithTag("GameController");
        gameManager = gameObjectManager.GetComponent<GameManager>();

        // Each shot starts at full health, so with maxHealthPoint 3 it absorbs two targetsTag hits
        // and is removed on the third.
        healthPoint = maxHealthPoint;

        // Random.Range with int bounds excludes the upper bound, so randomX is 0 or 1 and the
        // sideways direction is flipped half the time. This only matters when doRandom is set.
        randomX = Random.Range(0, 2);

        if (randomX == 1)
        {
            speedX = -speedX;
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        // While the game is paused the shot neither moves nor is removed at the bounds.
        if (!gameManager.isPaused)
        {
            if (!doRandom)
            {
                // Translate works in local space and is not scaled by Time.deltaTime. The shot
                // therefore moves bulletSpeed units per frame along its own up axis, which follows
                // its rotation.
                transform.Translate(new Vector3(0, bulletSpeed, 0));
            }
            else
            {
                transform.Translate(new Vector3(speedX, bulletSpeed, 0));
            }
            if (!isMissile)
            {
                // A y beyond ±endDestroy or an x beyond ±4 removes the shot. For example, with
                // endDestroy 6 a shot at y 6.1 is gone.
                if (transform.position.y >= endDestroy)
                {
                    Destroy(gameObject);
                }
                if (transform.position.y <= -endDestroy)
                {
                    Destroy(gameObject);
                }
                if (transform.position.x >= 4)
                {
                    Destroy(gameObject);
                }
                if (transform.position.x <= -4)
                {
                    Destroy(gameObject);
                }
            }
            else if (isMissile)
            {
                // The priority tag is looked up every frame, so a missile switches to such an
                // object as soon as one exists. It falls back to trackName when none is found, and
                // with neither it keeps only its Translate motion.
                GameObject priorityTrackObject = GameObject.FindWithTag(priorityTrackName);

                if (priorityTrackObject != null)
                {
                    // On top of the Translate step, the missile is pulled toward the target at 1.5
                    // units per second and turned to face it. Atan2 gives the world angle of the
                    // vector to the target and rot offsets it. With rot -90, a target straight
                    // above (90°) gives a rotation of 0.
                    gameObject.GetComponent<Rigidbody2D>().transform.position = Vector2.MoveTowards(transform.position, priorityTrackObject.transform.position, Time.deltaTime * 1.5f);
                    Vector3 vectorToTarget = priorityTrackObject.transform.position - transform.position;
                    float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg + rot;
                    transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                }

                if (priorityTrackObject == null)
                {
                    GameObject trackObject = GameObject.FindWithTag(trackName);
                    if (trackObject != null)
                    {
                        gameObject.GetComponent<Rigidbody2D>().transform.position = Vector2.MoveTowards(transform.position, trackObject.transform.position, Time.deltaTime * 1.5f);
                        Vector3 vectorToTarget = trackObject.transform.position - transform.position;
                        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg + rot;
                        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    }

                }

                // Missiles use the same bounds as plain shots, checked after the steering step.
                if (transform.position.y >= endDestroy)
                {
                    Destroy(gameObject);
                }
                if (transform.position.y <= -endDestroy)
                {
                    Destroy(gameObject);
                }
                if (transform.position.x >= 4)
                {
                    Destroy(gameObject);
                }
                if (transform.position.x <= -4)
                {
                    Destroy(gameObject);
                }
            }

        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        // targetsTag needs at least three entries and targetTagInstanceDestroy at least eight,
        // because fixed indexes are read on every trigger.
        if (collision.tag == targetsTag[0] || collision.tag == targetsTag[1] || collision.tag == targetsTag[2])
        {

            // Each matching hit costs exactly one point, and scoreAdd is reported on every such
            // hit, not only on the last one.
            healthPoint -= 1;

            if (healthPoint <= 0)
            {
                // Destroy is deferred until the end of the frame, so the shine effect can still be
                // placed at this transform afterwards.
                Destroy(gameObject);
                Instantiate(theShine, transform.position, transform.rotation);
            }

            gameManager.Score(scoreAdd);
        }

        // Meteor and TimeBomb always remove the shot, along with the eight listed tags. The three
        // checks are independent, so a tag that matches more than one of them scores once for each
        // match.
        if (collision.tag == targetTagInstanceDestroy[0] || collision.tag == targetTagInstanceDestroy[1]
               || collision.tag == targetTagInstanceDestroy[2] || collision.tag == targetTagInstanceDestroy[3]
              || collision.tag == targetTagInstanceDestroy[4] || collision.tag == targetTagInstanceDestroy[5]
              || collision.tag == targetTagInstanceDestroy[6]
              || collision.tag == "Meteor" || collision.tag == "TimeBomb" || collision.tag == targetTagInstanceDestroy[7])
        {
            Destroy(gameObject);
            Instantiate(theShine, transform.position, transform.rotation);

            gameManager.Score(scoreAdd);
        }

        // Protector stops only shots flagged isMonsterBullet.
        if (isMonsterBullet && collision.tag == "Protector")
        {
            Destroy(gameObject);
            Instantiate(theShine, transform.position, transform.rotation);

            gameManager.Score(scoreAdd);
        }

    }
}
