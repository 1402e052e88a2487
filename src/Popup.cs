/*
 * Same pop-in, hold, squeeze-out and destroy cycle as a notification, but with a settable hold
 * time.
 */
using UnityEngine;
using TMPro;

public class Popup : MonoBehaviour
{
    [SerializeField]
    private TMP_Text text;
    private float displayTime = 5;
    
    private void Awake()
    {
        LeanTween.scale(this.gameObject, Vector3.zero, 0);
        LeanTween.scale(this.gameObject, Vector3.one, 1).setEaseOutElastic().setOnComplete(() =>
        {
            // displayTime is read when the grow tween completes, one second after Awake, so
            // SetPopupData called right after Instantiate still sets the hold.
            this.gameObject.LeanDelayedCall(displayTime ,() =>
            {
                LeanTween.scaleX(this.gameObject, 0, 0.25f).setEaseOutQuad().setOnComplete(() =>
                {
                    Destroy(this.gameObject);
                });
            });
        });
    }

    public void SetPopupData(string message, float time)
    {
        text.text = message;
        displayTime = time;
    }
}
