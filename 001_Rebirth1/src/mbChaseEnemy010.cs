/*
 * Declares animator state names and tuning values as serialized public fields for an enemy. Start
 * and Update have empty bodies, so this class runs no logic itself.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy010 : MonoBehaviour

{

	/// <summary>
	/// Unity stores public fields with the prefab, so inspector values replace these defaults when
	/// the object loads.
	/// </summary>
	public string STATE_DEATH = "Death_Normal";
	public string STATE_DAMAGE = "damage";
	public string STATE_ATTACK_BACK = "Attack_BackJump";

	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT = 5.0f;
	public float LOCKON_ZPOS = 18.0f;
	public float ATK01_DECELERATION		= 10.0f;
	public float ATTACK_A_SPEED_Z1 = 0.3f;
	public float ATTACK_A_SPEED_Z2 = 0.3f;
	public float ATTACK_A_SPEED_Z3 = 0.2f;
	public float ATTACK_A_Z1 = 27.0f;
	public float ATTACK_D_APPEAR_WAIT = 1.0f;
	public float ATTACK_D_SPEED_X = 1.5f;
	public float ATTACK_D_SPEED_Z = 0.3f;
	public float ATTACK_D_APPEAR_POS = 40.0f;
	public float ATTACK_D_POS_Z = 60.0f;
	public float ATTACK_D_ATTACK_WAIT0 = 3.0f;
	public float ATTACK_D_ATTACK_WAIT = 1.5f;
	public float ATTACK_D_ATTACK_SPEED = 0.1f;
	public float ATTACK_D_ATTACK_WALL = 2.7f;
	public float ATTACK_D_ROLL_TIME1 = 0.25f;
	public float ATTACK_D_ROLL_TIME2 = 0.25f;
	public float DEAD_ALPHA_SPEED = 0.1f;
	public float POS_Z_LIMIT = -10.0f;
	public float ATTACK_E_APPEAR_POS = 30.0f;


	void Start ()
	{
	}

	void Update ()
	{
	}
}
