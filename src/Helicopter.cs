/*
 * Reshapes the player's motion for a skin gameplay variant each time DoUpdate is called, but only
 * when the A/B flag for the robot or helicopter skin is set. A small state machine moves through
 * rising, a wait once falling starts, a floating phase that scales the rigidbody velocity, and a
 * final free fall. Its limits are read from shared GlobalFloat assets.
 */
using TalroDor.DrawClimber;
using TalroDor.Internal;
using UnityEngine;

public class Helicopter : MonoBehaviour
{
    [SerializeField] GlobalFloat m_DownWardSpeedMax;
    [SerializeField] GlobalFloat m_DownWardSpeedMin;
    [SerializeField] GlobalFloat m_ForWardSpeedMax;
    [SerializeField] GlobalFloat m_FlyMaxDuration;
    [SerializeField] GlobalFloat m_FlyMinDuration;
    [SerializeField] GlobalFloat m_LegRotationSpeed;

    GameManager m_GameManager;
    Player m_Player;
    Rigidbody m_Rigidbody;
    Animator m_Animator;
    bool m_IsFalling;
    bool m_IsSkinGameplay;
    Vector3 velocity;

    State m_State = State.Rise;
    float m_StartFallTime = -1;

    /// <summary>
    /// The setter touches the animator only on a real state change, turning IsEffectActive on for
    /// Float and off for every other state.
    /// </summary>
    State SkinState
    {
        get { return m_State; }
        set
        {
            if (value != m_State)
            {
                if (value == State.Float)
                {
                    m_Animator.SetBool("IsEffectActive", true);
                }
                else
                {
                    m_Animator.SetBool("IsEffectActive", false);
                }
                m_State = value;
            }
        }
    }

    void Awake()
    {
        // Reads the player and its rigidbody through GameManager.instance, so that singleton must
        // exist when this Awake runs.
        m_GameManager = GameManager.instance;
        m_Player = m_GameManager.player;
        m_Rigidbody = m_Player.rigidBody;
        m_Animator = GetComponent<Animator>();
        m_IsSkinGameplay = ABTestHandler.instance.SkinsGameplay_ROBOT || ABTestHandler.instance.SkinsGameplay_HELICO;
    }

    public void DoUpdate()
    {
        if (!m_IsSkinGameplay)
        {
            return;
        }
        // Multiplies rather than assigns, scaling whatever value speedRatioMultiplier holds at
        // this call.
        m_Player.speedRatioMultiplier *= m_LegRotationSpeed.value;

        // Any upward velocity restarts the cycle and clears the fall start time. Downward speeds
        // between 0 and -0.6 leave the state unchanged.
        if ((m_Rigidbody.velocity.y > 0) && (SkinState != State.Rise))
        {
            SkinState = State.Rise;
            m_StartFallTime = -1;
        }
        else if (m_Rigidbody.velocity.y < -.6f)
        {
            // Fall timing starts only on the first fast-descending call after a rise.
            if (SkinState == State.Rise)
            {
                SkinState = State.GetReadyToFloat;
                m_StartFallTime = Time.time;
            }

            float t_FlyMaxDuration = m_FlyMaxDuration.value;
            float t_FlyMinDuration = m_FlyMinDuration.value;
            float t_CurrentFlyTime = (Time.time - m_StartFallTime);
            // Example: a max of 2 s and 1 s into the fall give 0.25. The ratio reaches only 0.5 at
            // the max, so both Lerps stop at their midpoint.
            float t_RatioMultiplier = (t_CurrentFlyTime / t_FlyMaxDuration) * .5f;
            // Past the max duration, velocity is no longer adjusted and the state stays Fall until
            // the next rise. Before the min, it stays GetReadyToFloat.
            if (t_CurrentFlyTime > t_FlyMaxDuration)
            {
                SkinState = State.Fall;
            }
            else if (t_CurrentFlyTime > t_FlyMinDuration)
            {
                SkinState = State.Float;
                velocity = new Vector3(m_Rigidbody.velocity.x * Mathf.Lerp(1, m_ForWardSpeedMax.value, t_RatioMultiplier),
                                             m_Rigidbody.velocity.y * Mathf.Lerp(m_DownWardSpeedMax.value, m_DownWardSpeedMin.value, t_RatioMultiplier),
                                             m_Rigidbody.velocity.z);
                // ChangeVelocity receives the difference between the target velocity and the
                // current one, not the target itself.
                m_Player.ChangeVelocity(new Vector3(velocity.x - m_Rigidbody.velocity.x, velocity.y - m_Rigidbody.velocity.y, velocity.z - m_Rigidbody.velocity.z));
            }
        }
    }

    enum State
    {
        Fall,
        Float,
        Rise,
        GetReadyToFloat
    }
}
