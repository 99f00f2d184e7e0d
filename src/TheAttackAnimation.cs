using UnityEngine;

public class TheAttackAnimation : MonoBehaviour {
    TheEnemyShooter theEnemyShooter;

    Animator anim;
    public string animClip;

	// Use this for initialization
	void Start () {

        theEnemyShooter = GetComponent<TheEnemyShooter>();
        anim = GetComponent<Animator>();

        anim.Play(animClip, -1, 1f);
	}

    // Update is called once per frame
    void Update()
    {

        // Restarts the attack clip as the shooter's timer nears zero, so it stays in step with
        // firing.
        if (theEnemyShooter.shootTimer <= 0.1f)
        {
            anim.Play(animClip, -1, 0f);
        }

    }

}
