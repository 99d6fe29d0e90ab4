/*
 * Plays an on-screen caption as a phase machine run from LateUpdate, with a timer that counts in
 * every phase and is reset by each phase change. open grows a band over 0.4 s while two copies of
 * the text slide in from opposite sides, and the caption then waits for close. close spawns
 * expanding copies of the text for 0.55 s, after which everything shrinks away over 0.25 s and the
 * object destroys itself. A screen fade, used without a null check, is started by open and close.
 * createLimitBreakCaption builds, registers and places the object and runs initialize, which must
 * come before open or close.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Duel {
public class mbLimitBreakCaption : MonoBehaviour {
	private const	float			TEXT_OFFSET_Y = 2f;
	private			GameObject		m_Cushion = null;
	private			GameObject		m_Back = null;
	private			string			m_ContentName = null;
	private			GameObject		m_FromRightContent = null;
	private			GameObject		m_FromLeftContent = null;
	private			cFade3D			m_Fade = null;
	private			float			m_ContentLength = 0f;

	private		float			m_Time = 0f;
	private		float			m_EndTime = 0f;
	private		float			m_ExpandTime = 0f;
	private		ePhase			m_Phase = ePhase.None;
	static public mbLimitBreakCaption Instance = null;

	private enum ePhase {
		None,
		Opening,
		Wait,
		Flashing,
		Closing,
	};

	//! 初期化
	public void initialize(bool isPlayer)
	{
		// 土台
		m_Cushion = new GameObject("dummy");
		m_Cushion.transform.parent = this.transform;
		m_Cushion.transform.localPosition = Vector3.zero;
		m_Cushion.transform.localScale    = Vector3.one;

		// 帯生成
		string name;
		if (isPlayer) name = "caption_limit_break_line";
		else          name = "caption_limit_break_line_e";

		m_Back = cChaseDuelAtlas.instance.GenerateObj(name, eOriginIs.CENTER, 0, 0);
		m_Back.transform.parent = m_Cushion.transform;
		m_Back.transform.localPosition = Vector3.zero;
		m_Back.transform.localScale    = Vector3.one;

		// テキスト生成
		if (isPlayer) m_ContentName = "caption_limit_break_text";
		else          m_ContentName = "caption_limit_break_text_e";
		cChaseDuelAtlas chase = cChaseDuelAtlas.instance;
		cAtlasInfo info = chase.GetInfo(m_ContentName);
		m_ContentLength = info.texWid;

		m_FromLeftContent  = chase.GenerateObj(m_ContentName, eOriginIs.CENTER, 0, 0);
		m_FromRightContent = chase.GenerateObj(m_ContentName, eOriginIs.CENTER, 0, 0);;

		m_FromLeftContent.transform.parent = m_Cushion.transform;
		// Starts fully off to the side: with a text width of 400, x is -1400 here and +1400 for
		// the right copy.
		m_FromLeftContent.transform.localPosition = new Vector3(-(1200+m_ContentLength/2), TEXT_OFFSET_Y, -1);
		m_FromLeftContent.transform.localScale    = Vector3.one;

		m_FromRightContent.transform.parent = m_Cushion.transform;
		m_FromRightContent.transform.localPosition = new Vector3(1200+m_ContentLength/2, TEXT_OFFSET_Y, -2);
		m_FromRightContent.transform.localScale    = Vector3.one;

		// フェード
		m_Fade = new cFade3D(-992);
	}

	//! 更新
	private void LateUpdate()
	{

		// フェード更新
		if (m_Fade != null) m_Fade.Update();

		// 時間カウンタ
		m_Time += Time.deltaTime;

		// 表示種別ごとの更新
		switch(m_Phase) {
		case ePhase.Opening:	// 開く
			{
				// Opening progress from 0 to 1: at 0.2 s of 0.4 s it is 0.5, so the band is at
				// half height and each text is halfway in (±700 for width 400).
				float scale_y = m_Time / m_EndTime;

				// On the last frame the progress may overshoot 1, so it is clamped to 1 and the
				// phase moves to Wait, where nothing changes until close().
				if (m_Time >= m_EndTime) {
					m_Phase  = ePhase.Wait;
					m_Time   = 0f;
					scale_y  = 1f;
				}

				m_Back.transform.localScale = new Vector3(1.05f, scale_y, 1);

				m_FromLeftContent .transform.localPosition = new Vector3(-(1200+m_ContentLength/2)*(1f-scale_y), TEXT_OFFSET_Y, -1);
				m_FromRightContent.transform.localPosition = new Vector3( (1200+m_ContentLength/2)*(1f-scale_y), TEXT_OFFSET_Y, -2);
			}
			break;

		case ePhase.Wait:
			break;

		case ePhase.Flashing:
			{
				// 同じテキストを膨らませてフェードする
				m_ExpandTime -= Time.deltaTime;
				// The first copy spawns 0.25 s after close and then one every 0.175 s, so copies
				// appear near 0.25 s and 0.425 s before the 0.55 s phase ends. Adding to the
				// remainder keeps the period from drifting with frame time.
				if (m_ExpandTime <= 0) {

					m_ExpandTime += 0.175f;

					GameObject expand_obj = new GameObject();
					expand_obj.transform.parent = this.transform;
					expand_obj.transform.position = new Vector3(0, 0, -1000);
					expand_obj.transform.localScale    = Vector3.one;

					mb2dExpand expand_script = expand_obj.AddComponent<mb2dExpand>();
					expand_script.createAtlas(m_ContentName, Vector3.zero);
					expand_script.start();
				}

				if (m_Time >= m_EndTime) {
					m_Phase   = ePhase.Closing;
					m_Time    = 0;
					m_EndTime = 0.25f;
				}
			}
			break;

		case ePhase.Closing:
			{
				// 閉じる
				float scale_y = m_Time / m_EndTime;

				// Once the caption has shrunk, the fade is destroyed and cleared, the caption
				// object is destroyed, and the return skips the scale write below.
				if (m_Time >= m_EndTime) {
					if (m_Fade != null) {
						m_Fade.Destroy();
						m_Fade = null;
					}
					GameObject.Destroy(gameObject);
					return;
				}

				// Height runs from 1 to 0: at 0.125 s of 0.25 s the cushion is at half height.
				m_Cushion.transform.localScale = new Vector3(1.05f, 1-scale_y, 1);
			}
			break;
		}

	}

	//! 開く
	public void open()
	{
		m_Phase   = ePhase.Opening;
		m_Time    = 0;
		m_EndTime = 0.4f;

		m_Fade.fadeStart(Color.black, 1f, 0.25f);
	}

	//! 閉じる
	public void close()
	{
		m_Phase   = ePhase.Flashing;
		m_Time    = 0;
		m_EndTime = 0.55f;

		m_ExpandTime = 0.25f;	// 最初の一回だけ広がり方を変える

		m_Fade.fadeStart(Color.black, 0f, 0.125f);
	}

	//! 待機中か
	public bool isWaiting()
	{
		// Lets callers poll for the end of the opening before calling close.
		return (m_Phase == ePhase.Wait);
	}

	//! 生成補助
	static public mbLimitBreakCaption createLimitBreakCaption(bool isPlayer)
	{
		GameObject obj = new GameObject("mbLimitBreakCaption");
		mbLimitBreakCaption script = obj.AddComponent<mbLimitBreakCaption>();
		script.initialize(isPlayer);

		cGUIRoot.AddResident(obj);
		cLayout.SetScale(obj.transform);
		obj.transform.localPosition = new Vector3(0, 0, -995);
		
		return script;
	}

}

}
