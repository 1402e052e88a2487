// Stand-in for TextMeshPro (TMPro): not the real library. A text behaviour with only the members
// that the scripts call; nothing is drawn, and each glyph is taken to be half the font size wide.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        const float GlyphWidthRatio = 0.5f;
        public string text = "";
        public float fontSize = 36;
        public bool enableAutoSizing;

        public float preferredWidth => text.Length * fontSize * GlyphWidthRatio;

        /// <summary>
        /// With auto-sizing on, the font size becomes the one at which the text fits the width of
        /// its RectTransform.
        /// </summary>
        public void ForceMeshUpdate()
        {
            if (enableAutoSizing && transform is RectTransform rect && text.Length > 0)
                fontSize = rect.sizeDelta.x / (text.Length * GlyphWidthRatio);
        }
    }
}
