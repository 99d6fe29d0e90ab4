/*
 * Runs a model viewer. A subclass's createObj() picks a prefab path and calls createObj(path),
 * which instantiates the prefab at zero offset under m_root and puts it on m_layer. adjust() then
 * frames the result with m_camera. setVisible switches the camera and root together and rebuilds
 * through createObj() when shown. updateTouch, called by a subclass each frame, turns the model
 * with horizontal drags only while the view is visible and m_touch is set.
 */
using UnityEngine;

using Rebirth1.Sys;

/// <summary>
/// Base of the common model viewers: m_root holds the built model, m_camera shows it on m_layer,
/// and dragging while touching turns m_root about the vertical axis.
/// </summary>
public abstract class mbCommonModelBase : MonoBehaviour
{
	public GameObject	m_root;
	public GameObject	m_touch;
	public Camera		m_camera;

	protected GameObject	m_obj = null;
	protected int			m_layer;
	protected bool			m_visible = false;

	private bool		m_touching = false;
	private Vector3		m_touchPrev;

	private const float	TOUCH_ROTATE_RATE = 0.5f;

	protected abstract void createObj();

	protected void createObj(string prefabPath)
	{
		GameObject prefab = cMisc.LoadPrefab(prefabPath);
		if (prefab == null) {
			return;
		}
		m_obj = Instantiate(prefab) as GameObject;
		m_obj.transform.parent = m_root.transform;
		m_obj.transform.localPosition = Vector3.zero;
		m_obj.transform.localRotation = Quaternion.identity;
		cMisc.SetLayerRecursively(m_obj, m_layer);
	}

	protected virtual void destroyObj()
	{
		if (m_obj != null) {
			Destroy(m_obj);
			m_obj = null;
		}
	}

	/// <summary>
	/// Points the camera at the model from negative X, far enough back for its whole bounds.
	/// </summary>
	protected void adjust()
	{
		if (m_obj == null) {
			return;
		}
		Renderer[] renderers = m_obj.GetComponentsInChildren<Renderer>();
		if (renderers.Length == 0) {
			return;
		}
		Bounds bounds = renderers[0].bounds;
		foreach (Renderer r in renderers) {
			bounds.Encapsulate(r.bounds);
		}
		// Backs off by the bounds' half-diagonal over tan of half the vertical field of view. For
		// example, extents magnitude 1 and fieldOfView 60 give 1 / tan 30° ≈ 1.73 units.
		float dist = bounds.extents.magnitude / Mathf.Tan(m_camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		m_camera.cullingMask = 1 << m_layer;
		m_camera.transform.position = bounds.center - Vector3.right * dist;
		m_camera.transform.LookAt(bounds.center, Vector3.up);
	}

	protected void initTouch()
	{
		m_touching = false;
	}

	protected void updateTouch()
	{
		Vector3 pos;
		if (!m_visible || m_touch == null) {
			m_touching = false;
			return;
		}
		if (cInput.GetTouchDown(out pos)) {
			m_touching = true;
			m_touchPrev = pos;
		} else if (m_touching && cInput.GetTouch(out pos)) {
			// A drag of 20 pixels toward smaller x turns the root by +10 degrees about world up.
			m_root.transform.Rotate(0, (m_touchPrev.x - pos.x) * TOUCH_ROTATE_RATE, 0, Space.World);
			m_touchPrev = pos;
		} else {
			m_touching = false;
		}
	}

	public GameObject getObj()
	{
		return m_obj;
	}

	public void setVisible(bool f)
	{
		_setVisible(f);
	}

	protected void _setVisible(bool f)
	{
		m_visible = f;
		if (m_camera != null) {
			m_camera.enabled = f;
		}
		m_root.SetActive(f);
		if (f) {
			createObj();
		}
	}
}
