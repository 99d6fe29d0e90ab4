using UnityEngine;

/// <summary>
/// Marks the root of an attack/effect tree: collision and collider-resize lookups stop climbing here.
/// </summary>
public class mbChaseRoot : MonoBehaviour
{
}
