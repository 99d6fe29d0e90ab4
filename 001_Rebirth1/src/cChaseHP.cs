using UnityEngine;

public class cChaseHP : MonoBehaviour
{
	/// <summary>
	/// These values are set on the component, since Start and Update do nothing.
	/// </summary>
	public int m_MaxHP;
	public int m_HP;

	// Use this for initialization
	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
	}
}
