/*
 * Drives the visible side of a chase enemy from a separate cChaseEnemy logic object: it sets up
 * the Animator and a sound-effect child, maps the enemy's 2D collision position into lane units,
 * turns a "control" child toward the player, and supplies coroutines for waiting, attacking,
 * freezing and dying. start has to run before update, because update divides by the two scale
 * factors that start reads from m_MakeMap. The wait and attack coroutines poll
 * checkStopEnemyUpdate every frame, which ends them when the race is closing or the enemy is null,
 * dead, at zero HP or falling. m_LastYDeg carries the smoothed aim angle from one frame to the
 * next.
 */
using UnityEngine;
using System.Collections;
using System;
using Rebirth1.Chase;

public class mbChaseEnemy : MonoBehaviour
{
    /// <summary>
    /// Animator bool for the damage motion; SetAnimationParameter ignores it while
    /// m_enableDamageMotion is false.
    /// </summary>
    public string STATE_DAMAGE = "Damage";
    /// <summary>
    /// Object holding the cChaseAudioClip used by PlayAudio and StopAudio; start sets it to the
    /// Animator's object, and while it is null both methods do nothing.
    /// </summary>
    protected GameObject m_SeBody;

    [HideInInspector]
    public Animator m_Anim = null;
    protected bool m_enableDamageMotion = true;

    /// <summary>
    /// Set by checkStopEnemyUpdate when the enemy is found dead or at zero HP.
    /// </summary>
    protected bool m_needActionDead = false;
    /// <summary>
    /// Guard that lets actionDeadCoroutine run its body once per instance.
    /// </summary>
    protected bool m_deadedEnemy = false;

    [HideInInspector]
    public cMakeMap m_MakeMap;

    /// <summary>
    /// Lane-relative position written by update: m_X from the collision x and m_Z from the
    /// collision y; m_Y is not written here.
    /// </summary>
    public float m_X;
    public float m_Y;
    public float m_Z;

    public float POS_Z_LIMIT = -10;
    public float WALL_ATTACK_RADIUS = 0.3f;
    public float WALL_ATTACK_LIMIT = 5;
    protected float DEAD_SPEED = 2;
    protected bool m_Suctioned = false;

	/// <summary>
	/// Scale divisors read from m_MakeMap in start; they stay 0 if m_MakeMap was null then.
	/// </summary>
	protected float m_ScaleX = 0;
    protected float m_ScaleZ = 0;

    /// <summary>
    /// Euler angles of the control child's parent, captured once on the first getControlTrans call
    /// that finds the child.
    /// </summary>
    protected Vector3 m_firstDeg = Vector3.zero;
    protected bool m_memoryFirstDeg = false;

    /// <summary>
    /// Last smoothed yaw in degrees; it is both the Lerp start and the reference for unwrapping the
    /// next target angle.
    /// </summary>
    protected float m_LastYDeg = 0;
    /// <summary>
    /// Smoothing rate; at 60 fps the Lerp factor is 15/60 = 0.25 per frame.
    /// </summary>
    protected float MOVE_TIME_K = 15;

    protected float m_YDegOffset = 0;
    protected Transform m_controlTrans = null;

    /// <summary>
    /// Searches the parent and its active descendants and returns the first Transform whose name
    /// matches exactly, or null when none does.
    /// </summary>
    protected Transform getTransform( string transName , GameObject parent = null )
    {
        if( parent == null ) parent = gameObject;

        Transform[] trans = parent.GetComponentsInChildren<Transform>();
        foreach( Transform tran in trans )
        {
            if( tran.name == transName ) return tran;
        }
        return null;
    }

    public void PlayAudio(string str,GameObject targetObj = null)
    {
        if (m_SeBody == null) return;

        cChaseAudioClip audio = m_SeBody.GetComponent<cChaseAudioClip>();
        if (audio == null) return;

        audio.PlayAudioTarget(str, targetObj);
    }

    public void StopAudio( string str )
    {
        if( m_SeBody == null ) return;

        cChaseAudioClip audio = m_SeBody.GetComponent<cChaseAudioClip>();
        if( audio == null ) return;

        audio.StopAudio( str );
    }
    /// <summary>
    /// The damage gate applies only to this bool overload; the float overload below always passes
    /// through.
    /// </summary>
    public virtual void SetAnimationParameter(string stateName,bool enable = true)
    {
        if (m_Anim == null) return;
        if (!m_enableDamageMotion && (stateName == STATE_DAMAGE)) return;
        m_Anim.SetBool(stateName, enable);
    }

    public virtual void SetAnimationParameter(string stateName, float value)
    {
        if (m_Anim == null) return;
        m_Anim.SetFloat(stateName, value);
    }

