/*
 * Builds and tears down a panel for one weapon: a window, name, grade, attack, speed, fixed skill
 * and special texts, two lines, a thumbnail and a materia mount. All of these sit under one root
 * object that getGameObject returns. setWeapon is the entry point; it rebuilds only when handed a
 * different weapon, and passing null leaves the panel destroyed. createView always calls
 * destroyView first, so a rebuild does not stack a second set of objects.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.GM;
using Rebirth1.Sys;
/*
武器の情報
*/
namespace Rebirth1.Custom{
	public class cWeaponDetailWindow{
		private const float WINDOW_WIDTH = 640;
		private const float WINDOW_HEIGHT = 350;
		
		private cWeapon m_Data;				// 情報
		private GameObject m_Parent;		// 親オブジェクト
		private GameObject m_Window;		// ウインドウ
		private GameObject m_Name;			// 武器名
		private GameObject m_SkillCaption;	// 特性キャプション
		private GameObject m_SkillContent;	// 特性内容
		private GameObject m_SpecialCaption;// 特効キャプション
		private GameObject m_SpecialContent;// 特効内容
		private GameObject m_GradeCaption;	// 武器グレードキャプション
		private GameObject m_GradeValue;	// 武器グレード値
		private GameObject m_AttackCaption;	// ATKキャプション
		private GameObject m_AttackValue;	// ATK値
		private GameObject m_SpeedCaption;	// 攻撃速度キャプション
		private GameObject m_SpeedValue;	// 攻撃速度値
		private cMateriaMount m_MateriaMount;
		private GameObject m_TitleBar;		// 据え置きだよ
		private GameObject m_HorizontalBar;	// 水平線
		private cWeaponThumbnail m_Thumbnail;// サムネイル
		
		/// <summary>
		/// 情報
		/// </summary>
		public void setWeapon(cWeapon data){
			// The same weapon causes no work. A different weapon, or null, triggers a rebuild, and
			// with null createView stops right after destroying the old view.
			if(data != m_Data){
				m_Data = data;
				createView();
			}
		}
		
		/// <summary>
		/// ビューを作ります
		/// </summary>
		public void createView(){
			destroyView();
			if(m_Data == null){
				return;
			}
			// The root starts at the LEFT origin while the children are placed in LEFT coordinates
			// and parented to it. The SetPosition at the end then moves the root, carrying every
			// child with it.
			m_Parent = new GameObject("cWeaponDetailWindow");
			cLayout.SetPosition(m_Parent.transform, eLayout.LEFT, 0, 0, 0);
			// ウインドウ
			m_Window = cCommonWindow.GenerateObj(WINDOW_WIDTH,WINDOW_HEIGHT,eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_Window.transform);
			cLayout.SetPosition(m_Window.transform, eLayout.LEFT, 0, 0, 10);
			m_Window.transform.parent = m_Parent.transform;
			// フォント
			cTextObjParam param = new cTextObjParam();
			param.fontSize = 22;
			cTextObj mediumText = new cTextObj(param);
			param.fontSize = 26;
			cTextObj largeText = new cTextObj(param);
			param.fontSize = 18;
			cTextObj smallText = new cTextObj(param);
			// 名前
			m_Name = largeText.GenerateObj(m_Data.getName(), eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_Name.transform);
			cLayout.SetPosition(m_Name.transform,eLayout.LEFT,24,20,0);
			m_Name.transform.parent = m_Parent.transform;
			// "特性"
			m_SkillCaption = mediumText.GenerateObj("特性",eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_SkillCaption.transform);
			cLayout.SetPosition(m_SkillCaption.transform,eLayout.LEFT,64,225,0);
			m_SkillCaption.transform.parent = m_Parent.transform;
			// "〜〜〜ねん"
			m_SkillContent = smallText.GenerateObj("なし",eOriginIs.LEFT_TOP);
			m_SkillContent.set2D(eLayout.LEFT,new Vector3(170,225,0),Vector3.one,m_Parent);
			// "特効"
			m_SpecialCaption = mediumText.GenerateObj("特効",eOriginIs.LEFT_TOP);
			m_SpecialCaption.set2D(eLayout.LEFT,new Vector3(64,275,0),Vector3.one,m_Parent);
			// "〜〜〜ねん"
			m_SpecialContent = smallText.GenerateObj("なし",eOriginIs.LEFT_TOP);
			m_SpecialContent.set2D(eLayout.LEFT,new Vector3(170,275,0),Vector3.one,m_Parent);
			// "武器グレードキャプション"
			m_GradeCaption = mediumText.GenerateObj("Grade :",eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_GradeCaption.transform);
			cLayout.SetPosition(m_GradeCaption.transform,eLayout.LEFT,160,86,0);
			m_GradeCaption.transform.parent = m_Parent.transform;
			// "武器グレード値"
			m_GradeValue = mediumText.GenerateObj(m_Data.getLevel().ToString(),eOriginIs.Left);
			cLayout.SetScale(m_GradeValue.transform);
			cLayout.SetPosition(m_GradeValue.transform,eLayout.LEFT,256,86,0);
			m_GradeValue.transform.parent = m_Parent.transform;
			// "ATKキャプション"
			m_AttackCaption = mediumText.GenerateObj("攻撃力 :",eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_AttackCaption.transform);
			cLayout.SetPosition(m_AttackCaption.transform,eLayout.LEFT,160,118,0);
			m_AttackCaption.transform.parent = m_Parent.transform;
			// "ATK値"
			m_AttackValue = mediumText.GenerateObj(m_Data.getAttack().ToString(),eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_AttackValue.transform);
			cLayout.SetPosition(m_AttackValue.transform,eLayout.LEFT,256,118,0);
			m_AttackValue.transform.parent = m_Parent.transform;
			// "攻撃速度キャプション"
			m_SpeedCaption = mediumText.GenerateObj("攻撃速度 :",eOriginIs.LEFT_TOP);
			m_SpeedCaption.set2D(eLayout.LEFT,new Vector3(160,150,0),Vector3.one,m_Parent);
			// "攻撃速度値"
			m_SpeedValue = mediumText.GenerateObj((m_Data.getSpeed()*100f).ToString("F1")+"%",eOriginIs.LEFT_TOP);
			m_SpeedValue.set2D(eLayout.LEFT,new Vector3(256,150,0),Vector3.one,m_Parent);
			// タイトルバー
			m_TitleBar = cCommonLine.GenerateObj(eLineKind.TWO,616,eOriginIs.LEFT_TOP);
			m_TitleBar.set2D(eLayout.LEFT,new Vector3(12,46,0),Vector3.one,m_Parent);
			// 水平ライン
			m_HorizontalBar = cCommonLine.GenerateObj(eLineKind.ONE,616,eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_HorizontalBar.transform);
			cLayout.SetPosition(m_HorizontalBar.transform, eLayout.LEFT, 12, 206, 0);
			m_HorizontalBar.transform.parent = m_Parent.transform;
			// サムネイル
			m_Thumbnail = new cWeaponThumbnail();
			m_Thumbnail.setData(m_Data);
			m_Thumbnail.setPosition(eLayout.LEFT, new Vector3(32, 72, -1));
			m_Thumbnail.getGameObject().transform.parent = m_Parent.transform;
			// マテリアマウント
			m_MateriaMount = new cMateriaMount();
			m_MateriaMount.setWeapon(m_Data);
			GameObject mate = m_MateriaMount.getGameObject();
			cLayout.SetPosition(mate.transform, eLayout.LEFT, 470, 60, -1);
			mate.transform.parent = m_Parent.transform;

			// Moves the whole panel to CENTER at (106.5, 145, -200), where 145 is 16 + 129.
			cLayout.SetPosition(m_Parent.transform, eLayout.CENTER, 106.5f, 16+129, -200);
		}
		
