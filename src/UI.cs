/*
 * Plain helper that creates and removes notification and popup instances, toggles the two question
 * buttons and rescales all grouped text, using prefabs and parent objects held by Game.Manager.
 */
using UnityEngine;

[AddComponentMenu("")]
public sealed class UI
{
    public void DrawNotification(
        string message)
    {
        GameObject go = Object.Instantiate(Game.Manager.notificationPrefab,
            Game.Manager.notificationObject.transform);
        Notification notification = go.GetComponent<Notification>();
        // The tint is white at 75% alpha; the layout rebuild places the new child in its parent's
        // layout within this frame instead of at the next layout pass.
        notification.SetNotificationData(
            new Color(1, 1, 1, 0.75f),
            message);
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(
            Game.Manager.notificationObject.GetComponent<RectTransform>());
    }

    public void DrawPopup(
        string message,
        float time)
    {
        GameObject go = Object.Instantiate(Game.Manager.popupPrefab,
            Game.Manager.popupObject.transform);
        Popup popup = go.GetComponent<Popup>();
        popup.SetPopupData(message, time);
    }
    public void ClearAllPopups()
    {
        foreach (Popup popup in Game.Manager.popupObject.GetComponentsInChildren<Popup>())
        {
            // Destroy is deferred to the end of the frame, so the popups remain children until
            // then.
            Object.Destroy(popup.gameObject);
        }
    }

    public void HideQuestionButtons()
    {
        Game.Manager.questionColorButton.SetActive(false);
        Game.Manager.questionEffectButton.SetActive(false);
    }
    public void ShowQuestionButtons()
    {
        Game.Manager.questionColorButton.SetActive(true);
        Game.Manager.questionEffectButton.SetActive(true);
    }

    public void ForceGlobalFontRescale()
    {
        // FindObjectsOfType returns only active objects, so groups on inactive objects are not
        // rescaled.
        foreach (TextMeshGroupAutoSize group in Object.FindObjectsOfType<TextMeshGroupAutoSize>())
        {
            group.ApplyAutoResize();
        }
    }
}