    /// <summary>
    /// Reports true when there is no Animator, so a caller waiting for a state does not wait
    /// forever.
    /// </summary>
    protected virtual bool checkCurrentAnimation(string animationName)
    {
        if (m_Anim == null) return true;
        return m_Anim.GetCurrentAnimatorStateInfo(0).IsName(animationName);
    }

    protected IEnumerator actionDeadCoroutine(Rebirth1.Chase.cChaseEnemy enemy,bool isRunGround = false)
    {
        // ヒットストップしていても実行する必要がある
        if (m_deadedEnemy) yield break;
        // The flag is set before the first yield, so a second start of this coroutine exits at
        // once.
        m_deadedEnemy = true;
        yield return null;

        // Stops the enemy from steering toward its target before any fall motion is applied.
        if (enemy != null)
        {
            if (enemy.Move2D != null)
            {
                enemy.Move2D.m_UseTarget = false;
                enemy.Move2D.SetDirection(0.0f, 0.0f);
            }
        }

        if (isRunGround)
        {
            // Small random sideways drift: a magnitude from 0.01 to 0.1, negated when the integer
            // Range(0, 2) returns 0, so each sign has half the chance; the vertical speed is
            // -DEAD_SPEED, which is -2 by default.
            float ofsX = UnityEngine.Random.Range(0.01f, 0.1f);
            if( UnityEngine.Random.Range( 0 , 2 ) == 0 ) ofsX = -ofsX;
            enemy.Move2D.SetDirection(ofsX, -DEAD_SPEED);
        }

        // One second of scaled time passes before the logic object is switched to the kill state.
        float timer = 1;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
    }

    /// <summary>
    /// Yields each frame while the enemy is frozen, remembering whether suction was seen, and then
    /// yields once more, so a call always takes at least one frame.
    /// </summary>
    protected IEnumerator checkFreezeCoroutine(Rebirth1.Chase.cChaseEnemy enemy)
    {
        if (checkFreeze(enemy))
        {
            while (checkFreeze(enemy))
            {
                if (enemy.SuctionCount > 0) m_Suctioned = true;
                yield return null;
            }
        }
        yield return null;
    }

    protected bool checkFreeze( cChaseEnemy enemy )
    {
        // The enemy counts as frozen when it was hit by a wall attack or has a positive freeze or
        // suction count.
        return ( enemy.m_WallAttacked || enemy.FreezeCount > 0 || enemy.SuctionCount > 0 );
    }

    protected IEnumerator freezeAttackCoroutine(Rebirth1.Chase.cChaseEnemy enemy)
    {
        // Re-enables and raises the damage motion; nothing in this coroutine lowers it afterwards.
        m_enableDamageMotion = true;
        SetAnimationParameter(STATE_DAMAGE, true);
        yield return StartCoroutine(checkFreezeCoroutine(enemy));
    }

    protected Transform getControlTrans()
    {
        if (m_controlTrans == null)
        {
            // Looks up a direct child named "control" only while no child is cached yet.
            m_controlTrans = transform.FindChild("control");
        }
        if( m_controlTrans != null && ! m_memoryFirstDeg )
        {
            m_firstDeg = m_controlTrans.parent.eulerAngles;
            m_memoryFirstDeg = true;
        }

        return m_controlTrans;
    }

    /// <summary>
    /// Wraps the angle once into [-180, 180]: 190 becomes -170 and -200 becomes 160; inputs beyond
    /// one extra turn are not fully wrapped.
    /// </summary>
    protected float clampAngleRange(float angle)
    {
        if (angle > 180) return(angle -= 360);
        if (angle < -180) return(angle += 360);
        return angle;
    }

    protected float calculatePlayerAngle()
    {
        getControlTrans();

        if (m_controlTrans == null) return 0;

        Vector3 playerPos = m_MakeMap.GetPlayer().transform.position;
        // The player position is taken into this object's local space; a player straight behind on
        // local -z gives atan2(0, 1) = 0, and one on local +x gives -90.
        Vector3 relativePoint = transform.InverseTransformPoint(playerPos);
        float angle = -Mathf.Atan2(relativePoint.x, -relativePoint.z) * Mathf.Rad2Deg;
        // The raw angle is unwrapped to lie within 180 of m_LastYDeg so the Lerp takes the short
        // way: with a last value of 170 and a raw value of -170, -170 < -10, so 360 is added and
        // the result is 190.
        if ( angle > (m_LastYDeg + 180) )
        {
            angle -= 360;
        } else
       if ( angle < (m_LastYDeg - 180) )
        {
            angle += 360;
        }
        return angle;
    }

