/*
 * Hides its sprite at start, then on each Update after the first shows it and shrinks the object
 * by 0.0025 per axis, ignoring deltaTime, until x would go below zero, when the object is
 * destroyed; starting from scale 1 that takes about 400 frames.
 */
using UnityEngine;

public class ParticleCircle : MonoBehaviour
{
    // 교체까지 딜레이 타임.
    private float m_updateTime;

    #region function
    private void Start()
    {
        m_updateTime = 0.0f;
        this.GetComponent<SpriteRenderer>().enabled = false;
    }

    private void Update()
    {
        // Only time accumulated from the first Update counts here, so the sprite stays hidden
        // until more than 0.001 s has passed.
        if (m_updateTime < 0.001f)
        {
            m_updateTime += Time.deltaTime;
        }
        else
        {
            this.GetComponent<SpriteRenderer>().enabled = true;
            Vector3 scale = this.transform.localScale;
            scale.x -= 0.0025f;
            scale.y -= 0.0025f;

            if (scale.x < 0.0f)
            {
                Destroy(this.gameObject);
            }
            else
            {
                this.transform.localScale = scale;
            }
        }
    }
    #endregion /* functions */
}
