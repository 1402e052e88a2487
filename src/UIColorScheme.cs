/*
 * Asset holding notification and menu colours, created from the UI/ColorScheme menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UIColorScheme", menuName = "UI/ColorScheme")]
public class UIColorScheme : ScriptableObject
{
    [Header("Notifications")]
    public Color urgentNotification;
    public Color warningNotification;
    public Color defaultNotification;
    public Color genericNotification;

    [Header("Menus")]
    public Color menuBackground;
    public Color menuTextColor;
    public Color buttonBackground;
    public Color buttonTextColor;
}
