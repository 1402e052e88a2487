/*
 * Records, in the editor as well as in play, placement data for an effect sprite that sits under
 * an item. Each frame Update copies the parent Item's effect and this object's transform into
 * public fields. saveVectors stores those values, with the SpriteRenderer's sorting order, in the
 * slot for effect 1, 2 or 3.
 */
using UnityEngine;

[ExecuteInEditMode]    //Runs in Edit mode
public class EffectSprite : MonoBehaviour
{
    public int effect;

    [Header("Transform")]
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    [Header("Blessed Saved data")]
    public Vector3[] blessedVectors = new Vector3[3];    //0 is position, 1 is rotation
    public int blessedSortingOrder;
  
    [Header("Floral Saved data")]
    public Vector3[] floralVectors = new Vector3[3];     //0 is position, 1 is rotation
    public int floralSortingOrder;

    [Header("Cosmic Saved data")]
    public Vector3[] cosmicVectors = new Vector3[3];     //0 is position, 1 is rotation
    public int cosmicSortingOrder;

    void Update()
    {
        // Needs a parent with an Item component, or this line throws every frame.
        effect = gameObject.transform.parent.gameObject.GetComponent<Item>().effect;

        position = transform.localPosition;
        // Rotation is read in world space while position and scale are local.
        rotation = transform.rotation.eulerAngles;
        scale = transform.localScale;
    }

    /// <summary>
    /// Uses the argument, not the effect field; 0 and values outside 1–3 store nothing.
    /// </summary>
    public void saveVectors(int effect)
    {
        if (effect == 0)
        {
            return;
        }
        else if (effect == 1)
        {
            blessedSortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
            blessedVectors[0] = position;
            blessedVectors[1] = rotation;
            blessedVectors[2] = scale;
        }
        else if (effect == 2)
        {
            floralSortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
            floralVectors[0] = position;
            floralVectors[1] = rotation;
            floralVectors[2] = scale;
        }
        else if (effect == 3)
        {
            cosmicSortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
            cosmicVectors[0] = position;
            cosmicVectors[1] = rotation;
            cosmicVectors[2] = scale;
        }
    }
}
