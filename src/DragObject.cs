/*
 * Lets the player drag objects on the "DragableObject" layer with the left mouse button. On a
 * press it raycasts under the cursor, stores the top hit by sprite sorting order as
 * Game.Manager.CurrentlyHeldItem, and records the offset between the object and the cursor. While
 * held, "PhysicsObject" items are pulled toward the cursor by their TargetJoint2D, and
 * "StickyNote" items are moved directly. Releasing the button turns the joint off and clears the
 * held item, which DialogueSystem also reads and can clear.
 */
using UnityEngine;

public class DragObject : MonoBehaviour
{
    Camera mainCamera;
    Ray ray;
    /// <summary>
    /// Keeps the grab point fixed: an item at (2,1) grabbed with the cursor at (1.5,1) stores
    /// (0.5,0), so the item stays 0.5 to the right of the cursor.
    /// </summary>
    Vector2 mouseObjectOffset = Vector2.zero;
    /// <summary>
    /// The previous frame's normalized target, used to tilt the joint anchor.
    /// </summary>
    private Vector2 lastLoc;
    public float rotationMultiplier = .1f;
    private TargetJoint2D spring;

    void Start()
    {
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            // Finds 2D colliders along the cursor ray, on the draggable layer only.
            RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray, Mathf.Infinity, LayerMask.GetMask("DragableObject"));

            if (hits.Length != 0)
            {
                // With overlapping hits, the one with the highest sorting order is grabbed; of
                // equal orders, the later entry in the array.
                if (hits.Length > 1)
                {
                    int spriteDepth;
                    int firstLayer = 0;

                    // Objects without a SpriteRenderer count as -1, so they lose to any sprite
                    // with an order of 0 or more.
                    int lastSpriteDepth = GetSpriteDepth(hits[0].transform);

                    for (int i = 1; i < hits.Length; i++)
                    {
                        spriteDepth = GetSpriteDepth(hits[i].transform);
                        if (spriteDepth < lastSpriteDepth) continue;

                        firstLayer = i;

                        lastSpriteDepth = GetSpriteDepth(hits[i].transform);
                    }
                    Game.Manager.CurrentlyHeldItem = hits[firstLayer].transform.gameObject;

                    // ScreenToWorldPoint gives a Vector3; assigning the difference to a Vector2
                    // drops z.
                    mouseObjectOffset = Game.Manager.CurrentlyHeldItem.transform.position - mainCamera.ScreenToWorldPoint(Input.mousePosition);

                    // The grab sound plays at this component's position, not at the item's.
                    FMODUnity.RuntimeManager.PlayOneShot("event:/Items/ItemGrab", transform.position);
                }
                else
                {
                    Game.Manager.CurrentlyHeldItem = hits[0].transform.gameObject;
                    mouseObjectOffset = Game.Manager.CurrentlyHeldItem.transform.position - mainCamera.ScreenToWorldPoint(Input.mousePosition);

                    FMODUnity.RuntimeManager.PlayOneShot("event:/Items/ItemGrab", transform.position);
                }
            }
            else
                return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (spring != null)
            {
                // The joint is turned off and forgotten, so the next grab looks up the new item's
                // own joint.
                spring.enabled = false;
                spring = null;
            }
            Game.Manager.CurrentlyHeldItem = null;
        }

        if (Game.Manager.CurrentlyHeldItem != null)
        {
            Vector2 mousePosToVector = (Vector2)mainCamera.ScreenToWorldPoint(Input.mousePosition) + mouseObjectOffset;
            switch (Game.Manager.CurrentlyHeldItem.tag)
            {
                case "PhysicsObject":
                    // The joint is looked up once per grab; "PhysicsObject" items need a
                    // TargetJoint2D.
                    if (spring == null)
                        spring = Game.Manager.CurrentlyHeldItem.GetComponent<TargetJoint2D>();
                    spring.enabled = true;
                    // The anchor shifts by the change in the target's direction from the world
                    // origin. For example, (1,0) last frame and (0.8,0.6) now give (0.2,-0.6) ×
                    // 0.1 = (0.02,-0.06), which makes the item swing as it moves.
                    spring.anchor = (lastLoc- mousePosToVector.normalized) * rotationMultiplier;
                    spring.target = mousePosToVector;
                    lastLoc = mousePosToVector.normalized;
                    break;
                case "StickyNote":
                    // Sticky notes follow the cursor exactly, with no physics.
                    Game.Manager.CurrentlyHeldItem.transform.position = (Vector2)mainCamera.ScreenToWorldPoint(Input.mousePosition) + mouseObjectOffset;
                    break;
                default:
                    break;
            }
            
        }
    }

    int GetSpriteDepth(Transform spriteObject)
    {
        SpriteRenderer SR = spriteObject.GetComponent<SpriteRenderer>();

        if (SR != null)
        {
            return SR.sortingOrder;
        }
        else
        {
            Debug.LogError("Moveable object doesent have a sprite renderer!");
            Debug.Log("No layer order for gameobject");

            // -1 ranks an object without a sprite renderer below sorted sprites in the grab
            // choice.
            return -1;
        }
    }
}
