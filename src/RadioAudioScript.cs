using UnityEngine;

public class RadioAudioScript : MonoBehaviour
{
    /// <summary>
    /// The radio's health: 3 good, 2 damaged, 1 destroyed.
    /// </summary>
    public void SetCondition(int condition)
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/Items/RadioCondition" + condition, transform.position);
    }
}
