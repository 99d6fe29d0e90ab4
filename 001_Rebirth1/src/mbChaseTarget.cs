using UnityEngine;

/// <summary>
/// Tap target of an enemy or boss: scores how close a screen point is to the object on screen.
/// </summary>
public class mbChaseTarget : MonoBehaviour
{
	/// <summary>
	/// radius minus the screen distance from point to this object; 0 or less means outside.
	/// </summary>
	public float IsInner(Vector2 point, float radius)
	{
		Camera cam = cChaseCamera.TrueCamera != null ? cChaseCamera.TrueCamera.camera : Camera.main;
		if (cam == null) {
			return 0.0f;
		}
		Vector3 sp = cam.WorldToScreenPoint(transform.position);
		if (sp.z < 0.0f) {
			return 0.0f;
		}
		return radius - Vector2.Distance(point, new Vector2(sp.x, sp.y));
	}
}
