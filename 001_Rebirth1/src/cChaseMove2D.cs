/*
 * Moves a 2D collision body in one of four modes, checked in order: frozen, suction, moving to a
 * target, or free drift along a direction. The setters store each velocity as a unit direction
 * plus a speed. Update advances the mode, then applies X range clamping, X/Y locks, a zero local Z
 * and an optional rotation reset. Collisions flip the direction on walls named R, L, U and D, or
 * bend it halfway along the contact normal. After a bend, m_HitCount briefly damps the speed.
 */
using UnityEngine;

public class cChaseMove2D : MonoBehaviour
{
    public Vector3 m_Dir = new Vector3(0, 0, 0);
    public float m_Speed = 1.0f;
    public float m_Wait = 0;
    public float m_HitCount = 0;
    public Vector3 m_SuctionDir = new Vector3(0, 0, 0);
    public float m_SuctionSpeed = 1.0f;
    public bool m_Freeze = false;
    public bool m_Suction = false;

    public bool m_TypeBoss;
    public bool m_UseTarget;
    public Vector2 m_ContactNormal = new Vector2(0, 1);
    public bool m_Hit;

    public Vector2 m_Target2 = new Vector2(0, 0);
    public Vector3 m_Target = new Vector3(0, 0, 0);

    public cMakeMap m_MakeMap;
    /// <summary>
    /// Taken from the map in Start, so targets and speeds given before Start are scaled by zero.
    /// </summary>
    private float m_ScaleX;
    private float m_ScaleZ;

    public bool m_LockX;
    public bool m_LockY;
    public bool m_LockRot;
    private bool m_LastLockX;
    private bool m_LastLockY;
    private float m_LastX;
    private float m_LastY;

    public bool m_RangeLimitX = true;
    public float m_LimitXMin = -6.5f;
    public float m_LimitXMax = 6.5f;

    public float m_XRadius = 0.6f;
    public float m_YRadius = 0.6f;

    /// <summary>
    /// Extra slack added to the summed radii when deciding whether the boss is pressed against the
    /// player.
    /// </summary>
    private const float NEAR_GAP_X = 0.2f;
    private const float NEAR_GAP_Z = 0.1f;
    private const float HIT_WAIT = 1.0f;
    private const float HIT_WAIT_RATE = 0.5f;
    private const float REFLECT_RATE = 0.5f;
    private const float DONT_MOVE_TIMER = 0.2f;

    private float m_DontMoveCount;

    private float m_Ymin = -1000.0f;
    private float m_Ymax = 1000.0f;

    public bool IsPlayer { get; set; }

    private bool m_YRanged;

    public void SetYRange(float ymin, float ymax)
    {
        m_YRanged = true;
        m_Ymin = ymin;
        m_Ymax = ymax;
    }

    public void SetTargetEnemy(float x, float y, float spdX, float spdY)
    {
        Vector2 vec = new Vector2(spdX * m_ScaleX, spdY * m_ScaleZ);

        m_Target2 = new Vector2(x, y);
        m_Target = new Vector3(x * m_ScaleX, (y) * m_ScaleZ, 0);
        m_Speed = vec.magnitude;

        Vector3 pos = transform.position;
        Vector3 diff = m_Target - pos;

        m_Dir = diff.normalized;
        m_UseTarget = true;
        m_TypeBoss = false;
    }

    //boss
    public void SetTarget(float x, float y, float spdX, float spdY)
    {
        Vector2 vec = new Vector2(spdX * m_ScaleX, spdY * m_ScaleZ);

        m_Target2 = new Vector2(x, y);
        m_Target = new Vector3(x * m_ScaleX, (y + m_MakeMap.GetBossZ()) * m_ScaleZ, 0);
        m_Speed = vec.magnitude;

        Vector3 pos = transform.position;
        Vector3 diff = m_Target - pos;

        m_Dir = diff.normalized;
        m_UseTarget = true;
        m_TypeBoss = true;
    }

    public void SetSuction(float x, float y)
    {
        Vector2 vec = new Vector2(x, y);

        m_SuctionSpeed = vec.magnitude;

        // A zero vector leaves a zero direction instead of dividing by zero.
        if (m_SuctionSpeed == 0)
        {
            m_SuctionDir = new Vector3(0, 0, 0);
        }
        else
        {
            vec = vec * (1.0f / m_SuctionSpeed);

            m_SuctionDir = new Vector3(vec.x, vec.y, 0);
        }
    }

