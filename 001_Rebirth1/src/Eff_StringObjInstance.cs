/*
 * After WaitTime seconds, spawns one copy of prefab at each object that Common.FindOffspring
 * returns from MapRoot for the names in m_ObjMame. Each copy is parented to that object so it
 * moves along with it, and the copies are destroyed when this component is destroyed.
 */
using UnityEngine; 
using System.Collections;
using Rebirth1.Duel;

public class Eff_StringObjInstance : MonoBehaviour
{
    public string[] m_ObjMame;
    public GameObject prefab;

    public float WaitTime;

    public float IntervalTime = 1.0f;
    public int Repeat = 1;
    
    private GameObject[] obj_A;
    private GameObject[] obj_B;
    private GameObject obj;
    
    void Start()
    {
        obj = GameObject.Find("MapRoot"); 
       obj_A = new GameObject[m_ObjMame.Length];
                   
        for (int i = 0; i < m_ObjMame.Length; i++ ) 
        { 
            // Names not found leave a null slot in obj_A, which the spawn loop skips.
            if (Common.FindOffspring(obj, m_ObjMame[i]) != null) 
            {
                obj_A[i] = Common.FindOffspring(obj, m_ObjMame[i]);
            }
            else 
            {
                if (Common.FindOffspring(obj, m_ObjMame[i]) == null) 
                {
                    Logger.warning("<<<<<<<<<< Node is not Found " + m_ObjMame[i] + " !!>>>>>>>>>>");
                    Destroy(obj_A[i]); 
                }
            }
        }

        obj_B = new GameObject[obj_A.Length];    


        StartCoroutine(generatePrefab()); 

    }

    private IEnumerator generatePrefab() {
        yield return new WaitForSeconds(WaitTime);
        
        // obj_B matches obj_A in length, so each copy sits at its source's index and unfound names
        // leave null entries.
        for (int i = 0; i < obj_B.Length; i++ ) {
            if (obj_A[i] == null) continue;
            
            obj_B[i] = Instantiate(prefab, obj_A[i].transform.position, obj_A[i].transform.rotation) as GameObject;
            obj_B[i].transform.parent = obj_A[i].transform;
            
        }
          
        // The coroutine makes a single round of copies; this wait only delays its end.
        yield return new WaitForSeconds(IntervalTime);

    }


    void OnDestroy() {
        if (obj_B != null) {

            for (int i = 0; i < obj_B.Length; i++) {

                Destroy(obj_B[i]);
                obj_B[i] = null;
            }

            obj_B = null;
        }
    }
}
