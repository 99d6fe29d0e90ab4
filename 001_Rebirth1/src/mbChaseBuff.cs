/*
 * Shows a buff icon panel for each of two materia effects and keeps it in step with that effect's
 * static HP. Start allocates the per-slot arrays, and Update must not run before it. Each frame
 * UpdateBuffDelta compares the HP of cChaseMateria0012Beh (slot 0) and cChaseMateria0013Beh (slot
 * 1) with the last value seen. A rise from zero creates a cBuffIconPanel and adds it to the GUI
 * root, and later changes are written to the panel's timer. With a map present, Update also
 * attaches a barrier component while an effect has time left. SetEnd and OnDisable wind the panels
 * down.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseBuff: MonoBehaviour
{
	public const int BUFF_MAX_NUM = 2;
	
	public cMakeMap m_MakeMap;	//決闘時には無し

	
	public const int POS_TYPE_MATERIA = 0;
	public const int POS_TYPE_DUEL = 1;
	public const int POS_TYPE_SUPPORT = 2;
	
	cBuffIconPanel[] m_BuffIcon;
	bool m_BuffDirty;
	/// <summary>
	/// Last HP seen per slot; zero means no panel has been built for that slot yet.
	/// </summary>
	long[] m_BuffHP;
	const float DUEL_ICON_WID_HALF = 14.0f;
	const float SUPPORT_WIDTH = 50.0f;
	const float BARRIER_MIN_LIFE = 1.0f;
	/// <summary>
	/// Duel-mode x positions for the two slots, filled in only while slot 0 has no panel.
	/// </summary>
	float[] m_Xtbl = new float[2];
	
	//---------------------------------------------
	
	static bool m_Loaded = false;

	void UpdateBuffDelta(float deltaTime)
	{
		if(m_MakeMap == null){	//ビッグマップのデュエルにはマテリアが無い
			if(m_BuffHP[0]==0){
				// When both effects are live, the one with the smaller m_FireTime gets -14 and the
				// other +14. Otherwise slot 0 is centred at 0 and slot 1 keeps its last value.
				if(cChaseMateria0012Beh.m_HP>0 && cChaseMateria0013Beh.m_HP>0){
					if(cChaseMateria0012Beh.m_FireTime < cChaseMateria0013Beh.m_FireTime){
						m_Xtbl[0] = -DUEL_ICON_WID_HALF;	m_Xtbl[1] = DUEL_ICON_WID_HALF;
					}
					else{
						m_Xtbl[0] = DUEL_ICON_WID_HALF;	m_Xtbl[1] = -DUEL_ICON_WID_HALF;
					}
				}
				else{
					m_Xtbl[0] = 0;
				}
			}
		}
		
		for(int i=0;i<2;i++){
			switch(i){
			case 0:
				// A drop to zero goes through the update branch and stores 0, so the next nonzero
				// HP builds a new panel for the slot.
				if(cChaseMateria0012Beh.m_HP != m_BuffHP[i]){
					if(m_BuffHP[i]==0){
						//表示を作る
						if(m_MakeMap!=null){
							int matIdx = cChaseMateria0012Beh.m_MateriaAction.index;
							// A negative materia index means the effect has no slot on the race
							// view, so it takes a support position of 50 × slot (slot 1 at x 50).
							if(matIdx >= 0){
								float	xx = m_MakeMap.raceView.getSlotX(matIdx);
								m_BuffIcon[i] = new cBuffIconPanel(i, xx, cChaseMateria0012Beh.m_HP, cChaseMateria0012Beh.m_MaxHP, POS_TYPE_MATERIA, this);
							}
							else{
								float	xx = SUPPORT_WIDTH*i;
								m_BuffIcon[i] = new cBuffIconPanel(i, xx, cChaseMateria0012Beh.m_HP, cChaseMateria0012Beh.m_MaxHP, POS_TYPE_SUPPORT, this);
							}
						}
						else{
							m_BuffIcon[i] = new cBuffIconPanel(i, m_Xtbl[i], cChaseMateria0012Beh.m_HP, cChaseMateria0012Beh.m_MaxHP, POS_TYPE_DUEL, this);
						}
						if(m_BuffIcon[i] != null){
							cGUIRoot.Add(m_BuffIcon[i].obj);
						}
						m_BuffHP[i] = cChaseMateria0012Beh.m_HP;
					}
					else{
						// After the first appearance, the panel's timer simply follows the current
						// HP value.
						m_BuffIcon[i].timer = cChaseMateria0012Beh.m_HP;
						m_BuffHP[i] = cChaseMateria0012Beh.m_HP;
					}
				}
				break;
			case 1:
				if(cChaseMateria0013Beh.m_HP != m_BuffHP[i]){
					if(m_BuffHP[i]==0){
						//表示を作る
						if(m_MakeMap!=null){
							int matIdx = cChaseMateria0013Beh.m_MateriaAction.index;
							if(matIdx >= 0){
								float	xx = m_MakeMap.raceView.getSlotX(matIdx);
								m_BuffIcon[i] = new cBuffIconPanel(i, xx, cChaseMateria0013Beh.m_HP, cChaseMateria0013Beh.m_MaxHP, POS_TYPE_MATERIA, this);
							}
							else{
								float	xx = SUPPORT_WIDTH*i;
								m_BuffIcon[i] = new cBuffIconPanel(i, xx, cChaseMateria0013Beh.m_HP, cChaseMateria0013Beh.m_MaxHP, POS_TYPE_SUPPORT, this);
							}
						}
						else{
							m_BuffIcon[i] = new cBuffIconPanel(i, m_Xtbl[i], cChaseMateria0013Beh.m_HP, cChaseMateria0013Beh.m_MaxHP, POS_TYPE_DUEL, this);
						}
						if(m_BuffIcon[i] != null){
							cGUIRoot.Add(m_BuffIcon[i].obj);
						}
						m_BuffHP[i] = cChaseMateria0013Beh.m_HP;
					}
					else{
						m_BuffIcon[i].timer = cChaseMateria0013Beh.m_HP;
						m_BuffHP[i] = cChaseMateria0013Beh.m_HP;
					}
				}
				break;
			}
		}
	}

	void Update ()
	{
		UpdateBuffDelta(Time.deltaTime);
		
		//-----------------------------------
		if(m_MakeMap == null){
			return;
		}
		//-----------------------------------
		if(cChaseMateria0012Beh.m_HP>0 && cChaseMateria0012Beh.m_TimeLeft>BARRIER_MIN_LIFE){
			if(cChaseMateria0012Beh.m_BarrierParam == null){
				cChaseMateria0012Beh c = m_MakeMap.gameObject.AddComponent<cChaseMateria0012Beh>();
			}
		}
		if(cChaseMateria0013Beh.m_HP>0 && cChaseMateria0013Beh.m_TimeLeft>BARRIER_MIN_LIFE){
			if(cChaseMateria0013Beh.m_BarrierParam == null){
				cChaseMateria0013Beh c = m_MakeMap.gameObject.AddComponent<cChaseMateria0013Beh>();
			}
		}
	}
	
	public void SetEnd()
	{
		// Sets every panel's speed to 10, zeroes both HP values, cuts any barrier life to 0.01 s,
		// and then runs one delta pass so the panels receive a timer of 0.
		float deltaTime = Time.deltaTime;
		if(m_BuffIcon!=null){
		for(int i=0;i<2;i++){
			if(m_BuffIcon[i]==null){	continue;	}

			m_BuffIcon[i].speed = 10;
		}
		}
		
		cChaseMateria0012Beh.m_HP = 0;
		if(cChaseMateria0012Beh.m_BarrierParam != null){
			cChaseMateria0012Beh.m_BarrierParam.m_barrierLifeTime = 0.01f;
		}
		cChaseMateria0013Beh.m_HP = 0;
		if(cChaseMateria0013Beh.m_BarrierParam != null){
			cChaseMateria0013Beh.m_BarrierParam.m_barrierLifeTime = 0.01f;
		}
		
		UpdateBuffDelta(deltaTime);
	}
	
	public void ResetIll()
	{
		// Zeroes HP without touching the panels; the next Update passes that 0 to any existing
		// panel's timer.
		cChaseMateria0012Beh.m_HP = 0;
		cChaseMateria0013Beh.m_HP = 0;
	}
	
	//------------------------
	public static void preload()
	{
		// Only a flag is toggled here; preload and unload load nothing else.
		if(m_Loaded){	return;	}
	
		m_Loaded = true;
	}

	//------------
	public static void unload()
	{
		m_Loaded = false;
	}

	//-------------------------------------
	void Start()
	{
		//mbMakeMapが垂らしたルートの子として存在するはず
		GameObject rootChaseGameObj = cMakeMap.MapRoot;
		if(rootChaseGameObj != null){
			m_MakeMap = rootChaseGameObj.GetComponentInChildren<cMakeMap>();
		}
		
		m_BuffIcon = new cBuffIconPanel[BUFF_MAX_NUM];
		m_BuffHP = new long[BUFF_MAX_NUM];
		for(int i=0;i<BUFF_MAX_NUM;i++){
			m_BuffIcon[i] = null;
			m_BuffHP[i] = 0;
		}
	}
	
	//--------------------
	void OnDisable(){
		if(m_BuffIcon==null){	return;	}
	
		// Panels are destroyed and the HP history cleared, so any effect still live when the
		// component is re-enabled is seen as a rise from zero and rebuilt.
		for(int i=0;i<BUFF_MAX_NUM;i++){
			if(m_BuffIcon[i]!=null){
				m_BuffIcon[i].Destroy();
			}
			m_BuffIcon[i] = null;
			m_BuffHP[i] = 0;
		}
	}
	
	
}
