/*
 * Drives the attached Animator from the mouse. Pressing left, right or middle sets Enable_Slide,
 * fires Attack and spawns Eff1, Eff2 or Eff3 at the world origin. Releasing that button clears
 * Enable_Attack.
 */
using UnityEngine;

public class test_botan_anim2 : MonoBehaviour {

	protected Animator anim;
	
    public GameObject Eff1;
	public GameObject Eff2;
	public GameObject Eff3;

	// Use this for initialization
	void Start ()
	{
		// Cached once; Update needs an Animator on this same object.
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
    
        // botan_idle_low　⇒　攻撃モーション
        if( Input.GetMouseButtonDown (0) )
        {
            anim.SetBool ("Enable_Slide", true);
            // Left and middle presses write -1 to this float, and the right press writes 1.
            anim.SetFloat ("Enable_Slide", -1f);
            anim.SetTrigger ("Attack");
            Instantiate(Eff1, new Vector3(0, 0, 0), Quaternion.identity);
        }
        
        if ( Input.GetMouseButtonUp(0) )
        {
            anim.SetBool ("Enable_Attack", false);
        }
        
        if (Input.GetMouseButtonDown (1))
        {
            anim.SetBool ("Enable_Slide", true);
            anim.SetFloat ("Enable_Slide", 1f);
            anim.SetTrigger ("Attack");
            Instantiate(Eff2, new Vector3(0, 0, 0), Quaternion.identity);
        }
        
        if ( Input.GetMouseButtonUp(1) )
        {
            anim.SetBool ("Enable_Attack", false);
        }
        
        if (Input.GetMouseButtonDown (2))
        {
            anim.SetBool ("Enable_Slide", true);
            anim.SetFloat ("Enable_Slide", -1f);
            anim.SetTrigger ("Attack");
            Instantiate(Eff3, new Vector3(0, 0, 0), Quaternion.identity);
        }
        
        if ( Input.GetMouseButtonUp(2) )
        {
            anim.SetBool ("Enable_Attack", false);
        }
        
    }
}
