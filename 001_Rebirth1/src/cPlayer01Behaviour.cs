using UnityEngine;

/// <summary>
/// The bike part of the player model: reads the jump/slide state from its Animator and holds the
/// attack, wall-hit and semi-auto values the chase player reads and resets. An attack input swings
/// the sword: its hit is out for the swing's frames (m_AttackCount), else put away.
/// </summary>
public class cPlayer01Behaviour : cPlayerBehaviour
{
	const int ATTACK_FRAMES = 10;		// 剣を振っている間
	public int m_SlideKind = -1;		// -1:なし 0:ブレーキスライド 1:スピンスライド
	public int m_AttackCount;
	public bool m_WallHit;
	public Vector3 m_SemiAutoCenter;
	public Vector3 m_SemiAutoSize;

	Animator m_Anim;

	public bool IsJump { get { return IsState("Jump") || IsJumpStart(); } }
	public bool IsSlide { get { return m_SlideKind >= 0; } }

	void Start()
	{
		m_Anim = GetComponent<Animator>();
	}

	void Update()
	{
		if (IsState("SlideSpin")) {
			m_SlideKind = 1;
		} else if (IsState("Slide")) {
			m_SlideKind = 0;
		} else {
			m_SlideKind = -1;
		}
		cMakeMap map = cMakeMap.MapRoot.GetComponent<cMakeMap>();
		if (m_AttackCount > 0) {
			m_AttackCount--;
		} else if (map.GetHandleAttack(m_PlayerID) != 0.0f) {
			m_AttackCount = ATTACK_FRAMES;
		}
		foreach (Collider c in map.ChasePlayer.GetSwordRoot().GetComponentsInChildren<Collider>()) {
			c.enabled = m_AttackCount > 0;
		}
	}

	bool IsState(string name)
	{
		return m_Anim != null && m_Anim.GetCurrentAnimatorStateInfo(0).IsName(name);
	}

	public bool IsJumpStart()
	{
		return IsState("JumpStart");
	}

	public bool GetEnableSlide()
	{
		return !IsJump && !IsSlide;
	}

	public void SetSemiAutoSize(Vector3 center, Vector3 size)
	{
		m_SemiAutoCenter = center;
		m_SemiAutoSize = size;
	}
}
