/*
 * Implements a timed bomb that tracks nearby objects tagged "PhysicsObject" and later damages them
 * and pushes them away. Start sizes the trigger circle to range, and the two trigger callbacks
 * keep items in step with what overlaps it. TriggerDetonate plays the "Detonate" animation and
 * waits one clip length in WaitAndDetonate before damaging and pushing every tracked item.
 * Detonate then plays "Explosion", and WaitAndDestroy disables the animator and destroys the bomb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    /// <summary>
    /// Force magnitude of the push; the direction is normalized, so distance does not change it.
    /// </summary>
    public int strength = 200;
    /// <summary>
    /// Copied into the collider radius only in Start, so later changes do not resize the trigger.
    /// </summary>
    public float range;
    public float DetTime;
    public float ExploTime;
    public Animator animator;
    public Animation bombAnim;
    /// <summary>
    /// Objects tagged "PhysicsObject" that currently overlap the trigger circle.
    /// </summary>
    public List<GameObject> items = new List<GameObject>();
    CircleCollider2D circleCol;
    IEnumerator coroutine;

    // Start is called before the first frame update
    void Start()
    {
        // Needs a CircleCollider2D on the same object, or the next line throws.
        circleCol = GetComponent<CircleCollider2D>();
        circleCol.radius = range; 
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PhysicsObject")
        {
            // One entry is added per enter event, and the Remove on exit takes away one matching
            // entry.
            items.Add(collision.gameObject);
        }
       
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PhysicsObject")
        {
            items.Remove(collision.gameObject);
            
        }
    }

    void TriggerDetonate()
    {
        animator.SetTrigger("Detonate");
        // The Inspector value is overwritten with the clip length, so a 1.2 s clip means a 1.2 s
        // wait.
        DetTime = bombAnim.clip.length; 
        StartCoroutine(WaitAndDetonate(DetTime));
    }

    IEnumerator WaitAndDetonate(float waitTime)
    {
        while (true)
        {
         
            yield return new WaitForSeconds(waitTime);
            // The one-item and many-item branches do the same per-item work; with no items the
            // bomb goes straight to Detonate.
            if (items.Count > 1)
            {
                // For each item in range: it is damaged, then pushed straight away from the bomb
                // with a force of strength. The bomb detonates once, after the loop.
                foreach (GameObject item in items)
                {

                    item.GetComponent<Item>().DamageItem();
                    // Worked example: an item at (3,4) with the bomb at the origin gives direction
                    // (0.6,0.8), and a strength of 200 gives force (120,160).
                    Vector2 objectPosition = item.transform.position - gameObject.transform.position;
                    objectPosition.Normalize();
                    // Items without a Rigidbody2D are still damaged but not pushed.
                    if (item.GetComponent<Rigidbody2D>() != null)
                    {
                        item.GetComponent<Rigidbody2D>().AddForce(objectPosition * strength);
                    }
                }
                Detonate();
            }
            else if (items.Count == 1)
            {
                GameObject item = items[0];
                item.GetComponent<Item>().DamageItem();
                Vector2 objectPosition = item.transform.position - gameObject.transform.position;
                objectPosition.Normalize();
                if (item.GetComponent<Rigidbody2D>() != null)
                {
                    item.GetComponent<Rigidbody2D>().AddForce(objectPosition * strength);
                }
                Detonate();
            }
            else if (items.Count == 0)
            {
                Detonate();
            }
        }    
    }

    void Detonate()
    {
        animator.SetTrigger("Explosion");
        // Destruction comes 0.4 s before the clip ends, so a 1.0 s clip destroys the bomb after
        // 0.6 s.
        ExploTime = bombAnim.clip.length - .4f;
        StartCoroutine(WaitAndDestroy(ExploTime));
    }

    IEnumerator WaitAndDestroy(float waitTime)
    {
        while (true)
        {
            yield return new WaitForSeconds(waitTime);
            // The animator is turned off before the object is destroyed at the end of the wait.
            animator.enabled = false;
            Destroy(gameObject);
        }    
    }

}
