/*
 * Runs the materia synthesis screen as a duel phase. It steps through choosing a base materia,
 * choosing the synthesis method, picking ingredients from either the materia list or the item
 * list, a preview, a demonstration dialog and the result. Every phase change goes through the
 * Phase setter, which tears the old phase down in endPhase before building the new one in
 * initPhase, so the two switches must stay paired; for example, each button layer pushed on entry
 * is popped on exit. update polls the child widgets' Result values each frame, acts on them and
 * resets them to their Max value. Chosen ingredients are kept as an ordered thumbnail list,
 * numbered from 1 and capped at MAX_INGREDIENT, and are copied into a materia array when the
 * player decides.
 */
using UnityEngine;

namespace Rebirth1.Custom
{
    public class cMateriaSynthesisMode : Duel.cDuelPhase
    {
        //####################################################################################
        //##　定義
        //####################################################################################
        /// <summary>
        /// 合成強化画面 進行状態
        /// </summary>
        public enum ePhase : int
        {
            /// <summary>
            /// None is the finished state: isEnd reports true here, and stepping back from
            /// SelectBase lands on it. The order of these values matters because back and update
            /// move between phases with ++ and --.
            /// </summary>
            None,					// なし

            SelectBase,				// 強化対象のマテリアを選ぶ
            ConfirmBase,			// 強化対象のマテリアの確認画面（強化開始 or 中止）
            SelectIngredientMateria,// 素材に使うマテリアを選ぶ
            SelectIngredientItem,	// 素材に使うアイテムを選ぶ
            Preview,				// 強化結果予想
            Demonstration,			// 強化演出
            Result,					// 強化結果
        };

        /// <summary>
        /// 素材の最大数
        /// </summary>
        public static int MAX_INGREDIENT = 5;

        //####################################################################################
        //##　メンバメソッド
        //####################################################################################
        public override void start()
        {
            // 戻るボタン
            Common.cCommonBack.Show();

            // メニューモジュールの読み込み
            Duel.c2dResourceManager.load4Module(Duel.eModule.Menu);
            Duel.c2dResourceManager.load4Module(Duel.eModule.Always);

            // 強化対象マテリア選択
            m_List.createView();

            // initPhase is called directly rather than through the setter because there is no
            // previous phase to end; m_Phase starts at SelectBase, so this sets up base selection.
            initPhase();
        }
    

        /// <summary>
        /// The mode ends once Phase reaches None, either by backing out of SelectBase or after the
        /// result window reports it is finished.
        /// </summary>
        public override bool isEnd() {return Phase == ePhase.None;}

        public override void end()
        {
            m_List.destroyView();
        }

        public override void back()
        {
            // Back does nothing once the mode has reached None.
            if(Phase != ePhase.None)
            {
                // 戻った場合	All --> Other
                switch(Phase)
                {
                // Item selection sits one enum value past materia selection, but both are entered
                // from ConfirmBase, so backing out of the item list returns to ConfirmBase instead
                // of the materia list.
                case ePhase.SelectIngredientItem:
                    {
                        Phase = ePhase.ConfirmBase;
                    }
                    break;
                default:
                    {
                        // Every other phase steps to the previous enum value through the setter:
                        // Preview goes to SelectIngredientItem, SelectIngredientMateria to
                        // ConfirmBase, and SelectBase to None, which ends the mode.
                        Phase--;
                    }
                    break;
                }
            }
        }

