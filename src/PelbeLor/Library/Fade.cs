/*
 * Fades a SpriteRenderer's alpha linearly from StartAlpha to EndAlpha over FadeTime seconds,
 * beginning StartDelay seconds after Start, and then holds EndAlpha. Needs a SpriteRenderer on the
 * same object.
 */
using UnityEngine;

namespace PelbeLor.Library
{
    public class Fade : MonoBehaviour
    {
        public float StartDelay = 1.5f;
        public float StartAlpha = 1.0f;
        public float FadeTime = 1.0f;
        public float EndAlpha;

        SpriteRenderer m_spriteRenderer;

        float m_updateTime;

        // Use this for initialization
        void Start()
        {
            m_updateTime = 0.0f;

            m_spriteRenderer = GetComponent<SpriteRenderer>();

            SetAlpha(StartAlpha);
        }

        // Update is called once per frame
        void Update()
        {
            m_updateTime += Time.deltaTime;

            if (StartDelay <= m_updateTime)
            {
                if (m_updateTime - StartDelay < FadeTime)
                {
                    // Linear interpolation; with the defaults and EndAlpha 0, at 2.0 s progress is
                    // 0.5 / 1.0, so alpha is 1 + 0.5 × (0 − 1) = 0.5.
                    SetAlpha( StartAlpha + ((m_updateTime - StartDelay) / FadeTime * (EndAlpha - StartAlpha)) );
                }
                else
                {
                    SetAlpha(EndAlpha);
                }
            }
        }

        void SetAlpha(float a)
        {
            Color color = m_spriteRenderer.color;
            color.a = a;
            m_spriteRenderer.color = color;
        }
    }
}
