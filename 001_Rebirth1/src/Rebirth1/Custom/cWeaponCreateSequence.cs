/*
 * Runs the weapon-crafting screen as a phase machine driven by update, back and the decide
 * button's tap callback. start builds a list of craftable weapons from the recipe table and
 * records each listed weapon's recipe in m_Dict, which every later phase uses to look up price and
 * ingredients. Picking a weapon moves to Preview, where the decide button runs checkError. With no
 * error, the result window opens and execCreation spends gil and ingredients; otherwise an error
 * window lists the reasons. Closing either window shows up as m_ResultWindow turning null, and the
 * sequence ends once m_Next leaves Max.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Common;
using Rebirth1.GM;
using Rebirth1.Sys;
/*
モノ作成系シーケンスの１つ。
「武器作成」
*/
namespace Rebirth1.Custom{
	public class cWeaponCreateSequence : cSubSequence<eCustomWeaponSequence>{

		/// <summary>
		/// Each member is a bit position in the mask that checkError returns: MoneyLack sets
		/// 1&lt;&lt;1 = 2, IngredientLack 1&lt;&lt;2 = 4 and BoxFull 1&lt;&lt;3 = 8. None (0) is
		/// only the starting value, so a mask of 0 means creation may go ahead.
		/// </summary>
		private enum eError{
			None			= 0,		// ゲームをバグらせると出てくるよ
			MoneyLack		= 1,		// ギルが足りないよ
			IngredientLack	= 2,		// 素材が足りないよ
			BoxFull			= 3,		// これ以上装備もてないよ
		}

		private enum ePhase{
			SelectWeapon,	// 作りたい武器を選択
			Preview,		// 作りたい武器を確認
			FeverMenu,		// フィーバーメニュー
			FinalConform,	// ふぁいなるコンホーム
			CreateResult,	// 作成結果
			IngredientLack,	// 素材足りないよ未実装告知
			Result,			// 作成結果
			Error,			// いろんなストップ
		}

	    private GameObject m_Button1stDeside;							// １段階目の決定ボタン
	    private GameObject m_Button2ndDeside;							// ２段階目（fin）の決定ボタン
		private GameObject m_ButtonFinalDeside;							// ファイナル用OKボタン
		private GameObject m_ButtonFinalCancel;							// ファイナル用NGボタン

		private cWeaponCatalogWindow m_CatalogWindow = new cWeaponCatalogWindow();	// 武器カタログウインドウ
		private cRecipeView m_RecipeWindow = new cRecipeView();			// レシピウインドウ
		private cExpenseView m_ExpenseView = new cExpenseView();		// 支出ウインドウ
		private GameObject m_ResultWindow;								// 完成ウインドウ
		private cFeverGage m_FeverGage = new cFeverGage();				// フィーバーゲージ
		private cFeverMenu m_Menu = new cFeverMenu();					// フィーバーメニュー
		/// <summary>
		/// Holds the mask from checkError so startPhase(Error) can list every reason at once; for
		/// example, too little gil plus a full box gives 2 | 8 = 10.
		/// </summary>
		private int m_Error;											// １フレーム内で発生したエラーの原因
		private ePhase m_Phase;											// 現在のフェイズ
		/// <summary>
		/// Max means the sequence is still running; back sets this to Top to leave, and isEnd and
		/// getNextPhase read it.
		/// </summary>
		private eCustomWeaponSequence m_Next = eCustomWeaponSequence.Max;// 次
		
		private cWeaponList m_List;
		private cWeapon m_CreateWeapon;
		private cWeaponBox m_Box;
		/// <summary>
		/// Maps each display weapon built in start to its recipe. Preview, Result, checkError and
		/// execCreation all look up m_CreateWeapon here, so m_CreateWeapon must be a weapon taken
		/// from m_List.
		/// </summary>
		private Dictionary<cWeapon,eWeaponRecipe> m_Dict = new Dictionary<cWeapon, eWeaponRecipe>();
	    
	    public cWeaponCreateSequence(MonoBehaviour parent):base(parent){
	    }
		