        public override void update()
        {
            switch(Phase)
            {
            case ePhase.SelectBase:				// 強化対象のマテリアを選ぶ
                {
                    m_List.update();
                    // SelectedData is cleared once it is consumed, so the same pick is not handled
                    // again next frame.
                    if(m_List.SelectedData != null)
                    {
                        m_BaseMateria = m_List.SelectedData;
                        m_List.SelectedData = null;
                        Sys.cSe.PlayOneShot(Sys.eSeId.DECIDE);
                        // Phase++ runs through the setter, ending SelectBase and starting
                        // ConfirmBase.
                        Phase++;
                    }
                }
                break;
            case ePhase.ConfirmBase:			// 強化対象のマテリアの確認画面（強化開始 or 中止）
                {
                    // Any other Result value leaves the phase unchanged, so this keeps polling
                    // until a button sets one.
                    switch(m_Confirm1.Result)
                    {
                    case cMateriaSynthesisConfirm.eSelection.UseMateria:	// マテリアを素材として使用
                        {
                            Phase = ePhase.SelectIngredientMateria;
                        }
                        break;
                    case cMateriaSynthesisConfirm.eSelection.UseItem:		// アイテムを素材として使用
                        {
                            Phase = ePhase.SelectIngredientItem;
                        }
                        break;
                    case cMateriaSynthesisConfirm.eSelection.Cancel:		// 「そうびさくせいをやめる」
                        {
                            // Cancel returns to SelectBase, whose initPhase rebuilds the materia
                            // list view.
                            Phase--;
                        }
                        break;
                    }
                }
                break;
            case ePhase.SelectIngredientMateria:// 素材に使うマテリアを選ぶ
                {
                    // While the popup is showing, list and button input is not processed; any
                    // click only dismisses the popup.
                    if(cPopupWindow.isLock())
                    {
                        if(Duel.Common.anywhereClick())
                        {
                            cPopupWindow.hideDialog();
                            Sys.cSe.PlayOneShot(Sys.eSeId.DECIDE);
                        }
                    }
                    else
                    {
                        m_List.update();
                        if(m_List.SelectedData != null)
                        {
                            // SelectedData is cleared, but SelectedContainer still holds the
                            // tapped entry, and its thumbnail is toggled in or out of the
                            // ingredient selection.
                            m_List.SelectedData = null;
                            selectIngredientMateria(m_List.SelectedContainer.getThumbnail());
                        }

                        switch(m_Confirm2.Result)
                        {
                        case cSelection_DecideOrClear.eSelection.Clear:	// 選択解除
                            {
                                for(int i = 0; i < m_IngredientNumber; i++){
                                    m_IngredientThumbnails[i].select(-1);
                                }
                                m_IngredientNumber = 0;
                                Sys.cSe.PlayOneShot(Sys.eSeId.CANCEL);
                            }
                            // Resetting to Max consumes the button press, so it acts only once.
                            m_Confirm2.Result = cSelection_DecideOrClear.eSelection.Max;
                            break;
                        case cSelection_DecideOrClear.eSelection.Decide:	// 決定
                            {
                                // Deciding with nothing selected keeps the phase and shows a
                                // notice instead.
                                if(m_IngredientNumber <= 0)
                                {
                                    Sys.cSe.PlayOneShot(Sys.eSeId.COUNT_DOWN);
                                    cPopupWindow.showDialog("何も選択されて居ません。\n合成に使用するアイテムを選んでください。\n5個まで選択できます。");
                                }
                                else
                                {
                                    Sys.cSe.PlayOneShot(Sys.eSeId.DECIDE);
                                    // The array is sized to the exact count, so index i holds the
                                    // materia shown with selection number i+1.
                                    m_IngredientMaterias = new GM.cMateria[m_IngredientNumber];
                                    for(int i = 0; i < m_IngredientNumber; i++){
                                        m_IngredientMaterias[i] = m_IngredientThumbnails[i].getMateria();
                                    }

                                    // m_IngredientNumber is kept here because Preview's initPhase
                                    // passes it to setIngredients; Preview's endPhase resets it.
                                    Phase = ePhase.Preview;
                                }
                            }
                            m_Confirm2.Result = cSelection_DecideOrClear.eSelection.Max;
                            break;
                        }
                    }
                }
                break;
            case ePhase.SelectIngredientItem:	// 素材に使うアイテムを選ぶ
                {
                    if(cPopupWindow.isLock())
                    {
                        if(Duel.Common.anywhereClick())
                        {
                            cPopupWindow.hideDialog();
                            Sys.cSe.PlayOneShot(Sys.eSeId.DECIDE);
                        }
                    }
                    else
                    {
                        // Same flow as the materia case, but picks come from m_IngredientList,
                        // whose SelectedContainer is passed in directly as the thumbnail.
                        m_IngredientList.update();
                        if(m_IngredientList.SelectedData != null)
                        {
                           m_IngredientList.SelectedData = null;
                           selectIngredientMateria(m_IngredientList.SelectedContainer);
                        }

                        switch(m_Confirm2.Result)
                        {
                        case cSelection_DecideOrClear.eSelection.Clear:	// 選択解除
                            {
                                for(int i = 0; i < m_IngredientNumber; i++){
                                    m_IngredientThumbnails[i].select(-1);
                                }
                                m_IngredientNumber = 0;
                                Sys.cSe.PlayOneShot(Sys.eSeId.CANCEL);
                            }
                            m_Confirm2.Result = cSelection_DecideOrClear.eSelection.Max;
                            break;
                        case cSelection_DecideOrClear.eSelection.Decide:	// 決定
                            {
                                if(m_IngredientNumber <= 0)
                                {
                                    Sys.cSe.PlayOneShot(Sys.eSeId.COUNT_DOWN);
                                    cPopupWindow.showDialog("何も選択されて居ません。\n合成に使用するアイテムを選んでください。\n5個まで選択できます。");
                                }
                                else
                                {
                                    Sys.cSe.PlayOneShot(Sys.eSeId.DECIDE);
                                    m_IngredientMaterias = new GM.cMateria[m_IngredientNumber];
                                    for(int i = 0; i < m_IngredientNumber; i++){
                                        m_IngredientMaterias[i] = m_IngredientThumbnails[i].getMateria();
                                    }
                                    Phase = ePhase.Preview;
                                }
                            }
                            m_Confirm2.Result = cSelection_DecideOrClear.eSelection.Max;
                            break;
                        }
                    }
                }
                break;
            case ePhase.Preview:				// 強化結果予想
                // Clear always returns to the item list, whichever ingredient path led here.
                switch(m_Confirm3.Result)
                {
                case cMateriaSynthesisPreview.eSelection.Clear:// 素材選択をやり直す
                    Phase = ePhase.SelectIngredientItem;
                    Sys.cSe.PlayOneShot(Sys.eSeId.CANCEL);
                    break;
                case cMateriaSynthesisPreview.eSelection.Decide:// 強化開始
                    Sys.cSe.PlayOneShot(Sys.eSeId.DECIDE);
                    Phase = ePhase.Demonstration;
                    break;
                }
                // Reset every frame, so a choice is handled only in the frame it is read.
                m_Confirm3.Result = cMateriaSynthesisPreview.eSelection.Max;
                break;
            case ePhase.Demonstration:			// 強化演出
                // Any click advances to Result.
                if(Duel.Common.anywhereClick())
                {
                    Sys.cSe.PlayOneShot(Sys.eSeId.DECIDE);
                    ++Phase;
                }
                break;
            case ePhase.Result:					// 強化結果
                m_ResultWindow.update();
                // The mode ends when the result window reports it is finished.
                if(m_ResultWindow.isEnd())
                {
                    Phase = ePhase.None;
                }
                break;
            }
        }
     
