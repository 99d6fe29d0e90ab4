/*
 * Keeps this object's particle emission off until the first Animator under m_main_obj is in the
 * state named m_trigger_name on layer 0; the check repeats every second and never turns emission
 * back off.
 */
using UnityEngine;
using System.Collections;

public class Eff_Shuriken_MecanimTrigger_00 : MonoBehaviour {
    
    public GameObject	m_main_obj; 
    public string		m_trigger_name;
    
    private Animator m_get_Anim;
    
    void Start () {

        this.particleSystem.enableEmission = false;
		
        StartCoroutine("generatePrefab");
		
    }
    private IEnumerator generatePrefab() {
        while(true) {

            m_get_Anim = m_main_obj.GetComponentInChildren<Animator>();
			AnimatorStateInfo state;
			state = m_get_Anim.GetCurrentAnimatorStateInfo(0);
			if(state.IsName(m_trigger_name)) {

                this.particleSystem.enableEmission = true;
            }
            yield return new WaitForSeconds(1.0f);
        }
    }
}
