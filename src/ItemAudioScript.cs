using UnityEngine;

public class ItemAudioScript : MonoBehaviour
{
    public void ItemReleaseCollide()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/Items/ItemReleaseCollide", transform.position);
    }

    public void ItemReleaseTable()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/Items/ItemReleaseTable", transform.position);
    }

    public void ItemRubble()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/Items/ItemRubble", transform.position);
    }
}
