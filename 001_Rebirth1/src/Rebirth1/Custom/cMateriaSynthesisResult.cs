/*
 * Shows what happens when ingredient materia are fed into a target materia: a window with the
 * target's level, attack, HP and experience, "+n" gain labels, and an animated experience bar. A
 * caller runs preview or result, which both total the ingredients' experience and build the shared
 * view through createCommon. The caller then calls update each frame until isEnd returns true, and
 * calls destroy afterward. update steps a phase machine from Growing through JustResult and
 * ResultRoll to EndWaiting, and m_WaitTime pauses it between steps. levelUp and update share
 * m_AdditionParams (the running level, HP and attack gains) and the bar fields; only a click in
 * EndWaiting commits the experience and deletes the ingredients.
 */
namespace Rebirth1.Custom
{
    using UnityEngine;
    using Rebirth1.Duel;
    using Rebirth1.Sys;
    using Rebirth1.GM;
    using Rebirth1.Common;

    public class cMateriaSynthesisResult
    {
		/// <summary>
		/// Phases advance strictly in declaration order: several transitions use m_Phase + 1, so
		/// reordering these members changes the flow.
		/// </summary>
		private enum ePhase
		{
			Growing,
			JustResult,
			ResultRoll,
			EndWaiting,
			
		}

		/// <summary>
		/// Indexes into the six per-stat arrays; Max is the array length and is not a stat.
		/// </summary>
		private enum eParam
		{
			Level = 0,
			Attack,
			Hp,
			SkillRank,
			Exp,
			NextExp,
			
			Max
		}

		private const float EXP_BAR_MAX_WIDTH		= 162.0f;
		private const float EXP_BAR_DEFAULT_WIDTH	= 162.0f;

		private const float EXP_BAR_MAX_SCALE		= 1.0f;


		/// <summary>
		/// Length of the pause after JustResult and after ResultRoll, and also the denominator that
		/// turns the remaining wait into the 0..1 count-up ratio in EndWaiting.
		/// </summary>
		private const float JUST_RESULT_TIME		= 0.5f;

        private GameObject m_Window;
        private GameObject m_Caption;
        private GameObject m_Name;
        private GameObject m_Line;

        private cMateriaThumbnailOld m_Thumbnail;

		private cCommonString m_ParamStringProperty;
		private cCommonString m_NextStringProperty;

		private cCommonString m_LevelUpStringPropertyL;
		private cCommonString m_LevelUpStringPropertyS;

		private GameObject[] m_ParamLabels  = new GameObject[(int)eParam.Max];
		private GameObject[] m_ParamNumbers = new GameObject[(int)eParam.Max];

		private GameObject[] m_PreviewNumbers = new GameObject[(int)eParam.Max];
		/// <summary>
		/// Gains built up during the animation: the Level slot counts the levels gained so far, and
		/// the Hp and Attack slots hold the total growth for that level rather than a per-step
		/// increment.
		/// </summary>
		private long[] m_AdditionParams = new long[(int)eParam.Max];


		private GameObject m_SkillFrame;
		private GameObject m_SkillBar;

		private GameObject m_ExpFrame;
		private GameObject m_ExpBar;


		private long  m_AdditionExp;
		private long  m_PrevExp;
		private long  m_NextExp;
		private long  m_FinalExp;

		private int   m_StartLevel;
		private int   m_EndLevel;
		private long  m_StartHp;
		private long  m_EndHp;
		private long  m_StartAtk;
		private long  m_EndAtk;

		private float m_SeTime;
		/// <summary>
		/// Bar fill added per second, so an empty-to-full sweep takes about 0.67 s.
		/// </summary>
		private float m_GaugeSpeed = 1.5f;

		/// <summary>
		/// Fill fraction within the current level's experience span, from 0 at that level's
		/// threshold to 1 at the next level's threshold.
		/// </summary>
		private float m_ExpBarRatio;
		/// <summary>
		/// Fraction at which the growing bar stops; a value of 1.0 means the bar reaches the next
		/// level and triggers levelUp.
		/// </summary>
		private float m_ExpBarStop = 1.0f;

		/// <summary>
		/// While positive, update only counts it down (and animates the numbers in EndWaiting) and
		/// ignores clicks.
		/// </summary>
		private float m_WaitTime;
		
		private bool  m_Active = true;


