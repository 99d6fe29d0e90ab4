/*
 * Serializable record of a marker name, its new parent's name, and its pose after the switch.
 */
using UnityEngine;

[System.Serializable]
public class cAttach
{
    public string Name;            // 目印名称
    public string ParentName;      // 切替先の親の名称
    public Vector3 Position;       // 切替後のポシション
    public Vector3 Rotation;       // 切替後の傾き
}
