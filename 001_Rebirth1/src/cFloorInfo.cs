/*
 * Holds a camera and floor pose with five lane heights; the constructors copy one snapshot or
 * blend two.
 */
using UnityEngine;

[System.Serializable]
public class cFloorInfo
{
	public Vector3		cameraPos;
	public Vector3		pos;
	public Vector3		direction;
	public Quaternion	camRot;
	public float[]		laneY = new float[5];

	public cFloorInfo() {
	}

	/// <summary>
	/// Copies laneY element by element into this object's own array, so the copy does not share it;
	/// val.laneY needs at least five entries.
	/// </summary>
	public cFloorInfo( cFloorInfo val ) {
		cameraPos = val.cameraPos;
		pos = val.pos;
		direction = val.direction;
		camRot = val.camRot;
		for ( int idx = 0; idx < 5; idx++ ) {
			laneY[idx] = val.laneY[idx];
		}
	}

	/// <summary>
	/// Rate 0 gives v1 and 1 gives v2, clamped by Lerp; e.g. lane heights 2 and 4 at rate 0.25 give
	/// 2.5.
	/// </summary>
	public cFloorInfo( cFloorInfo v1, cFloorInfo v2, float rate ) {
		cameraPos = Vector3.Lerp( v1.cameraPos, v2.cameraPos, rate );
		pos = Vector3.Lerp( v1.pos, v2.pos, rate );
		direction = Vector3.Lerp( v1.direction, v2.direction, rate );
		camRot = Quaternion.Lerp( v1.camRot, v2.camRot, rate );
		for ( int idx = 0; idx < 5; idx++ ) {
			laneY[idx] = Mathf.Lerp( v1.laneY[idx], v2.laneY[idx], rate );
		}
	}
}
