/*
 * Holds inspector-editable animator state names and tuning values for an enemy. Start and Update
 * have empty bodies, so this class runs no logic itself.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy005 : MonoBehaviour

{
	/// <summary>
	/// Unity serializes public fields, so values stored on the prefab or in the scene replace these
	/// defaults when the object loads.
	/// </summary>
	public string	STATE_DEATH	= "Death";
	public string	STATE_DIRECTION	= "Direction";
	public string	STATE_DAMAGE	= "damage";
	public string	STATE_ATTACK1	= "Attack";
	public string	STATE_ATTACK2	= "Attack2";
	public string	STATE_ATTACK2_DIRECTION	= "Attack2_Direction";


	public float	WALL_ATTACK_RADIUS	= 0.3f;
	public float	WALL_ATTACK_LIMIT	= 5.0f;
	public float	ATK01_DECELERATION	= 10.0f;
	public float	ATK02_DECELERATION	= 10.0f;
	public float	LOCKON_ZPOS	= 18.0f;
	public float	DEAD_Y0	= -0.8f;
	public float	DEAD_Y	= -1.3f;
	public float		AFTER_SHELLING_WAIT	= 1.5f;

	public float		DRILL_ATTACK_MOVE_POS1	= 20.0f;
	public float		DRILL_ATTACK_MOVE_POS2	= 20.0f;
	public float		DRILL_ATTACK_MOVE_SPEED1	= 1.8f;
	public float		DRILL_ATTACK_MOVE_SPEED2	= -0.5f;
	public float		DRILL_ATTACK_WAIT_TIME	= 1.7f;
	public float		DRILL_ATTACK_Y1	= 1.0f;
	public float		DRILL_ATTACK_SPEED_Y1	= 0.1f;
	public float		DRILL_ATTACK_Y2	= -2.0f;
	public float		DRILL_ATTACK_SPEED_Y2	= 0.4f;
	public float		DRILL_ATTACK_SPEED_X	= 10.0f;
	public float		DRILL_ATTACK_ANGLE_SCALE	= 2.0f;

	public float		ATTACK_BOMB_WAIT	= 0.15f;

	public float LANE_X_SIZE = 3.0f;
	public float MOVE_X_SPEED = 0.8f;


	void Start ()
	{

	}



	void Update ()
	{
	}
}
