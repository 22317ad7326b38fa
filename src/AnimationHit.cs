/*
 * Animates a popup label in two phases. One of the InsertInfo overloads sets the text first. Start
 * then records the starting position and scale. In LateUpdate the label grows to 1.5 times its
 * scale over a tenth of m_time. It then moves to the target Y and 5 units back in Z while
 * shrinking to 0.3 times its scale, and Deactivate hands the object to whichever owner was given.
 * The overload that takes only a message sets m_isPositionAnim, so Start and LateUpdate return at
 * once and the label stays still.
 */
using UnityEngine;

public class AnimationHit : MonoBehaviour
{
    public UILabel m_messageTextWhite;
    private float m_minPositionY;
    private float m_minPositionZ;

    private float m_initialPosZ;
    private float m_initialPosY;

    private Vector3 m_initialScale;

    private float m_time;
    private float m_elapsedTime;
    private HitMessages m_hitMessage;
    private AttackEnergyMessages m_EnergyMessage;

    private Transform m_myTransform;

    private bool m_isFirstStep = false;

    private Vector3 m_maxScale;
    private Vector3 m_finalScale;

    public bool m_isPositionAnim = false;

    public void InsertInfo(string message, float posY, float time, HitMessages hitMessage)
    {
        m_messageTextWhite.text = message;
        m_minPositionY = posY;
        m_time = time;
        m_hitMessage = hitMessage;
        m_elapsedTime = 0f;
        m_isPositionAnim = false;
    }

    public void InsertInfo(string message, float posY, float time,AttackEnergyMessages _energyMessage)
    {
        m_messageTextWhite.text = message;
        m_minPositionY = posY;
        m_time = time;
        m_EnergyMessage = _energyMessage;
        m_elapsedTime = 0f;
        m_isPositionAnim = false;
    }

    public void InsertInfo(string message)
    {
        m_messageTextWhite.text = message;
        m_isPositionAnim = true;
    }


    public void Start()
    {
        if (m_isPositionAnim)
        {
            return;
        }
        m_isFirstStep = true;
        m_myTransform = transform;
        m_initialPosY = m_myTransform.position.y;
        m_initialPosZ = m_myTransform.position.z;
        m_minPositionZ = m_myTransform.position.z - 5f;

        m_initialScale = m_myTransform.localScale;

        // Each axis becomes s + 2s * 0.25 = 1.5s, so a scale of 2 grows to 3.
        m_maxScale = new Vector3(m_myTransform.localScale.x + (2 * m_myTransform.localScale.x) * 0.25f,
                                m_myTransform.localScale.y + (2 * m_myTransform.localScale.y) * 0.25f,
                                 m_myTransform.localScale.z + (2 * m_myTransform.localScale.z) * 0.25f);

        // The end scale is 0.3 of the start scale, so a scale of 2 ends at 0.6.
        m_finalScale = new Vector3(m_myTransform.localScale.x * 0.3f, m_myTransform.localScale.y * 0.3f, m_myTransform.localScale.z * 0.3f); 
    }

    public void LateUpdate()
    {
        if (m_isPositionAnim)
        {
            return;
        }
        if (m_isFirstStep)
        {
            // The first phase lasts m_time * 0.1, so 1.5 seconds gives 0.15 seconds. Clamp01 makes
            // the value reach exactly 1, which the equality test below depends on.
            float normisedTime = Mathf.Clamp01(m_elapsedTime / (m_time * 0.1f));

            Vector3 actualScale = Vector3.Slerp(m_initialScale, m_maxScale, normisedTime);
            // Each axis is held at 0.001 or more so the scale never reaches zero.
            actualScale.x = Mathf.Max(0.001f, actualScale.x);
            actualScale.y = Mathf.Max(0.001f, actualScale.y);
            actualScale.z = Mathf.Max(0.001f, actualScale.z);

            m_myTransform.localScale = actualScale;
            m_elapsedTime += Time.deltaTime;

            if (normisedTime == 1)
            {
                m_isFirstStep = false;
                // The timer is reset so the second phase starts from zero.
                m_elapsedTime = 0;
            }
        }
        else
        {
            // If the target Y equals the start Y, or m_time is not positive, the label keeps its
            // maximum scale and never removes itself.
            if (m_initialPosY != m_minPositionY && m_time > 0)
            {
                float normisedTime = Mathf.Clamp01(m_elapsedTime / m_time);
                // SmoothStep returns exactly the target at time 1, so the equality check on
                // currentY further down fires when the move ends.
                float currentY = Mathf.SmoothStep(m_initialPosY, m_minPositionY, normisedTime);

                float currentZ = Mathf.SmoothStep(m_initialPosZ, m_minPositionZ, normisedTime);


                Vector3 actualScale = Vector3.Slerp(m_maxScale, m_finalScale, normisedTime);

                m_elapsedTime += Time.deltaTime;

                // X is kept; only Y and Z change.
                m_myTransform.position = new Vector3(m_myTransform.position.x, currentY, currentZ);
                m_myTransform.localScale = actualScale;

                if (currentY == m_minPositionY)
                {
                    //* Deactivate es casi igual pero en caso muy especifico (Destruction System Messages)
                    Deactivate();
                }
            }
        }
    }

    /// <summary>
    /// An owner removes the object from its own list before destroying it. Without an owner the
    /// object is destroyed at once.
    /// </summary>
    public void Deactivate()
    {
        if (m_hitMessage != null)
        {
            m_hitMessage.DestroyOne(this.gameObject);
        }
        else if (m_EnergyMessage != null)
        {
            m_EnergyMessage.DestroyOne(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }
}
