using UnityEngine;

/// <summary>
/// Scales its object by m_Scale after the animation has posed it, so a swelling body keeps its
/// size while the Animator plays.
/// </summary>
public class mbChasePostST : MonoBehaviour
{
	public float m_Scale = 1.0f;

	void LateUpdate()
	{
		transform.localScale = Vector3.one * m_Scale;
	}
}