		public override void update(){
			if(isEnd()){return;}
			switch(m_Phase){
			case ePhase.SelectWeapon:		// ■作成する武器を選ぶ
				m_List.update();
				// SelectedData stays set until endPhase(SelectWeapon) clears it, so a selection is
				// handled only once.
				cWeapon selected = m_List.SelectedData;
				if(selected != null){
					cSe.PlayOneShot(eSeId.DECIDE);
					m_CreateWeapon = selected;
					changePhase(ePhase.Preview);
				}
				break;
			case ePhase.Result:				// ■作成結果
				// CoroutineResult destroys the window after a click. Forcing m_Phase to Preview
				// first makes changePhase run endPhase(Preview), which tears down the catalog,
				// recipe and expense views and hides the button left under the result window.
				if(m_ResultWindow==null){
					m_Phase = ePhase.Preview;
					changePhase(ePhase.SelectWeapon);
				}
				break;
			case ePhase.Error:
				// The phase returns to Preview without changePhase, because the preview views and
				// decide button were never removed; the player can then tap again or back out.
				if(m_ResultWindow==null){
					m_Phase = ePhase.Preview;
				}
				break;
			}
		}
		
	    public override bool isEnd(){
			return (m_Next!=eCustomWeaponSequence.Max);
		}
		
		/// <summary>
		/// Walks recipe values 0 through 28. It lists a display weapon only for a recipe that has a
		/// product, is of type WeaponCreate, and whose first ingredient the player has already
		/// obtained.
		/// </summary>
		public override void start(){
			m_List = new cWeaponList();
			m_Box = new cWeaponBox();
			for(int i=0;i<29;++i){
				eWeaponRecipe recipe = (eWeaponRecipe)i;
				eWeapon product = cWeaponRecipeDB.getProduct(recipe);
				if(product == eWeapon.None){continue;}
				if(cWeaponRecipeDB.getType(recipe) != eRecipeType.WeaponCreate){continue;}
				eIngredient ingredient = cWeaponRecipeDB.getIngredient01(recipe);
				if(!cPlayerWealth.Instance.IngredientBox.isGotten(ingredient)){continue;}
				cWeapon weapon = new cWeapon();
				weapon.initialize(product, -1);
				// The New flag shows on recipes that have not been crafted yet; startPhase(Result)
				// records the first craft through notifyCreated.
				weapon.setFlag(eMateriaFlag.New, !(cPlayerWealth.Instance.IngredientBox.isCreated(recipe)));
				m_Box.addWeapon(weapon);
				// These weapons exist only for the list and recipe lookup; execCreation builds a
				// separate weapon for the player.
				m_Dict[weapon] = recipe;
			}
	        // The button is created hidden and reused: startPhase(Preview) shows it,
	        // endPhase(Preview) hides it, and taps go to tapLocal.
	        m_Button1stDeside = cCommonButton.GenerateObj("作成する",256,tapLocal);
	        m_Button1stDeside.set2D(eLayout.CENTER,new Vector3(426,576,-200),Vector3.one*0.85f);
	        m_Button1stDeside.SetActive(false);
			m_List.Box = m_Box;
			m_List.createView();
		}
		
		public override void end(){
			m_List.destroyView();

			Utility.destroy(ref m_Button1stDeside);	// 破棄
			m_RecipeWindow.destroyView();
			m_CatalogWindow.destroyView();
			m_ExpenseView.destroyView();
			m_FeverGage.destroyView();
		}

		public override void onGUI(){}
		/// <summary>
		/// The cancel sound plays in every phase, but only SelectWeapon (leave to Top) and Preview
		/// (back to selection) change state, so a back press while a window is open does nothing
		/// else.
		/// </summary>
		public override void back(){
			cSe.PlayOneShot(eSeId.CANCEL);
			switch(m_Phase){
			case ePhase.SelectWeapon:
				m_Next = eCustomWeaponSequence.Top;
				break;
			case ePhase.Preview:
				changePhase(ePhase.SelectWeapon);
				break;
			}
	    }
		