		/// <summary>
		/// Final level after all the gained experience, as reported by checkLevelUp; levelUp
		/// compares against it to compute the last partial bar.
		/// </summary>
		private int   m_ResultLevel;

		private ePhase  m_Phase;
		private bool  m_End;

		private cMateria m_Materia;
		private cMateria[] m_Ingredients;

		private eLayout m_Layout;
		private Vector3 m_Pos;


        public cMateriaSynthesisResult()
		{
			// The four text styles differ only in font, size and edge colour; both level-up styles
			// share the dark red edge.
			m_ParamStringProperty = new cCommonString(eFont.NRODIN1);
			m_ParamStringProperty.mojiColor = Color.white;
			m_ParamStringProperty.edgeColor = Color.black;
			m_ParamStringProperty.fontSize  = 26;
			
			
			m_NextStringProperty = new cCommonString(eFont.HTECHNO1);
			m_NextStringProperty.mojiColor = Color.white;
			m_NextStringProperty.edgeColor = Color.black;
			m_NextStringProperty.fontSize  = 20;
			
			
			m_LevelUpStringPropertyL = new cCommonString(eFont.HTECHNO1);
			m_LevelUpStringPropertyL.mojiColor = Color.white;
			m_LevelUpStringPropertyL.edgeColor = new Color(0.7421875f, 0.0f, 0.0f, 1.0f);
			m_LevelUpStringPropertyL.fontSize  = 28;
			
			m_LevelUpStringPropertyS = new cCommonString(eFont.NRODIN1);
			m_LevelUpStringPropertyS.mojiColor = Color.white;
			m_LevelUpStringPropertyS.edgeColor = new Color(0.7421875f, 0.0f, 0.0f, 1.0f);
			m_LevelUpStringPropertyS.fontSize  = 28;
        }

        /// <summary>
        /// Both entry points need a non-null materia; ingredients may be null or contain nulls,
        /// which sumExp treats as zero experience.
        /// </summary>
        public void preview(eLayout layout, Vector3 pos, cMateria materia, cMateria[] ingredients)
		{
            m_Ingredients = ingredients;
			m_Materia     = materia;
			m_Layout      = layout;
			m_Pos		  = pos;

			// Both entry points take the gained experience from each ingredient's experience value.
			m_AdditionExp = sumExp(ingredients);


			createCommon();
			createPreview();
		}

        public void result(eLayout layout, Vector3 pos, cMateria materia, cMateria[] ingredients)
		{
            m_Ingredients = ingredients;
			m_Materia     = materia;
			m_Layout      = layout;
			m_Pos		  = pos;

			m_AdditionExp = sumExp(ingredients);


			createCommon();
			createResult();
		}

