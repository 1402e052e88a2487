using UnityEngine;

public class NPCAudioScript : MonoBehaviour
{
    public void ItemGive()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/NPC/ItemGive", transform.position);
    }

    /// <summary>
    /// 0 introduction, 1 colour answer, 2 effect answer, 3 wrong item.
    /// </summary>
    public void SetVocalStage(int stage)
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/NPC/VocalStage" + stage, transform.position);
    }
}
