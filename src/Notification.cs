/*
 * Animated toast: Awake pops it in, holds it for five seconds, squeezes it shut and destroys it,
 * while SetNotificationData sets its tint and text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private TMP_Text text;

    private void Awake()
    {
        // A zero-length tween collapses the object first, so it grows from nothing.
        LeanTween.scale(this.gameObject, Vector3.zero, 0);
        LeanTween.scale(this.gameObject, Vector3.one, 1).setEaseOutElastic().setOnComplete(() =>
        {
            this.gameObject.LeanDelayedCall(5, () =>
            {
                LeanTween.scaleX(this.gameObject, 0, 0.25f).setEaseOutQuad().setOnComplete(() =>
                {
                    Destroy(this.gameObject);
                });
            });
        });
    }

    public void SetNotificationData(Color color, string message)
    {
        image.color = color;
        text.text = message;
    }
}