		/// <summary>
		/// The bar starts at the materia's current position within its level span and stops at the
		/// position reached after the gain, or at 1.0 if the gain crosses the next level's
		/// threshold. Example: threshold 100, next threshold 200, current exp 150 and gain 30 give
		/// a ratio of 0.5 and a stop of 180 → 0.8; a gain of 60 reaches 210 ≥ 200, so the stop is
		/// 1.0.
		/// </summary>
		private void createCommon()
		{
			// This initial one-second wait holds the bar still before it starts growing.
			m_WaitTime = 1.0f;

			m_PrevExp   = m_Materia.getExp();
			m_NextExp   = cMateria.getLevelUpTotalExp(m_Materia.getLevel() + 1);
			m_FinalExp  = m_PrevExp + m_AdditionExp;

			
			m_ResultLevel = m_Materia.getLevel() + m_Materia.checkLevelUp(m_AdditionExp);


			int  levelUpTotalExp = cMateria.getLevelUpTotalExp(m_Materia.getLevel());
			long expDiff		 = m_NextExp  - levelUpTotalExp;
			
			
			m_ExpBarRatio = (float)(m_PrevExp - levelUpTotalExp) / (float)expDiff;

			if (m_FinalExp < m_NextExp)
			{
				m_ExpBarStop = (float)(m_FinalExp - levelUpTotalExp) / (float)expDiff;
			}
			else
			{
				m_ExpBarStop = 1.0f;
			}



			m_Window = cCommonWindow.GenerateObj(820, 216, eOriginIs.Left);
			cLayout.SetScale(m_Window.transform);
            cLayout.SetPosition(m_Window.transform, m_Layout, m_Pos.x, m_Pos.y, m_Pos.z + 10.0f);


            m_Caption = c2dResourceManager.createTexObj(eTexScrap.CustomDetail_Text_Materia);
            cLayout.SetPosition(m_Caption.transform, m_Layout, m_Pos.x + 12.0f, m_Pos.y + 8.0f, m_Pos.z);

            m_Line = c2dResourceManager.createTexObj(eTexScrap.CustomDetail_HorizontalBar);
            cLayout.SetPosition(m_Line.transform, m_Layout, m_Pos.x + 5.0f, m_Pos.y + 68.0f, m_Pos.z);
          
			m_Name = cTextObj.Generate(m_Materia.getName(), eOriginIs.LEFT_TOP);
			cLayout.SetPosition(m_Name.transform, m_Layout, m_Pos.x + 120.0f, m_Pos.y + 36.0f, m_Pos.z);

            m_Thumbnail = new cMateriaThumbnailOld();
            m_Thumbnail.setMateria(m_Materia);
            m_Thumbnail.setPosition(m_Layout, m_Pos + new Vector3(64.0f, 84.0f, 0.0f));

			Vector3 [] labelPositions  =
			{
				new Vector3(200.0f,  86.0f,  -1.0f),
				new Vector3(200.0f, 118.0f,  -1.0f),
				new Vector3(200.0f, 150.0f,  -1.0f),
				
				new Vector3(544.0f,  86.0f,  -1.0f),
				new Vector3(544.0f, 118.0f,  -1.0f), 
				new Vector3(544.0f, 182.0f,  -1.0f), 
			};
			
			eTexScrap [] labelTextures =
			{
				eTexScrap.CustomDetail_LV_Plate,
				eTexScrap.CustomDetail_Atk_Plate,
				eTexScrap.CustomDetail_Hp_Plate,
				eTexScrap.CustomDetail_SkillRank_Plate,
				eTexScrap.CustomDetail_Exp_Plate,
				eTexScrap.None,
			};

			Vector3 [] numberPositions =
			{
				new Vector3(390.0f,  89.0f,  -5.0f),
				new Vector3(390.0f, 121.0f,  -5.0f),
				new Vector3(390.0f, 153.0f,  -5.0f),

				new Vector3(734.0f,  89.0f,  -5.0f),
				new Vector3(734.0f, 121.0f,  -5.0f),
				new Vector3(734.0f, 185.0f,  -5.0f),
			};
			

			long [] numbers =
			{
				m_Materia.getLevel(),
				m_Materia.getAttack(),
				m_Materia.getHp(),
				1,
				m_PrevExp,
				m_NextExp - m_PrevExp
			};
			
			// The NextExp slot gets a "NEXT" text label in place of a texture (its texture entry
			// is None) and uses the smaller font; every other slot uses a plate texture with a
			// right-aligned number.
			for (int i = 0; i < (int)eParam.Max; ++i)
			{
				if (i != (int)eParam.NextExp)
				{
					m_ParamLabels[i] = c2dResourceManager.createTexObj(labelTextures[i]);
					cLayout.SetPosition(m_ParamLabels[i].transform, m_Layout, m_Pos.x + labelPositions[i].x, m_Pos.y + labelPositions[i].y, m_Pos.z + labelPositions[i].z);

					m_ParamNumbers[i] = m_ParamStringProperty.generateObj(numbers[i].ToString(), eOriginIs.Right);
					cLayout.SetPosition(m_ParamNumbers[i].transform, m_Layout, m_Pos.x + numberPositions[i].x, m_Pos.y + numberPositions[i].y, m_Pos.z + numberPositions[i].z);
					cLayout.SetScale(m_ParamNumbers[i].transform);
				}
				else
				{
					m_ParamLabels[i] = m_NextStringProperty.generateObj("NEXT", eOriginIs.Left);
					cLayout.SetPosition(m_ParamLabels[i].transform, m_Layout, m_Pos.x + labelPositions[i].x + 8, m_Pos.y + labelPositions[i].y + 3, m_Pos.z + labelPositions[i].z);
					cLayout.SetScale(m_ParamLabels[i].transform);

					m_ParamNumbers[i] = m_NextStringProperty.generateObj(numbers[i].ToString(), eOriginIs.Right);
					cLayout.SetPosition(m_ParamNumbers[i].transform, m_Layout, m_Pos.x + numberPositions[i].x, m_Pos.y + numberPositions[i].y, m_Pos.z + numberPositions[i].z);
					cLayout.SetScale(m_ParamNumbers[i].transform);
				}
			}

			m_ExpFrame  = c2dResourceManager.createTexObj(eTexScrap.CustomDetail_ExpBar_ExpFrame);
			cLayout.SetPosition(m_ExpFrame.transform, m_Layout, m_Pos.x + 521.0f, m_Pos.y + 150.0f, m_Pos.z + 1.0f);
			
			m_ExpBar    = c2dResourceManager.createTexObj(eTexScrap.CustomDetail_ExpBar_ExpBar);
			// The bar sits far in front of its frame on z; its x scale carries the fill ratio.
			cLayout.SetPosition(m_ExpBar.transform, m_Layout, m_Pos.x + 521.0f + 3.0f, m_Pos.y + 150.0f, m_Pos.z - 120.0f);
			m_ExpBar.transform.localScale = new Vector3(EXP_BAR_MAX_SCALE * m_ExpBarRatio, 1.0f, 1.0f);
			cLayout.SetScale(m_ExpBar.transform);
            
		}

