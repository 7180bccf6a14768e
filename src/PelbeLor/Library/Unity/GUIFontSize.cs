/*
 * Scales a GUIText's font size by the smaller of the screen's width and height ratios to a
 * 640x1136 layout.
 */
using UnityEngine;

namespace PelbeLor.Library.Unity
{
    public class GUIFontSize : MonoBehaviour
    {
        const float baseWidth = 640.0f;
        const float baseHeight = 1136.0f;

        // Use this for initialization
        void Start()
        {
            float ratio;
            // E.g. 1080x1920 gives 1.6875 vs 1.690, so the ratio is 1.6875 and size 40 becomes 67.
            if (Screen.width / baseWidth > Screen.height / baseHeight)
            {
                ratio = Screen.height / baseHeight;
            }
            else
            {
                ratio = Screen.width / baseWidth;
            }

            guiText.fontSize = (int)(guiText.fontSize * ratio);
        }
    }
}
