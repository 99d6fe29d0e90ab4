/*
 * Frees the object's mesh through cMisc when the object is destroyed.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbTextObj : MonoBehaviour
{
    private void OnDestroy()
    {
        cMisc.DestroyMesh(this);
    }
}