		/// <summary>
		/// Places "+n" labels for the expected gains before the synthesis is committed. Only
		/// positive entries get a label, so the SkillRank and NextExp slots (always 0 here) and any
		/// zero gains stay empty.
		/// </summary>
		private void  createPreview()
		{
			Vector3[] numberPositions =
			{
				new Vector3(390.0f,  73.0f,  -5.0f),
				new Vector3(454.0f, 105.0f,  -5.0f),
				new Vector3(454.0f, 137.0f,  -5.0f),

				new Vector3(734.0f,  89.0f,  -5.0f),
				new Vector3(734.0f, 145.0f,  -5.0f),
				new Vector3(734.0f, 185.0f,  -5.0f),
			};
			
			cCommonString[] numberStrings =
			{
				m_LevelUpStringPropertyL,
				m_LevelUpStringPropertyS,
				m_LevelUpStringPropertyS,

				m_LevelUpStringPropertyL,
				m_LevelUpStringPropertyS,
				m_LevelUpStringPropertyS,
			};

			int levelUp    = m_Materia.checkLevelUp(m_AdditionExp);
			// Each level is worth a linear share of the growth from the initial to the grown stat;
			// multiplying before the integer division keeps precision. Example: grown 500, initial
			// 100, max level 20 and 2 levels gained give 2*400/20 = 40.
			long addAttack = levelUp * (m_Materia.getGrownAttack() - m_Materia.getInitialAttack()) / m_Materia.getMaxLevel();
			long addHp     = levelUp * (m_Materia.getGrownHp()     - m_Materia.getInitialHp())     / m_Materia.getMaxLevel();
			
			long[] numbers =
			{
				levelUp,
				addAttack,
				addHp,
				0,
				m_AdditionExp,
				0
			};

			for (int i = 0; i < (int)eParam.Max; ++i)
			{
				if (numbers[i] > 0)
				{
					// Labels in the large style are left-anchored and those in the small style are
					// right-anchored, matching the different x columns in numberPositions.
					eOriginIs originIs = ((numberStrings[i] == m_LevelUpStringPropertyL)? eOriginIs.Left: eOriginIs.Right);

					
					m_PreviewNumbers[i] = numberStrings[i].generateObj("+" + numbers[i].ToString(), originIs);
					cLayout.SetPosition(m_PreviewNumbers[i].transform, m_Layout, m_Pos.x + numberPositions[i].x, m_Pos.y + numberPositions[i].y, m_Pos.z + numberPositions[i].z - 200.0f);
				}
			}
		}

        private void createResult()
        {
        }

