/*
 * Drives the Animator of a sibling cBossBehaviour from the keyboard so chase animations can be
 * tried out. Each serialized array maps keys to animator parameter names: triggers fire on key
 * down, bools toggle on key down, floats ramp between 0 and 1 as a key is held or released, and
 * plus/minus floats ramp between -1 and 1. Start removes the component when a map root exists, so
 * these bindings work only without one.
 */
using UnityEngine;

/// <summary>
/// アニメーター遷移
/// </summary>
[System.Serializable]
public class cChaseAnimKey {
    /// <summary>
    /// Key that drives the parameter named by m_Name.
    /// </summary>
    public KeyCode m_Key;
    public string m_Name;
}

/// <summary>
/// アニメーター遷移
/// </summary>
[System.Serializable]
public class cChaseAnimKey2 {
    public KeyCode m_PlusKey;
    public KeyCode m_MinusKey;
    public string m_Name;
    /// <summary>
    /// Per-entry rate, in units per second, used only by the plus/minus floats.
    /// </summary>
    public float m_FloatSpeed = 1.0f;
}

/// <summary>
/// アニメーター遷移
/// </summary>
public class mbChaseAnimKey : MonoBehaviour {
    public cChaseAnimKey[] m_Trigger; 
    public cChaseAnimKey[] m_Bool;
    public cChaseAnimKey[] m_Float;
    public cChaseAnimKey2[] m_PMFloat;
    private cBossBehaviour m_Beh;
    /// <summary>
    /// Rate, in units per second, shared by every entry of m_Float. At 1, holding a key moves a
    /// float from 0 to 1 in about one second.
    /// </summary>
    public float m_FloatSpeed = 1.0f;

    void Start() {
        m_Beh = this.gameObject.GetComponent<cBossBehaviour>();

        // 実機チェイスは殺す
        var root = cMakeMap.MapRoot;
        // When the map root exists this debug key driver removes itself.
        if (root != null) {
            GameObject.Destroy(this);
        }
    }

    void Update() {
        // Without the boss behaviour or its Animator there is nothing to drive, so input is not
        // read at all.
        if (m_Beh == null) {
            return;
        }
        if (m_Beh.m_Anim == null) {
            return;
        }
        
        if(m_Trigger != null) {
            for(int i=0;i<m_Trigger.Length;i++) {
                // GetKeyDown is true only in the frame the key goes down, so holding a key fires
                // the trigger once.
                var b = Input.GetKeyDown(m_Trigger[i].m_Key);
                if (b) {
                    m_Beh.m_Anim.SetTrigger(m_Trigger[i].m_Name);
                }
            }
        }
 
 
        if (m_Bool != null) {
            for(int i=0;i<m_Bool.Length;i++) {
                var b = Input.GetKeyDown(m_Bool[i].m_Key);
                if (b) {
                    // Each key press toggles the bool.
                    b = m_Beh.m_Anim.GetBool(m_Bool[i].m_Name);
                    m_Beh.m_Anim.SetBool(m_Bool[i].m_Name, !b);
                }
            }
        }
 
 
        if (m_Float != null) {
            for(int i=0;i<m_Float.Length;i++) {
                var b = Input.GetKey(m_Float[i].m_Key);
                var f = m_Beh.m_Anim.GetFloat(m_Float[i].m_Name);
                // Holding the key raises the float toward 1 and releasing lowers it toward 0, at
                // m_FloatSpeed per second.
                if (b && f < 1.0f) {
                    f = Mathf.Clamp01(f + Time.deltaTime * m_FloatSpeed);
                    m_Beh.m_Anim.SetFloat(m_Float[i].m_Name, f);
                }
                else if (b == false && f > 0.0f) {
                    f = Mathf.Clamp01(f - Time.deltaTime * m_FloatSpeed);
                    m_Beh.m_Anim.SetFloat(m_Float[i].m_Name, f);
                }
            }
        }

        if (m_PMFloat != null) {
            for(int i = 0; i < m_PMFloat.Length; i++) {
                var bm = Input.GetKey(m_PMFloat[i].m_MinusKey);
                var bp = Input.GetKey(m_PMFloat[i].m_PlusKey);
                var f = m_Beh.m_Anim.GetFloat(m_PMFloat[i].m_Name);
                // With neither key held the value eases back to 0 from either side without
                // overshooting.
                if (!(bm || bp)) {
                    if(f > 0.0f) {
                        f = Mathf.Max(f - (Time.deltaTime * m_PMFloat[i].m_FloatSpeed), 0.0f);
                        m_Beh.m_Anim.SetFloat(m_PMFloat[i].m_Name, f);
                    }
                    else if(f < 0.0f) {
                        f = Mathf.Min(f + (Time.deltaTime * m_PMFloat[i].m_FloatSpeed), 0.0f);
                        m_Beh.m_Anim.SetFloat(m_PMFloat[i].m_Name, f);
                    }
                }
                else if(bp && f < 1.0f) {
                    f = Mathf.Min(f + (Time.deltaTime * m_PMFloat[i].m_FloatSpeed), 1.0f);
                    m_Beh.m_Anim.SetFloat(m_PMFloat[i].m_Name, f);
                }
                else if(bm && f > -1.0f) {
                    f = Mathf.Max(f - (Time.deltaTime * m_PMFloat[i].m_FloatSpeed), -1.0f);
                    m_Beh.m_Anim.SetFloat(m_PMFloat[i].m_Name, f);
                }
            }
        }
    }
}
