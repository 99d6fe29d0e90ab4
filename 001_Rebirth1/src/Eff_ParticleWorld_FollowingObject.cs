/*
 * Keeps particles that a system has already emitted into world space moving with a followed
 * object, by shifting them each frame by however far that object moved since the previous frame.
 * Start uses the parent as the followed object when none is set, records its position and sizes a
 * shared work buffer. Update then measures the offset, applies it to this object's own system and
 * to each listed system, and stores the new position for the next frame. SetParentObject may
 * switch targets at any time.
 */
using UnityEngine;

/// <summary>
/// ワールド座標系にばらまいたパーティクルに追従する機能
/// </summary>
class Eff_ParticleWorld_FollowingObject : MonoBehaviour {

    /// <summary>
    /// 追従させるオブジェクト
    /// スクリプトを持っているオブジェクトの親オブジェクトが自動でセットされる
    /// （セット無し、または、親オブジェクトが存在しない場合、
    /// 動かないパーティクルができます）
    /// </summary>
    public GameObject m_parentObj;

    /// <summary>
    /// 登録済みのパーティクルセット
    /// </summary>
    public ParticleSystem[] m_particleSystems;

    /// <summary>
    /// ワークエリア
    /// </summary>
    private ParticleSystem.Particle[] m_particles;

    /// <summary>
    /// 1フレーム前の親の位置
    /// </summary>
    private Vector3 m_beforeParentPosition = Vector3.zero;

    /// <summary>
    /// 初期化
    /// </summary>
    void Start() {
        //親オブジェクトのセットが無い場合は、
        //このオブジェクトの親オブジェクトを自動で代入する
        if (m_parentObj == null) {
            Transform p = this.gameObject.transform.parent;
            if (p != null) {
                m_parentObj = p.gameObject;
            }
        }

        // Recording the starting position makes the first Update offset zero instead of the
        // distance from the world origin.
        m_beforeParentPosition = (m_parentObj == null) ? Vector3.zero : m_parentObj.transform.position;

        // Fifty is only the starting size of the shared buffer; setParticlePosition enlarges it
        // when a system holds more particles.
        setArrayLength(50);
    }

    /// <summary>
    /// 親オブジェクトのセット
    /// </summary>
    /// <param name="obj">GameObject</param>
    public void SetParentObject(GameObject obj) {
        m_parentObj = obj;
        // Resetting the stored position here keeps the next frame from moving the particles by the
        // distance between the old and new target.
        m_beforeParentPosition = (m_parentObj == null) ? Vector3.zero : m_parentObj.transform.position;
    }

    /// <summary>
    /// ワークエリアのサイズ動的変更対応
    /// パーティクルが大量発生しすぎてワークエリアをオーバーフローした場合、
    /// 単純にワークエリアを作り直すだけ
    /// </summary>
    private void setArrayLength(int length) {

        // The buffer only grows: with 50 slots, a system holding 80 particles triggers a new
        // 80-slot array, and a later system with 30 particles reuses it.
        if (m_particles == null || length > m_particles.Length) {
            m_particles = new ParticleSystem.Particle[length];
            Logger.info("Eff_ParticleWorld_FllowingObject : Array Length Extend");
        }
    }

    /// <summary>
    /// パーティクルをdeltだけ動かす
    /// </summary>
    /// <param name="particleSystem">動かすパーティクル</param>
    /// <param name="delt">移動距離</param>
    private void setParticlePosition(ParticleSystem particleSystem, Vector3 delt) {

        //パーティクルオブジェクトが無ければ何もしない
        if (particleSystem == null) { return; }

        //アクティブパーティクルの数を調べる
        int length = particleSystem.particleCount;
        setArrayLength(length);

        //アクティブパーティクルを取得する
        particleSystem.GetParticles(m_particles);

        //アクティブパーティクルを動かす
        for (int i = 0; i < length; i++) {
            // Only the first length slots belong to this system; the rest may still hold data from
            // another system.
            m_particles[i].position += delt;
        }

        //オリジナルのパーティクルに動かしたパーティクルをセットする
        particleSystem.SetParticles(m_particles, length);
    }

    /// <summary>
    /// パーティクルを課題物に追従させる
    /// </summary>
    void Update() {
        //親オブジェクトが存在しないなら何もしない
        if (m_parentObj == null) { return; }

        Vector3 parentPos = m_parentObj.transform.position;

        //1フレーム前と現在の座標の差を求める
        Vector3 deltaPos = parentPos - m_beforeParentPosition;

        //自分のオブジェクトのパーティクルを動かす
        setParticlePosition(this.gameObject.particleSystem, deltaPos);

        //パーティクルセットの登録がある場合は、そのパーティクルも動かす
        if (m_particleSystems != null) {

            foreach (ParticleSystem particle in m_particleSystems) {
                //パーティクルを再現するたびに自分も動かしてしまうので、自分のスクリプトを持っているオブジェクト以外を動かす
                if (particle != this.gameObject.particleSystem) {
                    setParticlePosition(particle, deltaPos);
                }
            }
        }

        //１フレーム前の座標を更新
        m_beforeParentPosition = parentPos;
    }
}
