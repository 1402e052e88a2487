/*
 * Asset holding UI root and notification objects and an urgent-notification colour.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UISettings", menuName = "UI/Settings")]
public class UISettings : ScriptableObject
{
    public GameObject rootUiGameobject;
    public GameObject notificationObject;
    public Color urgentNotificationColor;
}
