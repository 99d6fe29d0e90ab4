using UnityEngine;

// 常に数フレームだけ前の座標を取っておく
public class	cMissionHistory : MonoBehaviour
{
	public Vector2[]	m_LastPos;

	// Use this for initialization
	void Start ()
	{
		m_LastPos = new Vector2[2];
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only x and y are compared; z is ignored.
		Vector2 currentPos = new Vector2(transform.position.x, transform.position.y);
		float offset = (Mathf.Abs(currentPos.x - m_LastPos[0].x) + Mathf.Abs(currentPos.y - m_LastPos[0].y));
		if (offset > 1.0f)
		{
			m_LastPos[1] = m_LastPos[0];
			m_LastPos[0] = currentPos;
		}
	}

}
