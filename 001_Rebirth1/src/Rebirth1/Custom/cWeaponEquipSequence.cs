/*
 * Runs the equip screen. The player picks a weapon from a list and checks it in a detail window
 * with equip and cancel buttons; on equip it becomes the player's current weapon and a result
 * window is shown. Phases step with ++ and -- on m_Phase. The Information phase watches
 * m_CurrentWeapon: cancel nulls it so update returns to the list, while equip nulls it only after
 * moving to Result.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.GM;
using Rebirth1.Sys;
/*
モノ作成系シーケンスの１つ。
「武器装備」
*/
namespace Rebirth1.Custom{
	public class cWeaponEquipSequence : cSubSequence<eCustomWeaponSequence>{
		/// <summary>
		/// The order matters, because update moves from SelectWeapon to Information with ++m_Phase
		/// and back with --m_Phase.
		/// </summary>
		private enum ePhase{
			SelectWeapon,	// 装備する武器を選ぶ
			Information,	// 子の武器について確認
			Result,			// 装備できたぜ
		}
		
		private ePhase m_Phase;
		
		private cWeaponList m_List;
		private cWeaponDetailWindow m_DetailWindow;
		private cWeapon m_CurrentWeapon;
		
		private GameObject m_EquipDecideButton;		// 決定ボタン
		private GameObject m_EquipCancelButton;		// 装備変更キャンセル
		private GameObject m_ResultWindow;			// 装備結果
		private eCustomWeaponSequence m_Next = eCustomWeaponSequence.Max;
		
		public cWeaponEquipSequence(MonoBehaviour parent):base(parent){
		}
		
		public override void update(){
			switch(m_Phase){
			case ePhase.SelectWeapon:		// ■装備の武器を選ぶ
				m_List.update();
				cWeapon selected = m_List.SelectedData;
				if(selected != null){
					m_CurrentWeapon = selected;
					m_List.Activation = false;
					m_List.SelectedData = null;
					// Back input is disabled while the detail window is open, then re-enabled on
					// returning to the list and in end.
					cCommonBack.Disable();
					m_DetailWindow = new cWeaponDetailWindow();
					m_DetailWindow.setWeapon(selected);
					++m_Phase;
					cSe.PlayOneShot(eSeId.DECIDE);
					// ボタン表示
					m_EquipDecideButton.SetActive(true);
					m_EquipCancelButton.SetActive(true);
				}
				break;
			case ePhase.Information:		// ■武器の情報を確認
				if(m_CurrentWeapon == null){
					// 選択に戻る
					m_List.Activation = true;
					cCommonBack.Enable();
					m_DetailWindow.destroyView();
					m_DetailWindow = null;
					--m_Phase;
					// ボタン非表示
					m_EquipDecideButton.SetActive(false);
					m_EquipCancelButton.SetActive(false);
				}
				break;
			case ePhase.Result:				// ■装備結果
				// After startButtonWait in onTapButton, this waits for IsButtonWait to clear. The
				// isEnd check keeps the sound and exit from repeating on later frames.
				if(!IsButtonWait && !isEnd()){
					cSe.PlayOneShot(eSeId.DECIDE);
					m_Next = eCustomWeaponSequence.Top;
				}
				break;
			}
		}
		
		public override bool isEnd(){
			return (m_Next != eCustomWeaponSequence.Max);
		}
		
		public override void start(){
			m_List = new cWeaponList();
			m_List.createView();
			// ボタン配置
			m_EquipDecideButton = cCommonButton.GenerateObj("装備する",128,onTapButton);
			m_EquipDecideButton.set2D(eLayout.CENTER, new Vector3(426+100,560,-200), Vector3.one);
			m_EquipDecideButton.SetActive(false);
			m_EquipCancelButton = cCommonButton.GenerateObj("キャンセル",128,onTapButton);
			m_EquipCancelButton.set2D(eLayout.CENTER, new Vector3(426-100,560,-200), Vector3.one);
			m_EquipCancelButton.SetActive(false);
		}
		
		public override void end(){
			if(m_DetailWindow != null){
				m_DetailWindow.destroyView();
				m_DetailWindow = null;
			}
			Utility.destroy(ref m_ResultWindow);

			// ボタン破棄
			Utility.destroy(ref m_EquipDecideButton);
			Utility.destroy(ref m_EquipCancelButton);

			m_List.destroyView();
			cCommonBack.Enable();
		}
		public override void onGUI(){}
		/// <summary>
		/// Leaves to Top from any phase.
		/// </summary>
		public override void back(){ m_Next = eCustomWeaponSequence.Top; }
		
		public override eCustomWeaponSequence getNextPhase(){
			return m_Next;
		}
		
		private void onTapButton(GameObject obj){
			// Taps are ignored outside Information, so the buttons do nothing during selection or
			// after the result is shown.
			if(m_Phase != ePhase.Information){return;}

			if(obj == m_EquipDecideButton){
				cSe.PlayOneShot(eSeId.DECIDE);
				cPlayerWealth.Instance.CurrentWeapon = m_CurrentWeapon;
				m_Phase = ePhase.Result;

				string message = m_CurrentWeapon.getName() + "\nを装備しました";
				// 評価結果ウインドウに表示
				float width = 400f;
				float height = 256f;
				m_ResultWindow = cCommonWindow.GenerateObj(width,height,eOriginIs.CENTER, true, null);
				m_ResultWindow.set2D(eLayout.CENTER,new Vector3(426,320,-990),Vector3.one);
				GameObject msgObj = cTextObj.Generate(message,eOriginIs.LEFT_TOP);
				msgObj.set2D(eLayout.CENTER,new Vector3(426-width/2+32,320-height/2+32,-992),Vector3.one,m_ResultWindow);

				startButtonWait();

				// "New!"フラグが立っていたらここで
				if(m_CurrentWeapon.checkFlag(eMateriaFlag.New)){
					m_CurrentWeapon.setFlag(eMateriaFlag.New, false);
					cPlayerWealth.Instance.WeaponBox.NewSign = false;
				}

				// The phase is already Result, so nulling this does not set off update's
				// return-to-list path.
				m_CurrentWeapon = null;
			}else if(obj == m_EquipCancelButton){
				cSe.PlayOneShot(eSeId.CANCEL);
				// m_Phase stays at Information, so update sees the null on its next call and goes
				// back to the list.
				m_CurrentWeapon = null;
			}
		}
	}
}
