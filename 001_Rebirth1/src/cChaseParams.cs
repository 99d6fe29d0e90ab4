/**
 * パフォーマンス対応(GC負担低減)のためパラメタの配列を static で all in oneで保持するクラス。
 */
public class cChaseParams
{
    /// <summary>
    /// Constants are compiled into every using assembly as literal values, so a change here takes
    /// effect only after those callers are rebuilt. Boss speeds are 200, except 190 here and 180
    /// for BOSS019.
    /// </summary>
    public const float BOSS001_SPEED = 190.0f;

    public const float BOSS002_SPEED = 200.0f;
    public const float BOSS003_SPEED = 200.0f;
    public const float BOSS004_SPEED = 200.0f;
    public const float BOSS005_SPEED = 200.0f;
    public const float BOSS006_SPEED = 200.0f;
    public const float BOSS007_SPEED = 200.0f;
    public const float BOSS008_SPEED = 200.0f;
    public const float BOSS009_SPEED = 200.0f;
    public const float BOSS010_SPEED = 200.0f;
    public const float BOSS011_SPEED = 200.0f;
    public const float BOSS012_SPEED = 200.0f;
    public const float BOSS013_SPEED = 200.0f;
    public const float BOSS014_SPEED = 200.0f;
    public const float BOSS015_SPEED = 200.0f;

    public const float BOSS017_SPEED = 200.0f;
    public const float BOSS018_SPEED = 200.0f;
    public const float BOSS019_SPEED = 180.0f;

    //バリケードを叩いたら1秒間メインフレームでスピードを落とす処理を行う
    //※※※※　注意：以下の値は可変変数 Global_Sys_001 で管理すること ※※※※
    public const float FENCE01_HIT_DEC_SPEED = 150.0f;
    /// <summary>
    /// Barricade values fall from 150 and 100 for the first two kinds to 50 for kinds 3 through 8.
    /// </summary>
    public const float FENCE02_HIT_DEC_SPEED = 100.0f;

    public const float FENCE03_HIT_DEC_SPEED = 50.0f; //これは、バリケードの波の間隔に連動
    public const float FENCE04_HIT_DEC_SPEED = 50.0f; //これは、バリケードの波の間隔に連動
    public const float FENCE05_HIT_DEC_SPEED = 50.0f; //これは、バリケードの波の間隔に連動
    public const float FENCE06_HIT_DEC_SPEED = 50.0f; //これは、バリケードの波の間隔に連動
    public const float FENCE07_HIT_DEC_SPEED = 50.0f; //これは、バリケードの波の間隔に連動
    public const float FENCE08_HIT_DEC_SPEED = 50.0f; //これは、バリケードの波の間隔に連動

    /// <summary>
    /// Equal to FENCE02 now, but a separate constant, so changing one leaves the other as it is.
    /// </summary>
    public const float UNKNOWN_HIT_DEC_SPEED = 100.0f;
}
