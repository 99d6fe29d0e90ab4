/*
 * Each frame maps W_pos onto the Animator float "X_pos" on Obj_anim.
 */
using UnityEngine;

public class Eff_MecanimParameterAccess : MonoBehaviour
{
	public GameObject Obj_anim;

	private Animator anim;

	public float W_pos = 2f;

	void Update()
	{
		if(Obj_anim == null) return;

		anim = Obj_anim.GetComponent<Animator>();

		float X_pos;
		// (W_pos - 2) / 18: W_pos 2 gives 0 and 11 gives 0.5.
		X_pos = (W_pos - 2f) * (1 / 9f) * 0.5f;
		anim.SetFloat("X_pos", X_pos);
	}
}
