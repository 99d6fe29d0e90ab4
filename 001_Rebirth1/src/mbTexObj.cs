/*
 * When the object is destroyed, frees its mesh through cMisc, and its material too when
 * destroyMaterial is set.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbTexObj : MonoBehaviour
{
    public bool destroyMaterial
    {
        get;
        set;
    }
    
    private void OnDestroy()
    {
        cMisc.DestroyMesh(this);
        if( destroyMaterial == true ) {
            cMisc.DestroyMaterial(this);
        }
    }
}
