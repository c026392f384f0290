/*
 * Drives a robot player by pushing it along the ground its feet touch. Each RobotFoot reports hits
 * through OnFootCollision, which sets a contact flag and a thrust direction per leg. DoUpdate,
 * called from outside, sums them, clamps the result, applies it as a velocity change and clears
 * both legs for the next frame. DoUpdate does this only when one of three ABTestHandler flags
 * enables skin gameplay.
 */
using UnityEngine;
using TalroDor.Internal;
using TalroDor.DrawClimber;

public class Robot : MonoBehaviour
{
    private GameManager m_GameManager;
    private PlayerBase  m_Player;

    [SerializeField] private GlobalFloat m_LegRotationSpeed;
    [SerializeField] private GlobalFloat m_MinForwardDirection;
    [SerializeField] private GlobalFloat m_SteepGroundSpeed;

    private Vector3 m_LegsThrust;

    private Vector3 m_RightLegThrust;
    private Vector3 m_LeftLegThrust;

    private RobotFoot m_RightFoot;
    private RobotFoot m_LeftFoot;

    /// <summary>
    /// Time of the last frame with contact; -1 means none yet, which disables the momentum branch.
    /// </summary>
    private float m_LatestCollisionTime = -1f;
    /// <summary>
    /// Seconds after contact ends during which the last thrust keeps fading out.
    /// </summary>
    private float m_MomentumDuration = 0.2f;
    private Vector3 m_LatestThrust;

    private bool m_RightLegContact;
    private bool m_LeftLegContact;

    private bool m_IsSkinGameplay;

    private bool AnyLegInContact => (m_RightLegContact || m_LeftLegContact);

    public void Setup(GlobalFloat legRotationSpeed, GlobalFloat minForwardDirection, GlobalFloat steepGroundSpeed)
    {
        m_LegRotationSpeed = legRotationSpeed;
        m_MinForwardDirection = minForwardDirection;
        m_SteepGroundSpeed = steepGroundSpeed;
    }

    private void Awake()
    {
        m_GameManager = GameManager.instance;

        m_Player = GetComponentInParent<PlayerBase>();

        m_IsSkinGameplay = ABTestHandler.instance.SkinsGameplay_ROBOT || ABTestHandler.instance.SkinsGameplay_HELICO || ABTestHandler.instance.RV_START;
    }

    public void OnHandsCreated(PlayerBase _playerBase)
    {
        // Only the hands of the player this robot sits under are hooked up.
        if (_playerBase != m_Player)
        {
            return;
        }

        m_RightFoot = _playerBase.RightHand.GetComponent<RobotFoot>();
        m_LeftFoot = _playerBase.LeftHand.GetComponent<RobotFoot>();

        m_LeftFoot.OnFootCollision += OnLeftFootCollision;
        m_RightFoot.OnFootCollision += OnRightFootCollision;
    }

    public void OnRightFootDestroyed(bool _IsPlayer)
    {
        if (m_RightFoot)
        {
            // Unsubscribing before destroying stops the foot's event from calling back into this
            // robot.
            m_RightFoot.OnFootCollision -= OnRightFootCollision;
            Destroy(m_RightFoot.gameObject);
        }
    }

    private void OnRightFootCollision(RaycastHit _Hit)
    {
        m_RightLegContact = true;

        // Crossing the surface normal with forward gives a direction along the surface, and
        // averaging it with right leans it forward. Flat ground, normal (0,1,0): the cross gives
        // (1,0,0) and the result is (1,0,0). Wall facing left, normal (-1,0,0): the cross gives
        // (0,1,0) and the result is (0.5,0.5,0).
        m_RightLegThrust = Vector3.Cross(_Hit.normal, Vector3.forward);
        m_RightLegThrust = (m_RightLegThrust.normalized + Vector3.right) / 2f;

        m_RightFoot.StartFx(m_RightLegThrust);
    }

    public void OnLeftFootDestroyed(bool _IsPlayer)
    {
        if (m_LeftFoot != null)
        {
            m_LeftFoot.OnFootCollision -= OnLeftFootCollision;
            Destroy(m_LeftFoot.gameObject);
        }
    }

    private void OnLeftFootCollision(RaycastHit _Hit)
    {
        m_LeftLegContact = true;

        m_LeftLegThrust = Vector3.Cross(_Hit.normal, Vector3.forward);
        m_LeftLegThrust = (m_LeftLegThrust.normalized + Vector3.right) / 2f;

        m_LeftFoot.StartFx(m_LeftLegThrust);
    }

    public void DoUpdate()
    {
        if (m_IsSkinGameplay)
        {
            m_Player.speedRatioMultiplier = m_LegRotationSpeed.value;
            m_Player.ChangeVelocityLimits(new Vector3 (0, 0, 0));

            m_LegsThrust = m_LeftLegThrust + m_RightLegThrust;
            m_LegsThrust.z = 0f;
            // y is floored at -0.2 to limit downward push, and x is floored at the configured
            // minimum so the robot keeps moving forward.
            m_LegsThrust.y = Mathf.Max(-0.2f, m_LegsThrust.y);
            m_LegsThrust.x = Mathf.Max(m_MinForwardDirection.value, m_LegsThrust.x);

            float factor = m_SteepGroundSpeed.value;

            if (AnyLegInContact)
            {
                m_LatestCollisionTime = Time.time;
                m_LatestThrust = m_LegsThrust;
                // Scaling by deltaTime and factor makes the push a rate per second, whatever the
                // frame rate.
                m_Player.ChangeVelocity(Time.deltaTime * factor * m_LegsThrust);
            }
            else if (m_LatestCollisionTime > 0 && (m_LatestCollisionTime + m_MomentumDuration) > Time.time)
            {
                // Decays the stored thrust each frame; at 60 fps t is about 0.17, keeping roughly
                // 83 percent per frame until 0.2 s have passed.
                m_LatestThrust = Vector3.Lerp(m_LatestThrust, Vector3.zero, Time.deltaTime * 10f);
                m_Player.ChangeVelocity(Time.deltaTime * factor * m_LatestThrust);
            }

            // Flags and thrusts are cleared on each call, so a foot must report a hit again before
            // the next DoUpdate to count as contact.
            m_RightLegContact = false;
            m_LeftLegContact = false;

            m_LeftLegThrust = Vector3.zero;
            m_RightLegThrust = Vector3.zero;
        }
    }
}