        /// <summary>
        /// Every field is nulled after it is destroyed, so calling destroy twice does nothing the
        /// second time.
        /// </summary>
        public void destroy()
		{
			if (m_Window != null)
			{
				GameObject.Destroy(m_Window);
				m_Window = null;
			}

            if (m_Window != null)
			{
				GameObject.Destroy(m_Window);
				m_Window = null;
			}

			if (m_Caption!= null)
			{
				GameObject.Destroy(m_Caption);
				m_Caption = null;
			}
			
			if (m_Name != null)
			{
				GameObject.Destroy(m_Name);
				m_Name = null;
			}
			
			if (m_Line != null)
			{
				GameObject.Destroy(m_Line);
				m_Line = null;
			}

            if (m_Thumbnail != null)
            {
                m_Thumbnail.destroyView();
                m_Thumbnail = null;
            }
			
			if (m_SkillFrame != null)
			{
				GameObject.Destroy(m_SkillFrame);
				m_SkillFrame = null;
			}

			if (m_SkillBar != null)
			{
				GameObject.Destroy(m_SkillBar);
				m_SkillBar = null;
			}

			if (m_ExpFrame != null)
			{
				GameObject.Destroy(m_ExpFrame);
				m_ExpFrame = null;
			}
			
			if (m_ExpBar != null)
			{
				GameObject.Destroy(m_ExpBar);
				m_ExpBar = null;
			}


			for (int  i = 0; i < (int)eParam.Max; ++i)
			{
				if (m_ParamLabels[i] != null)
				{
					GameObject.Destroy(m_ParamLabels[i]);
					m_ParamLabels[i] = null;
				}
				
				if (m_ParamNumbers[i] != null)
				{
					GameObject.Destroy(m_ParamNumbers[i]);
					m_ParamNumbers[i] = null;
				}
				
				if (m_PreviewNumbers[i] != null)
				{
					GameObject.Destroy(m_PreviewNumbers[i]);
					m_PreviewNumbers[i] = null;
				}
			}
        }
		



		/// <summary>
		/// Returns 0 for a null array; null entries are skipped.
		/// </summary>
		private long sumExp(cMateria[] ingredients)
		{
			if (ingredients == null)
			{
				return 0;
			}

			long exp = 0;
			for (int i = 0; i < ingredients.Length; i++)
			{
                if (ingredients[i] == null)
                {
                    continue;
                }

				exp += ingredients[i].getExp();
			}

			return exp;
		}

		/// <summary>
		/// Drives the animation once per frame. A pending wait blocks everything else, including
		/// clicks. Otherwise, in Growing, the bar advances toward m_ExpBarStop, and the phase then
		/// steps once per frame or per wait. A click skips straight to the final values in Growing,
		/// or finishes the synthesis in EndWaiting.
		/// </summary>
		public void update()
		{
			if (m_WaitTime > 0.0f)
			{
				m_WaitTime -= Time.deltaTime;
				if (m_WaitTime < 0.0f)
				{
					m_WaitTime = 0.0f;
				}

				if (m_Phase == ePhase.EndWaiting)
				{
					// The wait is decremented and clamped first, so the ratio goes from 0 to
					// exactly 1 as the wait runs out. Example: start level 3, end level 5, ratio
					// 0.5 show level 4.
					float ratio = 1.0f - (m_WaitTime / JUST_RESULT_TIME);

					int  level = (int)((m_EndLevel - m_StartLevel) * ratio + m_StartLevel);
					long hp    = (long)((m_EndHp    - m_StartHp)    * ratio + m_StartHp);
					long atk   = (long)((m_EndAtk   - m_StartAtk)   * ratio + m_StartAtk);

					m_ParamStringProperty.changeObj(m_ParamNumbers[(int)eParam.Level],  level.ToString(), eOriginIs.Right);
					m_ParamStringProperty.changeObj(m_ParamNumbers[(int)eParam.Hp],     hp.ToString(),    eOriginIs.Right);
					m_ParamStringProperty.changeObj(m_ParamNumbers[(int)eParam.Attack], atk.ToString(),   eOriginIs.Right);

					// Fades the "+n" gain labels out while the stat numbers count up to their new
					// values.
					Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f - ratio);
					for (int i = 0; i < (int)eParam.Max; ++i)
					{
						cAssist.changeColor(m_PreviewNumbers[i], color);
					}
                        
				}
				return;
			}
			


			

			

