namespace GameEnum {
    /// <summary>
    /// Values are positional from None = 0, so append new uses at the end. AlwaysRoulette is 9 and
    /// must stay 9.
    /// </summary>
    public enum UseGemLogType {
        None = 0,
        RecoverGasoline,       //バイクの燃料回復
        RecoverSupporter,      //サポート燃料回復
        ExtendWeapon,          //武器強化スロット
        ExtendBike,            //バイク強化スロット
        ExtendMateria,         //マテリア鍛錬スロット
        ContinueMission,       //ミッションコンテニュー
        Roulette,              //Rルーレット再挑戦
        Exchange,              //追加記念品交換
        AlwaysRoulette,        //15連ルーレット再挑戦
    }
}
