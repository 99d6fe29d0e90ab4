/*
 * Sets up the orthographic camera that draws only the GUI3D layer, and keeps it across scene
 * loads. The camera sits at z -1002 with clip planes 1 to 1003, so it sees world z from -1001 to
 * +1. Its orthographic size is half the screen height, which makes one world unit equal one screen
 * pixel. It clears only depth, so it draws over cameras with a lower depth. Add2nd builds a child
 * camera and runs Init on it. Because Init overwrites the static camera and obj, they then refer
 * to the second camera.
 */
using UnityEngine;

namespace Rebirth1
{
namespace Sys
{
public class cCameraGUI3D
{
	public static Camera camera { get; private set; }	// GUI3D用カメラ
	public static GameObject obj { get; private set; }	// GUI3D用カメラオブジェクト

	public static void Init( GameObject _obj, float depth = 90 )
	{
		obj = _obj;
		GameObject.DontDestroyOnLoad( _obj );

		Vector3 pos = Vector3.zero;
		pos.z = -1002;

		_obj.transform.position   = pos;
		_obj.transform.rotation   = Quaternion.identity;
		_obj.transform.localScale = Vector3.one;

        Camera cam = _obj.GetComponent<Camera>();
        if( cam == null )
        {
	        cam = _obj.AddComponent<Camera>();
	        if( cam == null )
	        {
		        Logger.error( "no GUI3D camera" );
	        }
        }

		cam.nearClipPlane		= 1;
		cam.farClipPlane		= 1003;
		cam.orthographic		= true;
		cam.orthographicSize	= Screen.height/2;
		cam.depth				= depth;
		cam.cullingMask			= 1<<eLayer.GUI3D;
		cam.clearFlags          = CameraClearFlags.Depth;

        camera = cam;
	}

    public static void Add2nd( GameObject parent, float depth = 130 )
    {
        GameObject obj = new GameObject( "CameraGUI3D_2nd" );
        Camera cam = obj.AddComponent<Camera>();
        obj.AddComponent<mbCameraGUI3D_2nd>();
        obj.transform.parent = parent.transform;
        Init( obj, depth );
    }
}

}	// namespace Sys
}	// namespace Rebirth1