		/**
		 * ビューを破棄します
		 */
		public void destroyView(){
			// Each explicitly checked field is destroyed and then nulled, so running this again,
			// or before any createView, finds those fields empty and skips them.
			if(m_Window != null){
				UnityEngine.Object.Destroy(m_Window);
				m_Window = null;
			}
			if(m_Name != null){
				UnityEngine.Object.Destroy(m_Name);
				m_Name = null;
			}
			Utility.destroy(ref m_SkillCaption);
			Utility.destroy(ref m_SkillContent);
			Utility.destroy(ref m_SpecialCaption);
			Utility.destroy(ref m_SpecialContent);
			if(m_GradeCaption != null){
				UnityEngine.Object.Destroy(m_GradeCaption);
				m_GradeCaption = null;
			}
			if(m_GradeValue != null){
				UnityEngine.Object.Destroy(m_GradeValue);
				m_GradeValue = null;
			}
			if(m_AttackCaption != null){
				UnityEngine.Object.Destroy(m_AttackCaption);
				m_AttackCaption = null;
			}
			if(m_AttackValue != null){
				UnityEngine.Object.Destroy(m_AttackValue);
				m_AttackValue = null;
			}
			Utility.destroy(ref m_SpeedCaption);
			Utility.destroy(ref m_SpeedValue);
			Utility.destroy(ref m_TitleBar);
			if(m_HorizontalBar != null){
				UnityEngine.Object.Destroy(m_HorizontalBar);
				m_HorizontalBar = null;
			}
			// The thumbnail and materia mount are asked to destroy their own objects before their
			// references are dropped.
			if(m_Thumbnail != null){
				m_Thumbnail.destroyView();
				m_Thumbnail = null;
			}
			if(m_MateriaMount != null){
				m_MateriaMount.destroyView();
				m_MateriaMount = null;
			}
			// The root is removed last, after each child has been destroyed individually.
			if(m_Parent != null){
				UnityEngine.Object.Destroy(m_Parent);
				m_Parent = null;
			}
		}
		
		/**
		 * 持っているGO返す
		 */
		public GameObject getGameObject(){
			// Returns null before the first createView, after destroyView, and while the weapon is
			// null.
			return m_Parent;
		}
	}
}
