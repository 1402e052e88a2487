/*
 * Switches an object's Rigidbody2D between two physics profiles, depending on whether it is below
 * the tabletop height that Game.Manager reports. Below that height it uses zero gravity and heavy
 * drag, so it stays where it lands; above it uses normal gravity and light drag. It also plays a
 * shared sound when the object crosses onto the table and another when it hits a "PhysicsObject".
 */
using UnityEngine;

public class DepthMover : MonoBehaviour
{
    [Header("On table setttings")]
    [SerializeField]
    private float tableGravity = 0;
    [Header("In air settings")]
    [SerializeField]
    private float defaultGravity = 5;
    [SerializeField]
    private float defaultLinearDrag = .2f;
    [SerializeField]
    private float defaultAngularDrag = .1f;
    [SerializeField]
    private float tableLinearDrag = 20;
    [SerializeField]
    private float tableAngularDrag = 15;

    [Header("Audio Variables")]
    [SerializeField]
    private bool onTable = true;
    private ItemAudioScript itemAudioScript;

    private Rigidbody2D rb;
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Every DepthMover shares the first ItemAudioScript found in the scene.
        itemAudioScript = FindObjectOfType<ItemAudioScript>();
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.tag == "PhysicsObject")
        {
			itemAudioScript.ItemReleaseCollide();
		}
    }
    // Update is called once per frame
    void Update()
    {

        if (transform.position.y < Game.Manager.GetTabletopPosition().y) // está na mesa
        {
            // The profile is rewritten every frame, not only on crossings, so Inspector edits take
            // effect at once.
            rb.gravityScale = tableGravity;
            rb.drag = tableLinearDrag;
            rb.angularDrag = tableAngularDrag;

            if (!onTable)
            {
                onTable = true;
                itemAudioScript.ItemReleaseTable();
            }
        }
        else  
        {
            rb.gravityScale = defaultGravity;
            rb.drag = defaultLinearDrag;
            rb.angularDrag = defaultAngularDrag;

            if (onTable)
            {
                onTable = false;
            }
        }
    }


}