        /// <summary>
        /// 素材に選択しているマテリアの処理
        /// </summary>
        /// <param name="thumb"></param>
        private void selectIngredientMateria(cMateriaThumbnailOld thumb)
        {
            // Toggles thumb. If it is already among the first m_IngredientNumber entries (compared
            // by reference) it is removed; otherwise it is appended when there is room.
            int removeTarget = -1;
            for(int i = 0; i < m_IngredientNumber; i++)
            {
                if(thumb == m_IngredientThumbnails[i])
                {
                    m_IngredientThumbnails[i].select(-1);
                    removeTarget = i;
                    break;
                }
            }

            if(removeTarget >= 0)
            {
                // Later entries shift down one slot and are renumbered with their new position
                // counted from 1. For example, with A, B, C numbered 1, 2, 3, removing A moves B
                // to slot 0 as 1 and C to slot 1 as 2; slot 2 is then nulled and the count drops
                // to 2.
                for(int i = removeTarget + 1; i < m_IngredientNumber; i++)
                {
                    m_IngredientThumbnails[i-1] = m_IngredientThumbnails[i];
                    m_IngredientThumbnails[i-1].select(i);
                }
                m_IngredientThumbnails[--m_IngredientNumber] = null;
                Sys.cSe.PlayOneShot(Sys.eSeId.CANCEL);
            }
            else
            {
                if(m_IngredientNumber < MAX_INGREDIENT)
                {
                    m_IngredientThumbnails[m_IngredientNumber] = thumb;
                    m_IngredientNumber++;
                    // select receives the count after the increment, so the first pick shows 1.
                    thumb.select(m_IngredientNumber);
                    Sys.cSe.PlayOneShot(Sys.eSeId.DECIDE);
                    return;
                }
                // At the cap the pick is refused, and only a sound plays.
                Sys.cSe.PlayOneShot(Sys.eSeId.COUNT_DOWN);
            }
        }

