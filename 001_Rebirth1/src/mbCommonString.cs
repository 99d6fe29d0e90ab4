/*
 * Frees the mesh tied to this component when its object is destroyed.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbCommonString : MonoBehaviour
{
	void OnDestroy()
	{
		cMisc.DestroyMesh(this);
	}
}
