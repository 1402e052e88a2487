using UnityEngine;
using UnityEngine.UI;

public class RadialProgress : MonoBehaviour
{

    public Image LoadingBar;
    float currentValue;
    public float speed;
    /// <summary>
    /// Fills from 0 to 100 and maps that to 0 to 1 for the image fill.
    /// </summary>
    void Fill() //not used but can be used for progress bar in the future
    {
        if (currentValue < 100)
        {
            currentValue += speed * Time.deltaTime;
        }
        LoadingBar.fillAmount = currentValue / 100;
    }
}
