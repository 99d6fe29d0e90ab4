/*
 * Provides two parent objects for GUI elements, each created on first access: a root for the
 * current scene and a resident root that survives scene loads. Add and AddResident reparent
 * objects under them and ignore null input.
 */
using UnityEngine;

namespace Rebirth1.Sys {
public class cGUIRoot {
    public const string ROOT_NAME = "GuiRoot";
    public const string RESIDENT_NAME = "GuiResidentRoot";

    public cGUIRoot() {
        ;
    }

    static private GameObject s_root = null;
    static public void Add( GameObject obj ) {
        if( obj != null ) {
        obj.transform.parent = root.transform;
        }
    }
    static public void Add( GameObject[] objs ) {
        if( objs != null ) {
            // The single-object Add skips any null entries in the array.
            foreach( GameObject obj in objs ) {
                Add( obj );
            }
        }
    }

    static private GameObject s_resident;
    static public void AddResident( GameObject obj ) {
        if( obj != null ) {
        obj.transform.parent = residentRoot.transform;
        }
    }
    
    static public GameObject root {
        get {
            // The implicit bool check also catches a root that Unity has destroyed, such as after
            // a scene change, so the next access builds a fresh root.
            if( s_root == null || !s_root ) {
                s_root = new GameObject( ROOT_NAME );
                s_root.transform.position		= Vector3.zero;
                s_root.transform.rotation	= Quaternion.identity;
                s_root.transform.localScale = Vector3.one;
            }
            if( s_root == null ) {
                Logger.error( "no root" );
            }
            return s_root;
        }
    }

    static public GameObject residentRoot {
        get {
            if( s_resident == null || !s_resident ) {
                s_resident = new GameObject( RESIDENT_NAME );
                s_resident.transform.position		= Vector3.zero;
                s_resident.transform.rotation		= Quaternion.identity;
                s_resident.transform.localScale	= Vector3.one;
                // Unlike root, this object is kept across scene loads, so children added through
                // AddResident persist as well.
                GameObject.DontDestroyOnLoad( s_resident );
            }
            if( s_resident == null ) {
                Logger.error( "no residentRoot" );
            }
            return s_resident;
        }
    }
}

}
