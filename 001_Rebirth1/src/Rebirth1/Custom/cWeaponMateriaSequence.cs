/*
 * Runs the weapon materia screen as a phase machine driven by update: pick a weapon from
 * cWeaponList, preview it, mount materias through cMateriaMountWindow by tapping cMateriaList
 * entries, then show a result window. Phases normally switch through changePhase, which ends the
 * old phase and starts the new one, but Error and Result are entered by setting m_Phase and
 * calling startPhase directly, so the previous phase's screen stays up. m_ResultWindow is shared
 * by Result and Error; CoroutineResult destroys it on a click, and update treats null as closed.
 * Setting m_Next to anything but Max ends the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Duel;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Custom
{

	public class cWeaponMateriaSequence : cSubSequence<eCustomWeaponSequence>
	{
		enum ePhase
		{
			SelectWeapon,
			Preview,
			SelectMaterias,
			Result,
			Error,
		};
		GameObject				m_Button1stDeside;
		GameObject				m_ButtonDesideMateria;
		GameObject				m_ButtonAllRelease;

		cWeaponDetailWindow		m_DetailWindow = new cWeaponDetailWindow();
		cMateriaMountWindow		m_MateriaWindow = new cMateriaMountWindow();

		GameObject				m_ResultWindow;

		/// <summary>
		/// Max means no next sequence has been chosen yet; isEnd and getNextPhase both read this
		/// field.
		/// </summary>
		eCustomWeaponSequence	m_Next = eCustomWeaponSequence.Max;
		int						m_Error;

		//==========================
		ePhase									m_Phase;
		cWeapon							m_CurrentWeapon;
		cWeaponList						m_List;
		cWeaponBox						m_Box;
		cMateriaList					m_MateriaList;

		public cWeaponMateriaSequence(MonoBehaviour parent) : base(parent)
		{}

		public override void update()
		{
			if(isEnd())
			{
				return;
			}

			switch(m_Phase)
			{
				// 武器選択
			case ePhase.SelectWeapon:
				m_List.update();

				// SelectedData is set by the list's tap callback; the change to Preview ends
				// SelectWeapon, which clears it and deactivates the list.
				cWeapon selected = m_List.SelectedData;
				if(selected != null)
				{
					cSe.PlayOneShot(eSeId.DECIDE);

					m_CurrentWeapon = selected;
					changePhase(ePhase.Preview);
				}
				break;

				// 結果表示
			case ePhase.Result:
				if(m_ResultWindow == null)
				{
					// Result was entered without ending SelectMaterias, so its teardown runs here.
					// Setting Preview means that changePhase's endPhase call repeats only the
					// Preview teardown.
					endPhase(ePhase.SelectMaterias);
					m_Phase = ePhase.Preview;	// 明示し、endPhaseとstartPhaseを回避する
					m_MateriaList.hide();
					m_List.show();
					changePhase(ePhase.SelectWeapon);
				}
				break;

			case ePhase.SelectMaterias:
				m_MateriaList.update();
				cMateria select = m_MateriaList.SelectedData;
				if(select != null)
				{
					// 選択を解除
					m_MateriaList.SelectedData = null;
					// 表示中のマテリアからこれを検索
					int index = m_MateriaWindow.getMateriaIndex(select);
					// A negative index means the materia is not mounted; tapping it mounts it in
					// the next free pit, and tapping a mounted one removes it.
					if(index < 0)
					{
						// 未表示の場合
						int emptyIndex = m_MateriaWindow.getNextIndex();
						if(emptyIndex >= 0)
						{
							// 空きがあればセット
							cSe.PlayOneShot(eSeId.DECIDE);
							m_MateriaWindow.setMateria(select,emptyIndex);
						}
						else
						{
							// 空きがなくて追加できない
							cSe.PlayOneShot(eSeId.COUNT_DOWN);
						}
						m_MateriaWindow.searchEmptyPit();
					}
					else
					{
						// 表示中ならその場を解除してのみ
						m_MateriaWindow.setMateria(null,index);
						cSe.PlayOneShot(eSeId.CANCEL);
						// カーソルの移動
						m_MateriaWindow.searchEmptyPit();
					}
					// 表示の更新
					m_MateriaList.updateEquip(m_MateriaWindow);
				}
				break;

			case ePhase.Error:
				if(m_ResultWindow == null)
				{
					// Error was entered while Preview's button and detail window were still
					// showing, so returning needs no startPhase.
					m_Phase = ePhase.Preview;
				}
				break;
			}
		}

		public override bool isEnd()
		{
			return (m_Next != eCustomWeaponSequence.Max);
		}
	
		public override void start()
		{
			m_List = new cWeaponList();
			m_MateriaList = new cMateriaList();
			
			m_MateriaList.createView();
			// The materia list is built at start but stays hidden until the Preview button
			// switches lists.
			m_MateriaList.hide();

			//==========================
			m_Box = cPlayerWealth.Instance.WeaponBox;

			// 武器選択
			m_Button1stDeside = cCommonButton.GenerateObj("マテリア変更",cCommonButton.eSize.Short_256,tapLocal);
			// 32 * 13 + 10 gives x 426 and 32 * 18 gives y 576; all three buttons stay hidden
			// until startPhase enables them.
			Utility.set2D(m_Button1stDeside,eLayout.CENTER,new Vector3(32 * 13 + 10,32 * 18,-200),Vector3.one,null);
			m_Button1stDeside.SetActive(false);

			// マテリア選択
			m_ButtonDesideMateria = cCommonButton.GenerateObj("確定",cCommonButton.eSize.Short_256,tapLocal);
			Utility.set2D(m_ButtonDesideMateria,eLayout.CENTER,new Vector3(32 * 18 + 10,32 * 18 + 16,-200),Vector3.one,null);
			m_ButtonDesideMateria.SetActive(false);

			m_ButtonAllRelease = cCommonButton.GenerateObj("全て外す",cCommonButton.eSize.Short_256,tapLocal);
			Utility.set2D(m_ButtonAllRelease,eLayout.CENTER,new Vector3(32 * 8 + 10,32 * 18 + 16,-200),Vector3.one,null);
			m_ButtonAllRelease.SetActive(false);

			m_List.Box = m_Box;
			m_List.createView();
		}
		
		public override void end()
		{
			m_List.destroyView();
			m_MateriaList.destroyView();
			// All three buttons are released here; endPhase only hides them.
			Utility.destroy(ref m_Button1stDeside);
			Utility.destroy(ref m_ButtonDesideMateria);
			Utility.destroy(ref m_ButtonAllRelease);
			m_DetailWindow.destroyView();
			m_MateriaWindow.destroyView();
		}

		public override void onGUI()
		{
		}

		public override void back()
		{
			cSe.PlayOneShot(eSeId.CANCEL);

			switch(m_Phase)
			{
			case ePhase.SelectWeapon:
				// Backing out of weapon selection makes isEnd true. In Result and Error the cancel
				// sound still plays, but the state does not change.
				m_Next = eCustomWeaponSequence.Top;
				break;

			case ePhase.Preview:
				changePhase(ePhase.SelectWeapon);
				break;
			
			case ePhase.SelectMaterias:
				m_MateriaList.hide();
				m_List.show();
				changePhase(ePhase.Preview);
				break;
			}
		}

		//----------------------------------------------
		// フェーズごとの操作
		//
		void startPhase(ePhase phase)
		{
			switch(phase)
			{
			case ePhase.SelectWeapon:
				m_List.Activation = true;
				break;

			case ePhase.Preview:
				m_DetailWindow.setWeapon(m_CurrentWeapon);
				// 32 * 3 + 10 and 32 * 2 put the detail window at (106, 64) and z -300.
				cLayout.SetPosition(m_DetailWindow.getGameObject().transform,eLayout.CENTER,32 * 3 + 10,32 * 2,-300);
				m_Button1stDeside.SetActive(true);
				break;
				
			case ePhase.SelectMaterias:
				m_ButtonDesideMateria.SetActive(true);
				m_ButtonAllRelease.SetActive(true);
				m_MateriaWindow.setWeapon(m_CurrentWeapon);
				m_MateriaList.updateEquip(m_MateriaWindow);
				cLayout.SetPosition(m_MateriaWindow.getGameObject().transform,eLayout.LEFT,236,410,-300);
				break;

			case ePhase.Result:
				{
					string mess = m_CurrentWeapon.getName() + "\nのマテリアを設定しました";

					float width = 400;
					float height = 300;

					m_ResultWindow = cCommonWindow.GenerateObj(width,height,eOriginIs.CENTER,true,null);
					Utility.set2D(m_ResultWindow,eLayout.CENTER,new Vector3(32 * 13 + 10,32 * 10,-990),Vector3.one,null);

					GameObject clear = cTextObj.Generate(mess,eOriginIs.LEFT_TOP);
					// Text starts 32 units inside the window's top-left corner: x 426 - 200 + 32 =
					// 258, y 320 - 150 + 32 = 202.
					Utility.set2D(clear,eLayout.CENTER,new Vector3(32 * 13 + 10 - width / 2 + 32,32 * 10 - height / 2 + 32,-992),Vector3.one,m_ResultWindow);

					// 装着マテリアの新着フラグを解除
					bool materiaIsNew = false;
					// Clears the New flag on each mounted materia; the box-wide new sign is
					// cleared only if one of them was flagged.
					int number = m_CurrentWeapon.getAvailablePitNumber();
					for(int i=0;i<number;i++)
					{
						cMateria materia = m_CurrentWeapon.getMateria(i);
						if(materia == null)
						{
							continue;
						}
						if(materia.checkFlag(eMateriaFlag.New))
						{
							materia.setFlag(eMateriaFlag.New,false);
							materiaIsNew = true;
						}
					}
					// 新着サインを消す
					if(materiaIsNew)
					{
						cPlayerWealth.Instance.MateriaBox.NewSign = false;
					}

					StartCoroutine(CoroutineResult());
				}
				break;

			case ePhase.Error:
			{
				string mess = "この武器にはマテリア穴がありません\n";

				float width = 32 * 20;
				float height = 32 * 4;

				m_ResultWindow = cCommonWindow.GenerateObj(width,height,eOriginIs.CENTER,true,null);
				Utility.set2D(m_ResultWindow,eLayout.CENTER,new Vector3(32 * 13 + 10,32 * 10,-990),Vector3.one,null);

				GameObject clear = cTextObj.Generate(mess,eOriginIs.LEFT_TOP);
				Utility.set2D(clear,eLayout.CENTER,new Vector3(32 * 13 + 10 - width / 2 + 32,32 * 10 - height / 2 + 32,-992),Vector3.one,m_ResultWindow);

				StartCoroutine(CoroutineResult());
			}
			break;
			}
		}

		void endPhase(ePhase phase)
		{
			switch(phase)
			{
			case ePhase.SelectWeapon:
				m_List.SelectedData = null;
				m_List.Activation = false;
				break;
			
			case ePhase.Preview:
				m_Button1stDeside.SetActive(false);
				m_DetailWindow.setWeapon(null);
				break;

			case ePhase.SelectMaterias:
				m_ButtonDesideMateria.SetActive(false);
				m_ButtonAllRelease.SetActive(false);
				m_MateriaWindow.setWeapon(null);
				break;
			}
		}
		
		void changePhase(ePhase phase)
		{
			endPhase(m_Phase);
			m_Phase = phase;
			startPhase(m_Phase);
		}
		//------------------------------------------
		// callback
		//
		public override eCustomWeaponSequence getNextPhase()
		{
			return m_Next;
		}

		void tapLocal(GameObject obj)
		{
			if(obj == m_Button1stDeside)
			{
				switch(m_Phase)
				{
				case ePhase.Preview:
					// A weapon with no pits goes to Error without ending Preview, so the preview
					// remains behind the message.
					if(m_CurrentWeapon.getAvailablePitNumber() > 0)
					{
						cSe.PlayOneShot(eSeId.DECIDE);

						changePhase(ePhase.SelectMaterias);
						m_List.hide();
						m_MateriaList.show();
					}
					else
					{
						// マテリア穴が1つもない武器
						cSe.PlayOneShot(eSeId.COUNT_DOWN);
						m_Phase = ePhase.Error;	// 明示し、endPhaseとstartPhaseを回避する
						startPhase(ePhase.Error);
					}
					break;
				}
			}
			// The Result check stops a second tap from starting another result window while one is
			// open.
			if((obj == m_ButtonDesideMateria) && m_Phase != ePhase.Result)
			{
				cSe.PlayOneShot(eSeId.DECIDE);

				// Runs before the Result phase starts, which then reads the weapon's materias
				// through getMateria.
				m_MateriaWindow.storeMateriaPits();

				m_Phase = ePhase.Result;	// 明示し、endPhaseとstartPhaseを回避する
				startPhase(ePhase.Result);
			}
			if(obj == m_ButtonAllRelease)
			{
				cSe.PlayOneShot(eSeId.CANCEL);
				if(m_CurrentWeapon != null)
				{
					int num = m_CurrentWeapon.getAvailablePitNumber();
					// Clears every available pit, then moves the cursor and refreshes the list's
					// equip markers, the same as single removals.
					for(int i=0;i<num;i++)
					{
						m_MateriaWindow.setMateria(null,i);
					}
					//
					m_MateriaWindow.searchEmptyPit();
					m_MateriaList.updateEquip(m_MateriaWindow);
				}
			}
		}

		//==================================
		//
		IEnumerator CoroutineResult()
		{
			// Waiting one frame keeps the click that opened the window from also closing it.
			yield return null;
			
			while(!Rebirth1.Duel.Common.anywhereClick())
			{
				yield return null;
			}

			cSe.PlayOneShot(eSeId.DECIDE);

			// A null window is the signal that the Result and Error branches of update wait for.
			Utility.destroy(ref m_ResultWindow);
			
			yield break;
		}
	}
}
