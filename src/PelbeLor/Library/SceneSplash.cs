/*
 * Shows a full-screen splash image scaled to fit the screen with its aspect ratio kept. It fades
 * the image out over the last part of the delay, then loads the configured next scene. Times are
 * in seconds counted by Update.
 */
using UnityEngine;

namespace PelbeLor.Library
{
    public class SceneSplash : MonoBehaviour
    {
        public string NextSceneName;
        public float SplashDelay = 2.0f;
        public float FadeOutDelay = 1.75f; 
        float m_updateTime;

        void Start()
        {
            m_updateTime = 0.0f;

            float rectWidth = Screen.width;
            float rectHeight = Screen.height;

            // The axis with the smaller scale fills the screen and the other follows it. E.g. a
            // 1080x1920 screen with a 640x1136 image: 1.6875 < 1.690, so width stays 1080 and
            // height becomes 1917.
            if (rectWidth / guiTexture.pixelInset.width < rectHeight / guiTexture.pixelInset.height)
            {
                rectHeight = guiTexture.pixelInset.height * rectWidth / guiTexture.pixelInset.width;
            }
            else
            {
                rectWidth = guiTexture.pixelInset.width * rectHeight / guiTexture.pixelInset.height;
            }

            // Negative half-size offsets center the rect on the GUITexture's position.
            guiTexture.pixelInset = new Rect(-rectWidth / 2, -rectHeight / 2, rectWidth, rectHeight);
        }

        // Update is called once per frame
        void Update()
        {
            // Checked before adding the frame time, so loading happens on the frame after the one
            // that crossed SplashDelay.
            if (SplashDelay < m_updateTime)
            {
                Application.LoadLevel(NextSceneName);
            }
            else
            {
                m_updateTime += Time.deltaTime;

                if (FadeOutDelay < m_updateTime)
                {
                    // Alpha falls linearly from 1 at FadeOutDelay to 0 at SplashDelay; with the
                    // defaults of 1.75 and 2.0, alpha is 0.5 at 1.875 s. SplashDelay must be
                    // greater than FadeOutDelay for this division.
                    SetAlpha((SplashDelay - m_updateTime) * (1.0f / (SplashDelay - FadeOutDelay)));
                }
            }
        }

        void SetAlpha(float a)
        {
            Color color = guiTexture.color;
            color.a = a;
            guiTexture.color = color;
        }
    }
}