        /// <summary>
        /// <c>Phase</c>開始処理
        /// </summary>
        private void initPhase()
        {
            // Builds the UI of the phase just entered; the setter calls it after endPhase of the
            // previous phase.
            switch(Phase)
            {
            case ePhase.SelectBase:				// 強化対象のマテリアを選ぶ
                m_List.createView();
                m_List.Activation = true;
                m_List.changeMode(eMateriaListMode.SingleSelect);
                Common.cCommonScreen.message = "合成強化したいマテリアを選んでください";
                break;
            case ePhase.ConfirmBase:			// 強化対象のマテリアの確認画面（強化開始 or 中止）
                Common.cCommonBack.Close();
                // The button layer pushed here is popped in ConfirmBase's endPhase; Preview and
                // Demonstration pair their pushes the same way.
                Sys.cButtonReceiver.PushLayer();
                m_Confirm1.show();
                // Previews the base materia alone, with no ingredients passed.
                m_ResultWindow.preview(Sys.eLayout.CENTER, new Vector3(16f, 100f, -600f), m_BaseMateria, null);
                Common.cCommonScreen.message = "強化方法を選んでください";
                // Entering ConfirmBase drops any previously chosen ingredients, so returning here
                // from either selection phase starts the choice over.
                for(int i = 0; i < m_IngredientNumber; i++)
                {
                    m_IngredientThumbnails[i].select(-1);
                }
                m_IngredientNumber = 0;
                break;
            case ePhase.SelectIngredientMateria:// 素材に使うマテリアを選ぶ
                m_List.Activation = true;
                m_List.changeMode(eMateriaListMode.SynthesisSelect);
                m_Confirm2.show();
                Common.cCommonScreen.message = "強化素材を5つまで選んでください";
                break;
            case ePhase.SelectIngredientItem:	// 素材に使うアイテムを選ぶ
                // The materia list is replaced by the ingredient list; this phase's endPhase
                // destroys the ingredient list and recreates the materia list.
                m_List.destroyView();
                m_Confirm2.show();
                m_IngredientList.createView();
                Common.cCommonScreen.message = "強化素材を5つまで選んでください";
                break;
            case ePhase.Preview:				// 強化結果予想
                Common.cCommonBack.Close();
                Sys.cButtonReceiver.PushLayer();
                m_Confirm3.show();
                // m_IngredientNumber still holds the count chosen in the previous phase.
                m_Confirm3.setIngredients(m_IngredientMaterias, m_IngredientNumber);
                m_ResultWindow.preview(Sys.eLayout.CENTER, new Vector3(16f, 100f, -600f), m_BaseMateria, m_IngredientMaterias);
                Common.cCommonScreen.message = "合成結果予想";
                break;
            case ePhase.Demonstration:			// 強化演出
                m_List.destroyView();
                Sys.cButtonReceiver.PushLayer();
                cPopupWindow.showDialog("製品版では合成演出が入ります。\nタップして進みます。");
                Common.cCommonScreen.message = "合成演出";
                Common.cCommonBack.Close();
                break;
            case ePhase.Result:					// 強化結果
                m_ResultWindow.result(Sys.eLayout.CENTER, new Vector3(16f, 200f, -600f), m_BaseMateria, m_IngredientMaterias);
                Common.cCommonScreen.message = "合成結果";
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// <c>Phase</c>終了時処理
        /// </summary>
        private void endPhase()
        {
            // Undoes what initPhase set up for the phase being left; it runs before m_Phase
            // changes.
            switch(Phase)
            {
            case ePhase.SelectBase:	// 強化対象のマテリアを選ぶ
                m_List.Activation = false;
                if(m_List.SelectedContainer != null){
                    // Restores the tapped entry's color to white.
                    Duel.cAssist.changeColor(m_List.SelectedContainer.getGameObject(), Color.white);
                }
                break;
            case ePhase.ConfirmBase:// 強化対象のマテリアの確認画面（強化開始 or 中止）
                Sys.cButtonReceiver.PopLayer();
                Common.cCommonBack.Open();
                m_Confirm1.hide();
                m_ResultWindow.destroy();
                break;
            case ePhase.SelectIngredientMateria:// 素材に使うマテリアを選ぶ
                m_List.Activation = false;
                m_Confirm2.hide();
                break;
            case ePhase.SelectIngredientItem:	// 素材に使うアイテムを選ぶ
                m_IngredientList.destroyView();
                m_List.createView();
                m_Confirm2.hide();
                break;
            case ePhase.Preview:				// 強化結果予想
                // Leaving Preview, forward to Demonstration or back to the item list, clears the
                // selection, while m_IngredientMaterias keeps the copied materias for the Result
                // phase.
                for(int i = 0; i < m_IngredientNumber; i++)
                {
                    m_IngredientThumbnails[i].select(-1);
                }
                m_IngredientNumber = 0;
                m_ResultWindow.destroy();
                 Sys.cButtonReceiver.PopLayer();
                 Common.cCommonBack.Open();
                m_Confirm3.hide();
                break;
            case ePhase.Demonstration:			// 強化演出
                cPopupWindow.hideDialog();
                Sys.cButtonReceiver.PopLayer();
                break;
            case ePhase.Result:					// 強化結果
                m_ResultWindow.destroy();
                break;
            default:
                break;
            }
        }
    
      
        //####################################################################################
        //##　プロパティ
        //####################################################################################
        private ePhase Phase
        {
            set
            {
                // Every assignment, including ++, -- and one to the same value, runs endPhase for
                // the old phase and then initPhase for the new one.
                endPhase();
                m_Phase = value;
                initPhase();
            }
            get
            {
                return m_Phase;
            }
        }
      
      
        //####################################################################################
        //##　メンバ変数定義
        //####################################################################################
        /// <summary>
        /// 強化対象とする<c>cMateria</c>インスタンス
        /// </summary>
        private GM.cMateria m_BaseMateria;
        /// <summary>
        /// 強化に使用する素材とする<c>cMateria</c>インスタンス
        /// </summary>
        private GM.cMateria[] m_IngredientMaterias;
        /// <summary>
        /// Count of valid entries at the start of m_IngredientThumbnails, from 0 to MAX_INGREDIENT.
        /// </summary>
        private int m_IngredientNumber;
        private cMateriaListOld m_List = new cMateriaListOld();
        private cIngredientListOld m_IngredientList = new cIngredientListOld();
        /// <summary>
        /// Starts at SelectBase, which start() sets up.
        /// </summary>
        private ePhase m_Phase = ePhase.SelectBase;
        /// <summary>
        /// Selected thumbnails in pick order, sized from MAX_INGREDIENT when the instance is built.
        /// Slots at or beyond m_IngredientNumber may be null or hold earlier references.
        /// </summary>
        private cMateriaThumbnailOld[] m_IngredientThumbnails = new cMateriaThumbnailOld[MAX_INGREDIENT];
        /// <summary>
        /// Offers using materias or items as ingredients, or cancelling; update reads its Result in
        /// ConfirmBase.
        /// </summary>
        private cMateriaSynthesisConfirm m_Confirm1 = new cMateriaSynthesisConfirm();
        /// <summary>
        /// 「消去」、「決定」ボタンを表示するクラス
        /// </summary>
        private cSelection_DecideOrClear m_Confirm2 = new cSelection_DecideOrClear();
        /// <summary>
        /// Preview buttons and ingredient row; update reads and resets its Result.
        /// </summary>
        private cMateriaSynthesisPreview m_Confirm3 = new cMateriaSynthesisPreview();
        /// <summary>
        /// Shows the base preview in ConfirmBase and Preview, and the final result in Result.
        /// </summary>
        private cMateriaSynthesisResult m_ResultWindow = new cMateriaSynthesisResult();
    };
}	// Rebirth1.Custom
