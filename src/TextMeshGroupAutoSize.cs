/*
 * Gives every TMP text under this object one shared font size, taken from what auto-sizing fits
 * for the widest text. It runs on Awake, again 0.1 seconds later, whenever the rect is resized,
 * and on request.
 */
using UnityEngine;
using TMPro;

public class TextMeshGroupAutoSize : MonoBehaviour
{
    // Public method if you want to trigger it manually
    public void ApplyAutoResize()
    {
        AutoResizeChildText();
    }

    void Awake()
    {
        AutoResizeChildText();
        Invoke(nameof(AutoResizeChildText), 0.1f); // optional
    }

    void OnRectTransformDimensionsChange()
    {
        AutoResizeChildText();
    }

    void AutoResizeChildText()
    {
        TMP_Text[] texts = transform.GetComponentsInChildren<TMP_Text>();
        if (texts == null || texts.Length == 0)
            return;

        int maxPasses = 4;

        // Each pass resizes all texts, which changes their preferred widths, so a different text
        // may be widest on the next pass; four passes cap the work.
        for (int pass = 0; pass < maxPasses; pass++)
        {
            int widestIndex = 0;
            float maxWidth = 0f;

            for (int i = 0; i < texts.Length; i++)
            {
                // Texts that already have auto-sizing on are skipped; if all of them do, index 0
                // is used.
                if (!texts[i].enableAutoSizing)
                {
                    float width = texts[i].preferredWidth;
                    if (width > maxWidth)
                    {
                        maxWidth = width;
                        widestIndex = i;
                    }
                }
            }

            texts[widestIndex].enableAutoSizing = true;
            // Forces TMP to compute the auto-size now so that fontSize can be read; auto-sizing is
            // then turned off again so the shared size sticks.
            texts[widestIndex].ForceMeshUpdate();
            float fitFontSize = texts[widestIndex].fontSize;
            texts[widestIndex].enableAutoSizing = false;

            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].fontSize = fitFontSize;
            }
        }
    }
}