		/// <summary>
		/// フェースが開始した際の処理
		/// </summary>
		/// <param name="phase">Phase.</param>
		private void startPhase(ePhase phase){
			switch(phase){
			case ePhase.SelectWeapon:		// ■作成する武器を選ぶ
				m_List.Activation = true;
				break;
			case ePhase.Preview:			// ■作成する武器を確認
				// Fills the catalog, recipe and expense views from the chosen weapon's recipe; the
				// expense view receives both the price and the current gil.
				m_CatalogWindow.setWeapon(m_CreateWeapon);
				cLayout.SetPosition(m_CatalogWindow.getGameObject().transform, eLayout.CENTER, 106, 16, -500);
				eWeaponRecipe recipe = m_Dict[m_CreateWeapon];
				m_RecipeWindow.setRecipe(recipe);
				cLayout.SetPosition(m_RecipeWindow.getGameObject().transform, eLayout.CENTER, 106, 226, -200);

				m_ExpenseView.setMoney(cWeaponRecipeDB.getPrice(recipe), cUserData.instance.gil);
				cLayout.SetPosition(m_ExpenseView.getGameObject().transform, eLayout.CENTER, 673, 488, -200);
				// ボタンを出します
				m_Button1stDeside.SetActive(true);
				break;
			case ePhase.Result:				// ■作成結果
				// On the first craft of this recipe, marks it created and clears the ingredient
				// box's New sign, so the next list built in start no longer flags it New.
				eWeaponRecipe createdRecipe = m_Dict[m_CreateWeapon];
				// まだ武器として作成してなかったらここでフラグ
				if(!cPlayerWealth.Instance.IngredientBox.isCreated(createdRecipe)){
					cPlayerWealth.Instance.IngredientBox.notifyCreated(createdRecipe);
					cPlayerWealth.Instance.IngredientBox.NewSign = false;
				}

				string message = m_CreateWeapon.getName() + "\n"
					+ "を作成しました";
				// 評価結果ウインドウに表示
				float width = 400f;
				float height = 300f;
				m_ResultWindow = cCommonWindow.GenerateObj(width,height,eOriginIs.CENTER, true, null);
				m_ResultWindow.set2D(eLayout.CENTER,new Vector3(426,320,-990),Vector3.one);
				GameObject msgObj = cTextObj.Generate(message,eOriginIs.LEFT_TOP);
				// Places the text 32 units in from the window's top-left corner: x = 426 - 200 +
				// 32 = 258 and y = 320 - 150 + 32 = 202.
				msgObj.set2D(eLayout.CENTER,new Vector3(426-width/2+32,320-height/2+32,-992),Vector3.one,m_ResultWindow);
				StartCoroutine(CoroutineResult());
				break;
			case ePhase.Error:				// ■エラー発生
				// Appends one line per set bit, so several reasons can appear together.
				string m = "武器が作成できません！\n\n＜理由＞\n";
				if((m_Error & (1<<(int)eError.MoneyLack))!=0){
					m += "・ギルが足りません\n";
				}
				if((m_Error & (1<<(int)eError.IngredientLack))!=0){
					m += "・素材が足りません\n";
				}
				if((m_Error & (1<<(int)eError.BoxFull))!=0){
					m += "・これ以上武器が持てません\n";
				}
				float w = 400f;
				float h = 300f;
				m_ResultWindow = cCommonWindow.GenerateObj(w,h,eOriginIs.CENTER, true, null);
				m_ResultWindow.set2D(eLayout.CENTER,new Vector3(426,320,-990),Vector3.one);
				GameObject g = cTextObj.Generate(m,eOriginIs.LEFT_TOP);
				g.set2D(eLayout.CENTER,new Vector3(426-w/2+32,320-h/2+32,-992),Vector3.one,m_ResultWindow);
				StartCoroutine(CoroutineResult());
				break;
			}
		}
		
		/// <summary>
		/// あるフェーズエンドで行う処理
		/// </summary>
		/// <param name="phase">Phase.</param>
		private void endPhase(ePhase phase){
			switch(phase){
			case ePhase.SelectWeapon:
				m_List.SelectedData = null;
				m_List.Activation = false;
				break;
			case ePhase.Preview:
				m_CatalogWindow.setWeapon(null);
				m_RecipeWindow.setRecipe(eWeaponRecipe.None);
				m_ExpenseView.destroyView();
				// ボタンを消します
				m_Button1stDeside.SetActive(false);
				break;
			}
		}
		
