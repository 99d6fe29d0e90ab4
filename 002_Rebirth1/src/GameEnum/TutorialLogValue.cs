namespace GameEnum {
    /// <summary>
    /// None is 0 and every later member takes the next value in declaration order, so new steps
    /// must be appended at the end. Inserting or reordering a member renumbers every step after it:
    /// DownLoad is 1, SelectCustomTutorial 13, FinishCustomTutorial 35.
    /// </summary>
    public enum TutorialLogValue {
        None = 0,
        DownLoad,
        Titile,
        InputName,
        DecideName,
        SkipTutorial,             //チュートリアル飛ばし
        NotSkipTutorial,          //チュートリアル続行
        StartMovie,               //ムービー開始
        PrologueMissionClear,     //プロローグミッションクリア
        PrologueMissionResult,    //プロローグミッション結果
        PrologueMissionGetReward, //プロローグミッション報酬受け取り
        DisplayGetReward,         //報酬に応じた差し込みムービー
        Home,                     //ホーム画面に戻る
        SelectCustomTutorial,     //カスタムメニューチュートリアル開始
        SkipCustomTutorial,        //カスタムメニューチュートリアル飛ばし
        NotSkipCustomTutorial,     //カスタムメニューチュートリアル続行
        SelectWeapon,             //武器選択
        SelectStrengthenWeapon,   //武器強化開始
        StrengthenWeapon,         //武器強化
        ConfirmStrengthenWeapon,  //武器強化結果確認
        StartStrengthenWeaponMovie, //父へ
        SelectEquipMateria,         //マテリア装備選択
        EquippedMateria,            //子へ
        SelectBike,                 //バイク選択
        SelectStrengthenBike,       //バイク強化開始
        StrengthenBike,             //バイク強化
        ConfirmStrengthenBike,      //バイク強化結果確認
        StartStrengthenBikeMovie,   //父へ
        StrengthenedBike,           //子へ
        SelectMateria,              //強化するマテリア選択
        SelectStrengthenMateria,    //マテリア強化開始
        StrengthenMateria,          //マテリア強化
        ConfirmStrengthenMateria,   //マテリア強化結果確認
        StartStrengthenMateriaMovie, //父へ
        StrengthenedMateria,        //子へ
        FinishCustomTutorial,            //次のミッションチュートリアルムービー開始
        SelectMission,              //ミッション選択
        MissionSelect,              //ミッション選択画面に遷移
        MissionPrepare,             //ミッション準備画面に遷移
        SelectSupportCharacter,     //サポートキャラクター選択
        FinishMissionTutorial,      //ミッションツチュートリアル終了
        SelectRoulette,             //ルーレット選択（チュートリアル終了時）
        SelectTalk,                 //お知らせ選択（チュートリアル終了時）
        SelectShop,                 //ショップ選択（チュートリアル終了時）
        SelectOther,                //その他選択（チュートリアル終了時）
        /// <summary>
        /// Each mission has three consecutive codes (start, result, reward), so the missions sit
        /// three apart. StartMission11 is 45, StartMission12 48, and StartMission15 57.
        /// </summary>
        StartMission11,             //ミッション１－１開始
        ResuletMission11,           //ミッション１－１リザルト画面に遷移
        GetRewardMission11,         //ミッション１－１報酬受け取り
        StartMission12,             //ミッション1-2開始
        ResuletMission12,           //ミッション1-2リザルト画面に遷移
        GetRewardMission12,         //ミッション1-2報酬受け取り
        StartMission13,             //ミッション1-3開始
        ResuletMission13,           //ミッション1-3リザルト画面に遷移
        GetRewardMission13,         //ミッション1-3報酬受け取り
        StartMission14,             //ミッション1-4開始
        ResuletMission14,           //ミッション1-4リザルト画面に遷移
        GetRewardMission14,         //ミッション1-4報酬受け取り
        StartMission15,             //ミッション1-5開始
        ResuletMission15,           //ミッション1-5リザルト画面に遷移
        GetRewardMission15,         //ミッション1-5報酬受け取り
        /// <summary>
        /// These follow GetRewardMission15 (59) by position alone. PrologueMissionFirstPlay is 60
        /// and AddRewardFisrtFinish 63.
        /// </summary>
        PrologueMissionFirstPlay,   //登場時のプロローグから始まるのかどうか
        CreateNewUserId,            //ユーザIDの所得用
        EndMissionFisrtFinish,      //新しいミッション終了
        AddRewardFisrtFinish,       //新しいミッション報酬設定
    }
}