    public void SetDirection(float x, float y)
    {
        Vector2 vec = new Vector2(x, y);

        m_Speed = vec.magnitude;

        if (m_Speed == 0)
        {
            m_Dir = new Vector3(0, 0, 0);
        }
        else
        {
            vec = vec * (1.0f / m_Speed);

            m_Dir = new Vector3(vec.x, vec.y, 0);
        }
    }

    public void SetDirectionX(float x)
    {
        // Keeps the current Y velocity. Direction (0.6, 0.8) at speed 5 followed by
        // SetDirectionX(0) gives SetDirection(0, 4): direction (0, 1) at speed 4.
        SetDirection(x, m_Dir.y * m_Speed);
    }

    public void SetDirectionY(float y)
    {
        SetDirection(m_Dir.x * m_Speed, y);
    }

    public float GetDirectionX()
    {
        return m_Dir.x * m_Speed;
    }

    public float GetDirectionY()
    {
        return m_Dir.y * m_Speed;
    }

    public float GetSpeed()
    {
        return m_Speed;
    }

    public void SetSpeed(float val)
    {
        m_Speed = val;
    }

    void Start()
    {
        m_Wait = HIT_WAIT;

        m_ScaleX = m_MakeMap.GetLaneSize();
        m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

        CircleCollider2D col = GetComponent<CircleCollider2D>();
        if (col != null)
        {
            m_XRadius = col.radius;
        }

        BoxCollider2D bcol = GetComponent<BoxCollider2D>();
        if (bcol != null)
        {
            m_YRadius = bcol.size.y * 0.5f;
        }
    }

