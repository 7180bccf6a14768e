/*
 * Alternates between a 0.5 second pause and a spin. Each spin turns the object by a random nonzero
 * whole-degree step per frame until 120 degrees are covered, counter-rotating three child symbols
 * to keep them upright and spawning particle circles at them. SetRotation flips between the two
 * phases and resets the counters, and Start's call makes the pause come first. Update does nothing
 * while TouchManager reports a pause.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

public class RotationTest : MonoBehaviour
{
    public GameObject ParticleCircle = null;

    float m_updateTime;
    float m_delayTime;
    int m_rotationZ;

    bool m_isDelay;
    int m_updateRotate;

    // Use this for initialization
    void Start()
    {
        m_isDelay = false;
        SetRotation();

        GUIText text = GameObject.Find("ButtonText").GetComponent<GUIText>();
        // Places the button label at this object's position in viewport coordinates, which GUIText
        // positions use.
        text.transform.position = Camera.main.WorldToViewportPoint( this.transform.position );
    }

    // Update is called once per frame
    void Update()
    {
        if (TMonoSingleton<TouchManager>.Instance.IsPause)
        {
            return;
        }

        if (m_isDelay)
        {
            if (m_updateTime < m_delayTime)
            {
                m_updateTime += Time.deltaTime;
            }
            else
            {
                SetRotation();
            }
        }
        else
        {
            if (m_updateRotate < 120)
            {
                transform.Rotate(new Vector3(0.0f, 0.0f, m_rotationZ));
                transform.Find("symbol01").Rotate(new Vector3(0.0f, 0.0f, -m_rotationZ));
                transform.Find("symbol02").Rotate(new Vector3(0.0f, 0.0f, -m_rotationZ));
                transform.Find("symbol00").Rotate(new Vector3(0.0f, 0.0f, -m_rotationZ));

                // Particles spawn when the degrees covered are a multiple of 30: with step 4 only
                // at 0 and 60, with step 5 at 0, 30, 60 and 90.
                if (m_updateRotate % 30 == 0)
                {
                    Instantiate(ParticleCircle, transform.Find("symbol00").position, new Quaternion());
                    Instantiate(ParticleCircle, transform.Find("symbol01").position, new Quaternion());
                    Instantiate(ParticleCircle, transform.Find("symbol02").position, new Quaternion());
                }

                // Absolute degrees are counted, so left and right spins both end at 120; steps
                // that do not divide 120 overshoot, e.g. step 7 stops after 126.
                m_updateRotate += Mathf.Abs(m_rotationZ);
            }
            else
            {
                SetRotation();
            }
        }
    }

    void SetRotation()
    {
        m_updateTime = 0.0f;
        m_updateRotate = 0;

        if (m_isDelay)
        {
            m_rotationZ = 0;
            while (m_rotationZ == 0)
            {
                // Integer Random.Range excludes the maximum, so steps run from -6 to 5, and the
                // loop rejects 0 so every spin moves.
                m_rotationZ = Random.Range(-6, 6);
            }
        }
        else
        {
            // Entering the pause; m_rotationZ keeps its last value until the next spin begins.
            m_delayTime = 0.5f;
        }

        m_isDelay = !m_isDelay;
    }
}
