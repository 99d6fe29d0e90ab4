/*
 * Holds an integer instance ID on a GameObject for other code to read.
 */
using UnityEngine;

//--------------------------------------------------------------
// インスタンスID
//--------------------------------------------------------------
public class mbChaseInstanceID : MonoBehaviour
{
	public	int		m_InstanceID;
}
