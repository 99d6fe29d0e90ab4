using System;
using System.Text;
using UnityEngine;

using System.Security.Cryptography;

/// <summary>
/// cMd5
/// </summary>
public class cMd5{
    //-----------------------------------------------------------------------
    /// <summary>
    /// 内　容：　MD5生成
    /// パラメタ：　文字列
    /// リターン：　MD5
    /// </summary>
    //-----------------------------------------------------------------------
    public static string get(string srcStr)
    {
        //バイト配列を作成する
        Encoding enc = Encoding.GetEncoding("UTF-8");//エンコードを取得
        // A null srcStr throws ArgumentNullException.
        byte[] srcBytes = enc.GetBytes(srcStr);//文字列をバイト配列に変換
        
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(srcBytes);

        // BitConverter gives uppercase pairs joined by dashes. For example, {0x0A, 0xFF} gives
        // "0A-FF", which becomes "0aff". A full digest ends up as 32 lowercase hex characters.
        string retStr = BitConverter.ToString(hashBytes);
        retStr = retStr.Replace("-", "");//"-"を取る
        return retStr.ToLower();//小文字で返す        
    }
}
