/// <summary>
/// Enumerates course piece kinds. Members take implicit values 0 to 25 in declared order, with
/// STRAIGHT02 last at 25, so inserting a member earlier shifts the number of every later one and
/// changes any eMAPID data kept by number.
/// </summary>
public class cChaseMapPartsID
{
    public enum eMAPID
    {
        STRAIGHT00,//直線
        STRAIGHT01,
        CURVE_L00,//左カーブ
        CURVE_R00,//右カーブ
        JUMP_00, //ジャンプ

        DOWN_START00,//下り坂
        DOWN_MID00,
        DOWN_END00,
        UP_START00,//上り坂
        UP_MID00,
        UP_END00,

        LJUNC_START00,//左分岐
        LJUNC_MID00,
        LJUNC_END00,

        RBANK_START00,//右バンク
        RBANK_MID00,
        RBANK_END00,
        LBANK_START00,//左バンク
        LBANK_MID00,
        LBANK_END00,

        TUNNEL_START00,//トンネル
        TUNNEL_MID00,
        TUNNEL_L00,
        TUNNEL_R00,
        TUNNEL_END00,

        STRAIGHT02
    }
}
