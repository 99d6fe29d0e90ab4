/*
 * Switches off the GameManager/CameraGUI3D object while this component is enabled, and switches it
 * back on when this component is disabled or destroyed.
 */
using UnityEngine;

using Rebirth1;

using Rebirth1_Debug;

//GUI3Dカメラが必要な場合等に使用します。
//先に起動する直感GUI3DのカメラをOFFにします。
public class mbCameraGUI3D_2nd : MonoBehaviour {
	GameObject m_camObj1st;
	
	void Awake() {
		m_camObj1st = GameObject.Find( "GameManager/CameraGUI3D" );
		cDebug.Assert( m_camObj1st != null, "no GameManager/CameraGUI3D" );
	}
	
	void setActive1st( bool f ) {
		if( m_camObj1st != null ){
			m_camObj1st.SetActive( f );
		}
	}
	
	void OnEnable() {
		setActive1st( false );
	}
	
	void OnDisable() {
		setActive1st( true );
	}
	
	void OnDestroy() {
		setActive1st( true );
	}
}
