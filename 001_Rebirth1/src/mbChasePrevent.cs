using UnityEngine;

/// <summary>
/// Marker under the chase camera that cMakeMap.PreventEnable switches on and off.
/// </summary>
public class mbChasePrevent : MonoBehaviour
{
}
