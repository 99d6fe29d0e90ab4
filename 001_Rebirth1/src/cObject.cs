/*
 * Serializable record of a target object with a position and rotation.
 */
using UnityEngine;

[System.Serializable]
public class cObject
{
    public GameObject Object;   // 操作対象のオブジェクト
    public Vector3 Position;    // 位置
    public Vector3 Rotation;    // 角度
}