    void Update()
    {
        // This clamp uses world Y and runs before this frame's movement, so it corrects last
        // frame's position.
        if (m_YRanged)
        {
            Vector3 pos = transform.position;
            if (pos.y > m_Ymax)
            {
                pos.y = m_Ymax;
                transform.position = pos;
            }
            else
            if (pos.y < m_Ymin)
            {
                pos.y = m_Ymin;
                transform.position = pos;
            }
        }

        float delta = Time.deltaTime;

        if (IsPlayer)
        {
            // With TimeScale 0.5, for example, the player gets twice the step of a frame at
            // TimeScale 1.
            delta /= Rebirth1.Chase.cChaseTimer.TimeScale;
        }

        if (m_Freeze)
        {
            return;
        }

        if (m_Suction)
        {
            // Right after a bend, m_HitCount is 0.5, which halves the step. The factor climbs back
            // to 1 as m_HitCount counts down. The factor 10 applies only in suction and free
            // modes.
            float amp = 1.0f - m_HitCount;

            transform.position += m_SuctionDir * delta * m_SuctionSpeed * amp * 10.0f;
        }
        else
        if (m_UseTarget)
        {
            if (m_DontMoveCount > 0)
            {
                m_DontMoveCount -= delta;
                if (m_DontMoveCount < 0)
                {
                    m_DontMoveCount = 0;
                }
            }

            Vector3 pos = transform.position;

            if (m_TypeBoss)
            {
                cChasePlayer chasePlayer = m_MakeMap.ChasePlayer;
                float targetSteer = chasePlayer.SteerInput;

                // The boss target is rebuilt every frame from the map's current boss Z, so it
                // follows that offset while moving.
                m_Target = new Vector3(m_Target2.x * m_ScaleX, (m_Target2.y + m_MakeMap.GetBossZ()) * m_ScaleZ, 0);

                if (m_DontMoveCount == 0)
                {
                    if (targetSteer < -0.1f || targetSteer > +0.1f)
                    {
                        GameObject col = chasePlayer.Collision2D;

                        cChaseMove2D cm = col.GetComponent<cChaseMove2D>();
                        float xr = m_XRadius + cm.m_XRadius + NEAR_GAP_X;
                        float yr = m_YRadius + cm.m_YRadius + NEAR_GAP_Z;

                        Vector3 pos2 = col.transform.position;

                        // An overlap test against a box of summed radii plus gaps. With two radii
                        // of 0.6, xr is 1.4.
                        if (Mathf.Abs(pos.x - pos2.x) < xr && Mathf.Abs(pos.y - pos2.y) < yr)
                        {
                            float diffTargetX = m_Target.x - pos.x;

                            // Stops the boss only when it is heading toward the player's side
                            // while the player steers toward it. An example is a boss left of the
                            // player, its target to the right, and negative steer.
                            if ((pos.x < pos2.x && diffTargetX > +0.1f && targetSteer < 0) ||
                                (pos2.x < pos.x && diffTargetX < -0.1f && targetSteer > 0))
                            {
                                // Speed stays zero after the timer expires, so each later step has
                                // length zero until a new SetTarget restores the speed.
                                m_Speed = 0;
                                m_DontMoveCount = DONT_MOVE_TIMER;
                            }
                        }
                    }
                }
            }
            else
            {
                m_Target = new Vector3(m_Target2.x * m_ScaleX, m_Target2.y * m_ScaleZ, 0);
            }

            if (m_DontMoveCount == 0)
            {
                Vector3 target = m_Target - pos;
                float len = target.magnitude;

                m_Dir = target.normalized;

                float len2 = delta * m_Speed;
                // When the remaining distance fits within one step, the body snaps onto the target
                // and target mode ends.
                if (len > len2)
                {
                    transform.position += m_Dir * len2;
                }
                else
                {
                    transform.position = m_Target;
                    m_Speed = 0;
                    m_UseTarget = false;
                }
            }
        }
        else
        {
            float amp = 1.0f - m_HitCount;

            transform.position += m_Dir * delta * m_Speed * amp * 10.0f;
        }

        if (m_HitCount > 0)
        {
            m_HitCount -= delta;
            if (m_HitCount < 0)
            {
                m_HitCount = 0;
            }
        }

        Vector3 pos0 = transform.localPosition;

        bool isChange = false;

        // The first locked frame records X, and later locked frames restore it. Unlocking clears
        // the flag so the next lock records a fresh value.
        if (m_LockX)
        {
            if (m_LastLockX)
            {
                pos0.x = m_LastX;
                isChange = true;
            }
            else
            {
                m_LastX = pos0.x;
                m_LastLockX = true;
            }
        }
        else
        {
            m_LastLockX = m_LockX;
        }

        // Runs after the X lock, so a locked X outside the limits is still clamped.
        if (m_RangeLimitX)
        {
            if (pos0.x < m_LimitXMin)
            {
                pos0.x = m_LimitXMin;
                isChange = true;
            }

            if (pos0.x > m_LimitXMax)
            {
                pos0.x = m_LimitXMax;
                isChange = true;
            }
        }

        if (m_LockY)
        {
            if (m_LastLockY)
            {
                pos0.y = m_LastY;
                isChange = true;
            }
            else
            {
                m_LastY = pos0.y;
                m_LastLockY = true;
            }
        }
        else
        {
            m_LastLockY = m_LockY;
        }

        if (pos0.z != 0)
        {
            pos0.z = 0;
            isChange = true;
        }

        // The local position is written only when some rule changed it.
        if (isChange)
        {
            transform.localPosition = pos0;
        }

        if (m_LockRot)
        {
            transform.localRotation = Quaternion.identity;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        m_Hit = true;

        // Walls named R, L, D and U mirror one component outright. These hits do not set
        // m_HitCount.
        if (collision.collider.gameObject.name == "R" || collision.collider.gameObject.name == "L")
        {
            if (m_Suction)
            {
                m_SuctionDir.x = -m_SuctionDir.x;
            }
            else
            {
                m_Dir.x = -m_Dir.x;
            }
        }
        else
        if (collision.collider.gameObject.name == "D" || collision.collider.gameObject.name == "U")
        {
            if (m_Suction)
            {
                m_SuctionDir.y = -m_SuctionDir.y;
            }
            else
            {
                m_Dir.y = -m_Dir.y;
            }
        }
        else
        {
            ContactPoint2D[] contacts = collision.contacts;
            ContactPoint2D cp;

            foreach (ContactPoint2D item in contacts)
            {
                cp = item;
                Vector2 normal = cp.normal;

                if (m_Suction)
                {
                    // Only the first contact is used. The new direction lies halfway between the
                    // old one and its mirror. Heading (1,-1)/√2 into normal (0,1) reflects to
                    // (1,1)/√2 and blends to (1,0).
                    Vector3 refv = Vector3.Reflect(m_SuctionDir, new Vector3(normal.x, normal.y, 0));

                    m_SuctionDir = Vector3.Slerp(m_SuctionDir, refv, REFLECT_RATE);
                }
                else
                {
                    Vector3 refv = Vector3.Reflect(m_Dir, new Vector3(normal.x, normal.y, 0));

                    m_Dir = Vector3.Slerp(m_Dir, refv, REFLECT_RATE);
                }

                m_HitCount = HIT_WAIT_RATE;
                m_ContactNormal = cp.normal;

                break;
            }
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        // Any exit clears the flag, even while other contacts remain.
        m_Hit = false;
    }

    /// <summary>
    /// Runs Update at once with the current frame's deltaTime, so it moves the body a full extra
    /// step.
    /// </summary>
    public void ForceUpdate()
    {
        Update();
    }
}
