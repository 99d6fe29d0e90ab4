namespace Rebirth1.Chase
{
    /// <summary>
    /// スポーン位置から分岐条件
    /// </summary>
    public enum eMateriaBranch
    {
        //#　Base1からの分岐
        Base01 = 0,     //スポーン位置1の結果をそのまま送る
        /// <summary>
        /// Each spawn base has three branches in a row, so base n starts at 3 times (n minus 1).
        /// </summary>
        Burst01,        //スポーン位置１結果を応用
        All01,          //スポーン1の全方位タイプに分岐
        //#　Base2からの分岐
        Base02,         //スポーン位置2の結果をそのまま送る
        Burst02,        //スポーン位置2の結果を応用
        All02,          //スポーン2の全方位タイプに分岐
        //#　Base3からの分岐
        Base03,         //スポーン位置3の結果をそのまま送る
        Burst03,        //スポーン位置3の結果を応用
        All03,          //スポーン3の全方位タイプに分岐

        /// <summary>
        /// Max is 9, three branches for each of three bases.
        /// </summary>
        Max,
    }
}
