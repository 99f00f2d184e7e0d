/*
 * Plays a hit sound, spawns an optional hit effect and can restart an animation on the first child
 * when a trigger contact carries one of the configured tags.
 */
using UnityEngine;

public class ColliderEffect : MonoBehaviour {

    public GameObject hitEffect;
    AudioSource audSource;
    public bool isEffectInParent;

    public string[] targetCollision;

    void OnTriggerEnter2D(Collider2D collision){
        // Six tags are compared, so targetCollision needs at least six entries; the AudioSource is
        // looked up again on each matching contact.
        if(collision.tag == targetCollision[0] || collision.tag == targetCollision[1]
           || collision.tag == targetCollision[2] || collision.tag == targetCollision[3]
           || collision.tag == targetCollision[4] || collision.tag == targetCollision[5]){
            audSource = gameObject.GetComponent<AudioSource>();
            audSource.Play();
            if (hitEffect != null)
            {
                Instantiate(hitEffect, transform.position, transform.rotation);

            }

            if (isEffectInParent)
            {
                // Layer -1 and normalized time 0 restart ProtectorEffect from its beginning even
                // if it is already playing.
                transform.GetChild(0).GetComponent<Animator>().Play("ProtectorEffect", -1, 0f);
            }
        }
    }
}