		/// <summary>
		/// フェーズを変えるときに行う
		/// </summary>
		/// <param name="phase">Phase.</param>
		private void changePhase(ePhase phase){
			// endPhase runs on the outgoing phase before m_Phase is replaced, so whatever m_Phase
			// holds when this is called decides what gets torn down.
			endPhase(m_Phase);
			m_Phase = phase;
			startPhase(m_Phase);
		}

		public override eCustomWeaponSequence getNextPhase(){
			return m_Next;
		}
		
		private void tapLocal(GameObject obj){
			if(obj == m_Button1stDeside){
				switch(m_Phase){
				case ePhase.Preview:
					// エラーをチェック
					m_Error = checkError();
					if(m_Error == 0){	// エラーがないなら
						cSe.PlayOneShot(eSeId.DECIDE);
						// startPhase is called directly instead of through changePhase, so
						// endPhase(Preview) does not run and the preview stays under the window
						// until update sees it closed. The message is built before execCreation
						// spends anything.
						startPhase(ePhase.Result);
						m_Phase = ePhase.Result;
						execCreation();
					}else{
						cSe.PlayOneShot(eSeId.COUNT_DOWN);
						// This path also skips endPhase, which leaves the preview in place so
						// update can simply set the phase back to Preview.
						m_Phase = ePhase.Error;
						startPhase(ePhase.Error);
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Skips the current frame, then polls each frame for a click anywhere. Destroying
		/// m_ResultWindow is what update waits for to leave Result or Error.
		/// </summary>
		private IEnumerator CoroutineResult(){
			yield return null;
			while(!Rebirth1.Duel.Common.anywhereClick()){
				yield return null;
			}
			cSe.PlayOneShot(eSeId.DECIDE);
			Utility.destroy(ref m_ResultWindow);
		}
		
		/// <summary>
		/// Runs only after checkError returned 0 in tapLocal. It adds a fresh weapon of the
		/// recipe's product to the player's weapon box rather than the display weapon, subtracts
		/// the price from gil, and removes each ingredient in its required count.
		/// </summary>
		private void execCreation(){
			// 実際に消費したりするよ実行だよ
			eWeaponRecipe recipe = m_Dict[m_CreateWeapon];
			cWeapon created = new cWeapon();
			created.initialize(cWeaponRecipeDB.getProduct(recipe), -1);
			cPlayerWealth.Instance.WeaponBox.addWeapon(created);
			cUserData.instance.gil -= cWeaponRecipeDB.getPrice(recipe);
			cIngredientBox ibox = cPlayerWealth.Instance.IngredientBox;
			int num = cWeaponRecipeDB.getIngredientNumber(recipe);
			for(int i=0;i<num;++i){
				eIngredient ingredient = cWeaponRecipeDB.getIngredient(recipe,i);
				int loss = cWeaponRecipeDB.getNumber(recipe,i);
				ibox.remove(ingredient,loss);
			}
		}
		
		/// <summary>
		/// ゲーム的な都合を調べるよ
		/// </summary>
		/// <returns>The error.</returns>
		private int checkError(){
			eWeaponRecipe recipe = m_Dict[m_CreateWeapon];
			// 所持金＜必要金？
			int error = (int)eError.None;
			// Gil and price are compared as long; for example, a price of 500 against 300 gil sets
			// bit 2.
			long money = cUserData.instance.gil;
			long need = cWeaponRecipeDB.getPrice(recipe);
			if(need > money){
				error |= 1<<(int)eError.MoneyLack;
			}
			// 素材の数チェック
			int num = cWeaponRecipeDB.getIngredientNumber(recipe);
			// Stops at the first shortfall, since the IngredientLack bit needs setting only once;
			// needing 3 of an ingredient while holding 2 sets bit 4.
			for(int i=0;i<num;++i){
				eIngredient ingredient = cWeaponRecipeDB.getIngredient(recipe,i);
				int neednum = cWeaponRecipeDB.getNumber(recipe,i);
				int haveNum = cPlayerWealth.Instance.IngredientBox.getNumber(ingredient);
				if(neednum > haveNum){
					error |= 1<<(int)eError.IngredientLack;
					break;
				}
			}
			// 武器Boxは空きがある？
			if(cPlayerWealth.Instance.WeaponBox.isFull()){
				error |= 1<<(int)eError.BoxFull;
			}
			return error;
		}
	}
}