			if ((m_Phase == ePhase.Growing) && (m_ExpBarRatio < m_ExpBarStop))
			{
				// m_SeTime starts at 0, so the fill sound plays on the first growing frame and
				// then every 0.2 s.
				m_SeTime -= Time.deltaTime;



				m_ExpBarRatio += m_GaugeSpeed * Time.deltaTime;
				if (m_ExpBarRatio >= m_ExpBarStop)
				{
					m_ExpBarRatio = m_ExpBarStop;

					// A stop of 1.0 means this level is complete: levelUp resets the ratio to 0
					// and picks a new stop, so the loop continues into the next level. A stop
					// below 1.0 is the final partial fill, after which the phase moves to
					// JustResult.
					if (m_ExpBarStop >= 1.0f)
					{
						levelUp();

						m_ExpBar.transform.localScale = new Vector3(EXP_BAR_MAX_SCALE, 1.0f, 1.0f);
						cLayout.SetScale(m_ExpBar.transform);
					}
					else
					{
						m_Phase = m_Phase + 1;
					}

				}
				else if (m_SeTime < 0.0f)
				{
					m_SeTime = 0.2f;
					cSe.PlayOneShot("Assets/ABResources/Sound/Se/get_energy.wav");
				}

				if (m_ExpBarRatio > 0.0f)
				{
					m_ExpBar.transform.localScale = new Vector3(EXP_BAR_MAX_SCALE * m_ExpBarRatio, 1.0f, 1.0f);
					cLayout.SetScale(m_ExpBar.transform);
				}

				// Displayed experience is rebuilt from the bar ratio within the current level's
				// span (the starting level plus the levels gained so far), rounded by adding 0.5
				// before truncating. NEXT shows the remainder of that span.
				int  levelUpTotalExp = cMateria.getLevelUpTotalExp((int)m_AdditionParams[(int)eParam.Level] + m_Materia.getLevel());
				long expDiff		 = m_NextExp - levelUpTotalExp;
				long exp			 = levelUpTotalExp +  (long)(expDiff * m_ExpBarRatio + 0.5f);
				m_NextStringProperty.changeObj(m_ParamNumbers[(int)eParam.NextExp], ((long)(expDiff * (1.0f - m_ExpBarRatio) + 0.5f)).ToString(), eOriginIs.Right);
				m_ParamStringProperty.changeObj(m_ParamNumbers[(int)eParam.Exp], exp.ToString(), eOriginIs.Right);
			}


			// JustResult lasts a single update: it records the start and end stats for the
			// count-up and then waits JUST_RESULT_TIME in ResultRoll.
			if (m_Phase == ePhase.JustResult)
			{
				m_Phase = m_Phase + 1;

				m_WaitTime  = JUST_RESULT_TIME;
				m_StartLevel = m_Materia.getLevel();
				m_EndLevel = m_StartLevel + (int)m_AdditionParams[(int)eParam.Level];

				m_StartHp  = m_Materia.getHp();
				m_EndHp    = m_StartHp + m_AdditionParams[(int)eParam.Hp];

				m_StartAtk = m_Materia.getAttack();
				m_EndAtk   = m_StartAtk + m_AdditionParams[(int)eParam.Attack];
			}
			else if (m_Phase == ePhase.ResultRoll)
			{
				if (m_AdditionParams[(int)eParam.Level] > 0)
				{
					cSe.PlayOneShot("Assets/ABResources/Sound/Se/se_skill_status_up.wav");
				}
				
				m_Phase = m_Phase + 1;
				m_WaitTime = JUST_RESULT_TIME;
			}


			
			if (Common.anywhereClick())
			{
				switch (m_Phase)
				{
				case ePhase.Growing:
					
					cSe.PlayOneShot(eSeId.DECIDE);
					// A skip that lands short of the final level sets the level gain to one below
					// the target so that the levelUp call raises it to exactly m_ResultLevel,
					// which also recomputes the HP and attack gains for that level.
					int lastLevel = (int)m_AdditionParams[(int)eParam.Level] + m_Materia.getLevel();
					if (lastLevel < m_ResultLevel)
					{
						m_AdditionParams[(int)eParam.Level] = m_ResultLevel - m_Materia.getLevel() - 1;
						levelUp();
					}
					
					m_Phase = ePhase.JustResult;
					m_WaitTime = 0.15f;
					
					// m_ExpBarStop may have just been recomputed by levelUp, so the bar jumps to
					// its final fill.
					m_ExpBar.transform.localScale = new Vector3(EXP_BAR_MAX_SCALE * m_ExpBarStop, 1.0f, 1.0f);
					cLayout.SetScale(m_ExpBar.transform);
					
					long finalExp    = m_FinalExp;
					long deleteNext  = m_NextExp - finalExp;
					m_NextStringProperty.changeObj(m_ParamNumbers[(int)eParam.NextExp], deleteNext.ToString(), eOriginIs.Right);
					m_ParamStringProperty.changeObj(m_ParamNumbers[(int)eParam.Exp],    finalExp.ToString(),   eOriginIs.Right);

					break;

				// Reached only after both result waits have finished, because update returns
				// before this point while m_WaitTime is positive.
				case ePhase.EndWaiting:
					m_End = true;
					synthesis();
					cSe.PlayOneShot(eSeId.DECIDE);
					break;
				}
			}
		}
		