    protected void aimForPlayerDirection()
    {
        getControlTrans();

        if (m_controlTrans == null) return;

        float angle = calculatePlayerAngle();
        // Moves a fraction of the way toward the target each frame: from 0 toward 90 at 60 fps
        // this gives 22.5; clampAngleRange then folds values such as 190 back to -170.
        angle = Mathf.Lerp(m_LastYDeg, angle, Mathf.Clamp01(MOVE_TIME_K * Time.deltaTime));
        angle = clampAngleRange(angle);
        m_LastYDeg = angle;

        // m_YDegOffset is added only to the applied rotation and is never stored in m_LastYDeg, so
        // it does not affect smoothing.
        m_controlTrans.localRotation = Quaternion.Euler(0,angle + m_YDegOffset,0);
    }

    /// <summary>
    /// Empty hook that checkStopEnemyUpdate calls on death or fall.
    /// </summary>
    protected virtual void destroyAllEffect()
    {
    }

    protected bool checkStopEnemyUpdate( cChaseEnemy enemy )
    {
        // A closing race stops updates without marking the enemy for the death action.
        if ((m_MakeMap != null) && m_MakeMap.IsRaceStatClosing())
        {
            return true;
        }

        if (enemy == null) return true;
        if ((enemy.CurrentHP == 0) || (enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD))
        {
            m_needActionDead = true;
            destroyAllEffect();
            return true;
        }

        if (enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL)
        {
            destroyAllEffect();
            return true;
        }
        return false;
    }

    protected IEnumerator waitCoroutine(float waitTime, Rebirth1.Chase.cChaseEnemy enemy, bool enableAimming = false, dCoroutineUpdateFunction updateFunc = null)
    {
        // The timer is reduced before the stop checks; frames spent frozen inside
        // checkFreezeCoroutine do not reduce it, so frozen time does not count toward waitTime.
        float timer = waitTime;
        while (timer > 0)
        {
            timer -= Time.deltaTime;

            if (checkStopEnemyUpdate( enemy)) yield break;
            if (updateFunc != null)
            {
                // An update function returning false ends the wait early.
                if (!updateFunc()) yield break;
            }
            if (enableAimming) aimForPlayerDirection();
            yield return StartCoroutine(checkFreezeCoroutine(enemy));
        }
    }

    protected IEnumerator attackCoroutine(float attackTime, Rebirth1.Chase.cChaseEnemy enemy, bool enableAimming = false, dCoroutineUpdateFunction updateFunc = null, bool enableFreeze = true)
    {
        float timer = attackTime;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate(enemy)) yield break;
            if (updateFunc != null)
            {
                if (!updateFunc()) yield break;
            }
            if (enableAimming) aimForPlayerDirection();
            // Unlike waitCoroutine, a freeze ends the attack for good: with enableFreeze it first
            // plays the damage motion and waits out the freeze, and without it the attack simply
            // ends.
            if (checkFreeze(enemy))
            {
                if (enableFreeze) yield return StartCoroutine(freezeAttackCoroutine(enemy));
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Per-frame callback for the wait and attack loops; returning false stops the loop.
    /// </summary>
    protected delegate bool dCoroutineUpdateFunction();

    protected void start(GameObject seObjOrg )
    {
        if( m_MakeMap != null )
        {
			m_ScaleX = m_MakeMap.GetLaneSize();
            m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
        }

        if (seObjOrg == null)
        {
            // Without a sound prefab only the Animator is looked up, so m_SeBody stays null and
            // audio calls do nothing.
            m_Anim = gameObject.GetComponentInChildren<Animator>();
            return;
        }

        GameObject b3_seObj = Instantiate(seObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
        {
            // The clone is placed under this object before the Animator search and follows it.
            b3_seObj.transform.parent = gameObject.transform;
            m_Anim = gameObject.GetComponentInChildren<Animator>();
            if (m_Anim != null)
            {
                // Makes sure the Animator's object has a cChaseAudioClip, points it at the cloned
                // sound object and makes that object m_SeBody.
                cChaseAudioClip audio = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
                if (audio == null)
                {
                    audio = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
                }
                if (audio != null)
                {
                    audio.m_ReferAudioObj = b3_seObj;
                }
                m_SeBody = m_Anim.gameObject;
            }
        }
    }
    protected void update( cChaseEnemy enemy)
    {
        // The collision object's y is stored as m_Z: for example, x = 1.5 with a lane size of 0.5
        // gives m_X = 3.
        Vector3 pos = enemy.Collision2D.transform.position;
        m_X = pos.x / m_ScaleX;
        m_Z = pos.y / m_ScaleZ;
    }
}
