using System.Collections.Generic;

namespace NCMB
{
    /// <summary>
    /// 検索処理の実行結果を通知するコールバック
    /// </summary>
    public delegate void NCMBQueryCallback<T> (List<T> objects, NCMBException error);
}