		/// <summary>
		/// Adds one gained level, adds a 0.25 s pause and shows the new gains with a dance effect.
		/// It then moves the bar's span forward one level and chooses the next stop: a partial stop
		/// when the final level has been reached, or it keeps 1.0 so the bar keeps growing. At the
		/// materia's max level it ends growth directly.
		/// </summary>
		private void levelUp()
		{
			cSe.PlaySlot("Assets/ABResources/Sound/Se/get_mrevolver.wav", false, 1);
			
			m_WaitTime = 0.25f;
			
			m_AdditionParams[(int)eParam.Level]++;
			
			int resultLevel          = (int)m_AdditionParams[(int)eParam.Level] + m_Materia.getLevel();
			// The growth values for the reached level replace the HP and attack slots rather than
			// being added to them.
			m_AdditionParams[(int)eParam.Hp]     = m_Materia.getGrowHp(resultLevel);
			m_AdditionParams[(int)eParam.Attack] = m_Materia.getGrowAttack(resultLevel);
			
			
			Vector3[] numberPositions =
			{
				new Vector3(390.0f,  89.0f,  -5.0f),
				new Vector3(390.0f, 121.0f,  -5.0f),
				new Vector3(390.0f, 153.0f,  -5.0f),
				
				new Vector3(734.0f,  89.0f,  -5.0f),
				new Vector3(734.0f, 121.0f,  -5.0f),
				new Vector3(734.0f, 185.0f,  -5.0f),
			};
			
			cCommonString[] numberStrings =
			{
				m_LevelUpStringPropertyL,
				m_LevelUpStringPropertyS,
				m_LevelUpStringPropertyS,
				
				m_LevelUpStringPropertyL,
				m_LevelUpStringPropertyS,
				m_LevelUpStringPropertyS,
			};

			for (int  i = 0; i < (int)eParam.Max; ++i)
			{
				// Zero gains are skipped; an existing label is replaced so that at most one "+n"
				// exists per slot.
				if (m_AdditionParams[i] == 0)
				{
					continue;
				}
				if (m_PreviewNumbers[i] != null)
				{
					GameObject.Destroy(m_PreviewNumbers[i]);
				}
				
				m_PreviewNumbers[i] = numberStrings[i].generateObj("+" + m_AdditionParams[i], eOriginIs.Left);
				cLayout.SetPosition(m_PreviewNumbers[i].transform, m_Layout, m_Pos.x + numberPositions[i].x + 16, m_Pos.y + numberPositions[i].y, m_Pos.z + numberPositions[i].z - 200.0f);
				cAssist.addDance(m_PreviewNumbers[i], 1.0f, Color.white, true);
			}
			
			m_ExpBarRatio = 0.0f;
			// The old next threshold becomes the start of the new span, so m_NextExp minus that
			// level's threshold is always the width of one level.
			m_PrevExp     = m_NextExp;
			m_NextExp     = cMateria.getLevelUpTotalExp(resultLevel + 1);
			
			if (resultLevel < m_Materia.getMaxLevel())
			{
				// Only on the final level does the stop drop below 1.0. Example: thresholds 200
				// and 350 with final exp 260 give a stop of 60/150 = 0.4.
				if (resultLevel == m_ResultLevel)
				{
					int levelUpTotalExp   = cMateria.getLevelUpTotalExp(resultLevel);
					long addExp           = m_FinalExp - levelUpTotalExp;
					long expDiff          = m_NextExp  - levelUpTotalExp;
					
					m_ExpBarStop          = (float)addExp / (float)expDiff;
				}
			}
			else
			{
				m_Phase = ePhase.JustResult;
			}
		}
		
		/// <summary>
		/// Adds the summed experience (cast to int) to the target, then removes each non-null
		/// ingredient from the player's materia box and deletes it through cItemDeal.
		/// </summary>
		private void synthesis()
		{
            m_Materia.addExp((int)m_AdditionExp);
            for (int i = 0; i < m_Ingredients.Length; i++)
            {
                if (m_Ingredients[i] == null)
                {
                    continue;
                }

                cPlayerWealth.Instance.MateriaBox.removeMateria(m_Ingredients[i]);
                cItemDeal.deleteMateria(ref m_Ingredients[i]);
            }
		}
		
		public  bool isEnd()	{ return m_End; }
    }
}
