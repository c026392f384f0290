/*
 * Handles one robot foot. Each frame during skin gameplay it sphere-casts along the player's
 * motion, biased downward, and raises OnFootCollision on ground hits. It also runs dirt and smoke
 * particles that Robot starts and that switch off shortly after hits stop.
 */
using UnityEngine;
using TalroDor.DrawClimber;

public class RobotFoot : MonoBehaviour
{
    public System.Action<RaycastHit> OnFootCollision;

    private GameManager  m_GameManager;
    private PlayerBase  m_Player;

    private SphereCollider m_SphereCollider;

    [SerializeField] private ParticleSystem m_DirtSpeedFX =  null;
    [SerializeField] private ParticleSystem m_SmokeFX = null;

    private ParticleSystem.EmissionModule m_EmitterDirt;
    private ParticleSystem.EmissionModule m_EmitterSmoke;


    public float m_ColliderRadius = 0.32f;

    [SerializeField] private LayerMask m_CollisionLayer = 0;

    private Vector3 m_LocalWheelPos;

    private float m_TimeStartFx = -1f;
    private float m_CheckActiveDelay = 0.05f;


    private bool m_IsEmitting;

    
    private bool m_IsSkinGameplay;

    private void Awake()
    {
        m_SphereCollider = GetComponent<SphereCollider>();

        m_GameManager = GameManager.instance;
        
        m_Player = m_GameManager.player;

        m_EmitterDirt = m_DirtSpeedFX.emission;
        m_EmitterSmoke = m_SmokeFX.emission;

        m_IsSkinGameplay = ABTestHandler.instance.SkinsGameplay_ROBOT || ABTestHandler.instance.SkinsGameplay_HELICO || ABTestHandler.instance.RV_START;

        // Replaces the serialized layer with the player's ground mask.
        m_CollisionLayer = m_Player.layerMaskForGround;
    }

    private void Start()
    {
        // The collider is enabled only in skin gameplay.
        m_SphereCollider.enabled = m_IsSkinGameplay;

        PauseFx();
    }

    public void PauseFx()
    {
        m_EmitterDirt.rateOverTimeMultiplier = 0f;
        m_EmitterSmoke.rateOverTimeMultiplier = 0f;

        m_IsEmitting = false;
    }

    public void StartFx(Vector3 _MoveDirection)
    {
        m_TimeStartFx = Time.time;

        m_EmitterDirt.rateOverTimeMultiplier = 10f;
        m_EmitterSmoke.rateOverTimeMultiplier = 10f;

        m_IsEmitting = true;

        // Particles point opposite the move direction, so they trail behind the foot.
        m_DirtSpeedFX.transform.rotation = Quaternion.LookRotation(-_MoveDirection, Vector3.up);
        m_SmokeFX.transform.rotation = Quaternion.LookRotation(-_MoveDirection, Vector3.up);
    }

    private void Update()
    {
        if (m_IsSkinGameplay)
        {
            Vector3 velocity = m_Player.rigidBody.velocity;
            // The cast always aims downward and, with x made positive, forward; for example,
            // velocity (-3,2,0) becomes (3,-1,0). The cast distance equals the radius.
            velocity.y = -1f;

            if (velocity.x < 0)
                velocity.x = -velocity.x;

            if (Physics.SphereCast(transform.position, m_ColliderRadius, velocity, 
                out RaycastHit hit, m_ColliderRadius, m_CollisionLayer))
            {
                OnFootCollision?.Invoke(hit);
            }

            // Emission stops 0.05 s after the last StartFx; repeated hits keep renewing the
            // timestamp.
            if (m_IsEmitting  && (m_TimeStartFx + m_CheckActiveDelay) < Time.time)
                PauseFx();
        }
    }
}
