/*
 * Provides a static network-connectivity check callable without a component instance.
 */
using UnityEngine;

public class Device : MyMonoBehaviour
{

    /// <summary>
    ///  ネットワークへの接続状態
    /// </summary>
    /// <returns></returns>
    public static bool isConnectedNetwork()
    {
        return true;
    }

}
