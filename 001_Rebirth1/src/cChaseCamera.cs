/*
 * Drives the chase-mode camera. It places a "stand" camera under a parent rig attached to the
 * player, and eases its distance, height, pitch and field of view toward targets taken from gear
 * time and the cChaseCameraSpeedTable tables. It adds shake for quake, boss, damage and wall-hit
 * counters held on the cMakeMap field. It also plays prefab-animated start, restart and
 * winning-run camera sequences before handing control back. UpdateFromMakeMap advances gear time,
 * eases the current ("Old") values and then calls UpdateCameraTransform. UpdateGear recomputes the
 * targets and moves the boss gap in duels. Gear time and the camera objects are static and shared;
 * Start2 must run before the updates, because it finds the cameras and seeds every parameter.
 */
using UnityEngine;
using System.Collections;
using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class cChaseCamera : MonoBehaviour
{
	/// <summary>
	/// Largest rig yaw in degrees for convoy missions; UpdateCameraTransform maps player X from
	/// -2..2 onto +25..-25.
	/// </summary>
	private const float CONVOY_CAMERA_RANGE = 25.0f;
	/// <summary>
	/// Fraction of the measured angle toward the boss that the rig yaws by in boss missions.
	/// </summary>
	private const float BOSS_AIM_RATE = 0.3f;
	/// <summary>
	/// Scale of the sideways rig shift that goes with the boss-aim yaw.
	/// </summary>
	private const float BOSS_AIM_X_OFS = -1.5f;
	/// <summary>
	/// Step handed to cMakeMap.ApproximateValue each frame while m_BossAimRate fades toward its
	/// target.
	/// </summary>
	private const float BOSS_AIM_FADE_STEP = 0.1f;
	/// <summary>
	/// Z offset of the temporary object from which the angle to the boss is measured.
	/// </summary>
	private const float BOSS_AIM_BASE_OFS = -5.0f;
	
	/// <summary>
	/// Fraction of pixel height below which a tap that missed every enemy is cast onto the floor;
	/// Input.mousePosition y counts up from the bottom, so this is the lower 86% of the screen.
	/// </summary>
	private const float FLOOR_UPLIMIT = 0.86f;
	/// <summary>
	/// Lateral limit, in lanes, for a placed floor marker.
	/// </summary>
	private const float FLOOR_RANGE = 2.6f;
	
	private const float CAMERA_RAID_PITCH = 21;
	private const float CAMERA_RAID_Y = 0.26f;
	/// <summary>
	/// Scale that turns PlayerOffsetZ into rig height.
	/// </summary>
	public const float CAMERA_YSCALE = 0.05f;
	
	/// <summary>
	/// Rates used both to ramp QuakeRate and to apply queued gear-time changes.
	/// </summary>
	private const float INC_TIME_SCALE = 2.0f;
	private const float DEC_TIME_SCALE = 2.0f;
	/// <summary>
	/// Seconds during which gear time does not grow after DecSpeedByKMPH.
	/// </summary>
	private const float RECOVERY_TIME = 1.0f;
	/// <summary>
	/// Smallest closing speed forced on the duel gap when the player outruns the boss's default
	/// speed.
	/// </summary>
	private const float MINIMUM_RELATIVE_SPEED = 8.0f;
	private const float DISTANCE_ADD_RATE = 0.5f;
	
	private const float BOSS_ESCAPE_SPEED = 20.0f;
	/// <summary>
	/// Gap thresholds that choose how the boss speed is adjusted in UpdateGear.
	/// </summary>
	private const float BOSS_IS_NEAR = 30.0f;
	public float BOSS_IS_FAR = 50.0f;
	
	/// <summary>
	/// Shared by several uses: the lane-follow gain in AddCameraX, the pitch gain of shake offsets
	/// and the DuelBossDistanceStep outside close range.
	/// </summary>
	private const float CAMERA_FOLLOW_RATE = 10.0f;
	private const float CAMERA_WALL_LIMIT = 2.0f;
	private const float RESTART_CAMERA_INTERPTIME = 0.5f;
	private const float START_CAMERA2_INTERPTIME = 0.5f;
	/// <summary>
	/// Thresholds in the piecewise shake envelope: above 0.3 the ratio is (0.5 - count) * 3.5,
	/// below it (count - 0.2) * 2.333.
	/// </summary>
	public const float DAMAGE_CAMERA_COUNT = 0.5f;
	public const float DAMAGE_CAMERA_COUNT1 = 0.2f;
	private const float DUEL_BOSS_RATE_UP = 0.08f;
	private const float DUEL_BOSS_RATE_DOWN = 0.1f;
	/// <summary>
	/// Fixed easing steps used while the target speed is below the current speed, replacing the
	/// Step0 values.
	/// </summary>
	private const float AFTER_DAMAGE_DISTANCE_STEP = 0.6f;
	private const float AFTER_DAMAGE_Y_STEP = 0.6f;
	private const float AFTER_DAMAGE_FOV_STEP = 0.6f;
	private const float AFTER_DAMAGE_PITCH_STEP = 0.6f;
	
	private const float DAMAGE_CAMERA_RANGE = 0.8f;
	private const float DAMAGE_CAMERA_SCALE = 0.7f;
	
	/// <summary>
	/// Tap hit radii as fractions of the camera's pixel height, for enemies and bosses.
	/// </summary>
	private const float TAP_ENEMY_RANGE   = 0.05f;
	private const float TAP_BOSS_RANGE = 0.1f;
	
	public const float DOSIN_CAMERA_COUNT = 0.5f;
	public const float DOSIN_CAMERA_COUNT1 = 0.2f;
	public const float QUAKE_CAMERA_COUNT = 2.0f;
	public const float QUAKE_CAMERA_FADE = 0.5f;
	private const float QUAKE_CAMERA_RANGE = 0.4f;
	private const float QUAKE_CAMERA_SCALE = 1.00f;
	private const float DOSIN_CAMERA_RANGE = 0.4f;
	private const float DOSIN_CAMERA_SCALE = 0.7f;

	private const float WAIT_AFTER_BUSY_ACTION	= 0.1f;

	/// <summary>
	/// Current and target weight of the boss-aim yaw; SetBossAimFade moves the current value toward
	/// the target.
	/// </summary>
	private float m_BossAimRate			= 0.0f;
	private float m_BossAimRateTarget	= 0.0f;

	/// <summary>
	/// Path prefix for the camera prefabs loaded in preload.
	/// </summary>
	private const string CHASE = "Assets/ABResources/Chase/";
	
	/// <summary>
	/// Seconds left during which UpdateGear skips the boss-gap update after a busy boss action.
	/// </summary>
	private float m_BusyWait = 0;
	public cMakeMap mm;
	
	/// <summary>
	/// Rig yaw and X shift last written by UpdateCameraTransform; WinningRunCamera starts its orbit
	/// from this yaw.
	/// </summary>
	private float m_StandCameraParentRotY;
	private float m_StandCameraParentPosX;
	
	/// <summary>
	/// Each camera parameter has a target (plain name), a current value (Old) that moves toward the
	/// target by Step, and Step0, the step computed in Start2, which UpdateGear restores.
	/// </summary>
	private float m_CameraDistanceStep0;
	private float m_CameraDistance = 0.48f;
	private float m_CameraDistanceStep;
	private float m_CameraDistanceOld = 0.47f;
	private float m_CameraYStep0;
	private float m_CameraY = 0.94f;
	private float m_CameraYStep;
	private float m_CameraYOld = 0.93f;
	private float m_CameraFovStep0;
	private float m_CameraFov = 67;
	private float m_CameraFovStep;
	private float m_CameraFovOld = 66.9f;
	private float m_CameraPitchStep0;
	private float m_CameraPitch = -7;
	private float m_CameraPitchStep;
	private float m_CameraPitchOld = -6.99f;

	/// <summary>
	/// Smoothed lane position that trails mm.ChasePlayer.LaneNow; its lag becomes a sideways camera
	/// offset.
	/// </summary>
	private float m_CameraX;

	/// <summary>
	/// Gear time grows with play and sets speed and camera targets; m_GearTimeAdd is a queued
	/// change that UpdateFromMakeMap applies over time.
	/// </summary>
	private static float m_GearTime;
	private static float m_GearTimeAdd;

	/// <summary>
	/// Seconds of gear time that count as full gear; every gear rate here is m_GearTime divided by
	/// this.
	/// </summary>
	public static float GEAR_TIME_LIMIT		= 30.0f;
	public static float BOSS_TIME_LIMIT		= 30.0f;

	private bool m_Damaged = false;
	
	public enum eSpecialCameraAction
	{
		NORMAL = 0,
		START,
		RESTART_PLAYER,
		RESTART_ENEMY,
		WINNING_RUN,
	}
	/// <summary>
	/// Which scripted camera sequence is running; the normal updates and AddCameraX return early
	/// unless this is NORMAL.
	/// </summary>
	private eSpecialCameraAction m_SpecialCameraAction;
	
	/// <summary>
	/// Weight from 0 to 1 that ramps in the lag offset and boss aim after a scripted camera ends;
	/// it rises by deltaTime, so the ramp takes one second.
	/// </summary>
	private float m_AddXRate;
	
	/// <summary>
	/// Culling mask saved in Start2 without the GUI3D layer, applied to the true camera in
	/// StartCamera.
	/// </summary>
	private int m_CameraCullingMask;
	
	/// <summary>
	/// Static camera objects found in Start2; the stand camera is the one this class moves.
	/// </summary>
	private static GameObject m_SubCamera;
	private static GameObject m_MainCamera;
	private static GameObject m_TrueCamera;
	private static GameObject m_StandCamera;
	
	/// <summary>
	/// World positions of the stand camera on the current and previous UpdateCameraTransform call,
	/// used to measure camera speed.
	/// </summary>
	private Vector3 m_LastCameraPosW;
	private Vector3 m_CameraPosW;
	public	float	m_CameraSpeed = 0;
	public Vector3 m_CameraPos = Vector3.zero;
	public	Vector3	m_CameraBasePos = Vector3.zero;
	/// <summary>
	/// End points for the distance lerp: the camera sits at Lerp(m_CamPos1[0], m_CamPos1[1],
	/// distance * 0.5) plus a height.
	/// </summary>
	public Vector3[] m_CamPos1 = { new Vector3(0, 0, -4), new Vector3(0, 0, 0) };
	
	/// <summary>
	/// Prefabs loaded by preload and cloned by the start and restart sequences.
	/// </summary>
	private static GameObject m_StartCameraOrg;
	private static GameObject m_RestartCameraPlayerOrg;
	private static GameObject m_RestartCameraEnemyOrg;
	
	/// <summary>
	/// Returns zero, so the swing term added on level ground in UpdateCameraTransform adds no
	/// offset.
	/// </summary>
	private float CalcSwingParam()
	{
		return 0.0f;
	}
	
	/// <summary>
	/// Gear-rate bounds for speed levels 1, 2 and 3, used by GetSpeedLevel and GetSpeedMiddleRate.
	/// </summary>
	public float SPEED_LEVEL_RATE_1	= 0.31f;
	public float SPEED_LEVEL_RATE_2	= 0.61f;
	public float SPEED_LEVEL_RATE_3 = 1.0f;
	
	private const float WAIT_AFTER_TAP = 0.3f;
	private const float WAIT_AFTER_JUMP_OR_SLIDE = 0.3f;
	
	private const int MOUSE_LOG_REVERT = 1;
	/// <summary>
	/// The mouse log holds 32 samples, each stored as three floats: x, y and pressed (1 or 0).
	/// </summary>
	private const int MOUSE_LOG_NUM = 31 + MOUSE_LOG_REVERT;
	
	/// <summary>
	/// Runs the start camera. It clones the start prefab under the player bike, disables the true
	/// camera and waits for the prefab's animation to finish. It then interpolates the animated
	/// camera over 0.5 s to the true camera's pose, field of view and clip planes before switching
	/// back.
	/// </summary>
	private IEnumerator StartCamera2()
	{
		m_SpecialCameraAction = eSpecialCameraAction.START;
		
		GameObject StartCameraRoot = Instantiate(m_StartCameraOrg, m_StartCameraOrg.transform.position, m_StartCameraOrg.transform.rotation) as GameObject;
        cMisc.enableFastBloom(StartCameraRoot);
		StartCameraRoot.transform.parent = mm.GetPlayerBike001().transform;
		
		var dummy = new GameObject();
		m_TrueCamera.camera.enabled = false;
		var StartCamera = StartCameraRoot.GetComponentInChildren<Camera>();
		StartCamera.enabled = true;
		var t1 = StartCamera.gameObject.transform;
		dummy.name = "dummy";
		dummy.transform.parent = t1;
		dummy.transform.localPosition = new Vector3(0, 0, 0);
		dummy.transform.localRotation = Quaternion.identity;
		dummy.transform.localScale = new Vector3(1, 1, 1);
		
		// The first isPlaying check happens on the following frame.
		yield return 0;
		
		var anim = StartCameraRoot.GetComponent<Animation>();
		while(anim.isPlaying) {
			yield return 0;
		}
		
		// Setting parent keeps the world pose, so after zeroing under the true camera and moving
		// to t1.parent, dummy's local pose is the true camera's pose in the animated camera's
		// parent space; this is the interpolation target.
		dummy.transform.parent = m_TrueCamera.transform;
		dummy.transform.localPosition = new Vector3(0, 0, 0);
		dummy.transform.localRotation = Quaternion.identity;
		dummy.transform.localScale = new Vector3(1, 1, 1);
		dummy.transform.parent = t1.parent;
		
		var pos1 = t1.localPosition;
		var quat1 = t1.localRotation;
		var fov1 = StartCamera.fieldOfView;
		var nearClip1 = StartCamera.nearClipPlane;
		var farClip1 = StartCamera.farClipPlane;
		var pos2 = dummy.transform.localPosition;
		var quat2 = dummy.transform.localRotation;
		var fov2 = m_TrueCamera.camera.fieldOfView;
		var nearClip2 = m_TrueCamera.camera.nearClipPlane;
		var farClip2 = m_TrueCamera.camera.farClipPlane;
		
		float wait = START_CAMERA2_INTERPTIME;
		while(wait > 0) {
			wait -= Time.deltaTime;
			if (wait < 0) wait = 0;
			// rate runs from 0 to 1; with deltaTime 0.1, the first frame leaves wait at 0.4 and
			// rate at 0.2, and wait is clamped so the last frame lands exactly on 1.
			float rate = (START_CAMERA2_INTERPTIME - wait)/START_CAMERA2_INTERPTIME;
			t1.transform.localPosition = Vector3.Lerp(pos1, pos2, rate);
			t1.transform.localRotation = Quaternion.Slerp(quat1, quat2, rate);
			StartCamera.fieldOfView = Mathf.Lerp(fov1, fov2, rate);
			StartCamera.nearClipPlane = Mathf.Lerp(nearClip1, nearClip2, rate);
			StartCamera.farClipPlane = Mathf.Lerp(farClip1, farClip2, rate);
			yield return 0;
		}
		
		// Resetting m_AddXRate and snapping m_CameraX to the lane makes the lag offset start at
		// zero and ramp back in over one second.
		m_AddXRate = 0.0f;
		
		m_CameraX = mm.ChasePlayer.LaneNow;
		StartCamera.enabled = false;
		m_TrueCamera.camera.enabled = true;
		m_SpecialCameraAction = eSpecialCameraAction.NORMAL;
		
		mm.JumpParamSetup();
	}
	
	/// <summary>
	/// Same sequence as StartCamera2, using the enemy restart prefab when cMakeMap.m_LastDuel is 0
	/// and the player one otherwise.
	/// </summary>
	private IEnumerator RestartCamera()
	{
		m_SpecialCameraAction = (cMakeMap.m_LastDuel == 0) ? eSpecialCameraAction.RESTART_ENEMY : eSpecialCameraAction.RESTART_PLAYER;
		
		GameObject RestartCameraRoot = null;
		if(cMakeMap.m_LastDuel == 0){
			RestartCameraRoot = Instantiate(m_RestartCameraEnemyOrg, m_RestartCameraEnemyOrg.transform.position, m_RestartCameraEnemyOrg.transform.rotation) as GameObject;
		}else{
			RestartCameraRoot = Instantiate(m_RestartCameraPlayerOrg, m_RestartCameraPlayerOrg.transform.position, m_RestartCameraPlayerOrg.transform.rotation) as GameObject;
		}
		RestartCameraRoot.name = "Restart Camera";
        cMisc.enableFastBloom(RestartCameraRoot);
		RestartCameraRoot.transform.parent = mm.GetPlayerBike001().transform;
		
		var dummy = new GameObject();
		m_TrueCamera.camera.enabled = false;
		var RestartCamera = RestartCameraRoot.GetComponentInChildren<Camera>();
		RestartCamera.enabled = true;
		var t1 = RestartCamera.gameObject.transform;
		dummy.name = "dummy";
		dummy.transform.parent = t1;
		dummy.transform.localPosition = new Vector3(0, 0, 0);
		dummy.transform.localRotation = Quaternion.identity;
		dummy.transform.localScale = new Vector3(1, 1, 1);
		
		yield return 0;
		
		var anim = RestartCameraRoot.GetComponent<Animation>();
		while(anim.isPlaying) {
			yield return 0;
		}
		
		dummy.transform.parent = m_TrueCamera.transform;
		dummy.transform.localPosition = new Vector3(0, 0, 0);
		dummy.transform.localRotation = Quaternion.identity;
		dummy.transform.localScale = new Vector3(1, 1, 1);
		dummy.transform.parent = t1.parent;

		var pos1 = t1.localPosition;
		var quat1 = t1.localRotation;
		var fov1 = RestartCamera.fieldOfView;
		var nearClip1 = RestartCamera.nearClipPlane;
		var farClip1 = RestartCamera.farClipPlane;
		var pos2 = dummy.transform.localPosition;
		var quat2 = dummy.transform.localRotation;
		var fov2 = m_TrueCamera.camera.fieldOfView;
		var nearClip2 = m_TrueCamera.camera.nearClipPlane;
		var farClip2 = m_TrueCamera.camera.farClipPlane;
		float wait = RESTART_CAMERA_INTERPTIME;
		var beh = mm.GetBossBehaviour();
		var boss = mm.GetBoss();
		while(wait > 0) {
			wait -= Time.deltaTime;
			if (wait < 0) wait = 0;
			float rate = (RESTART_CAMERA_INTERPTIME - wait)/RESTART_CAMERA_INTERPTIME;
			t1.transform.localPosition = Vector3.Lerp(pos1, pos2, rate);
			t1.transform.localRotation = Quaternion.Slerp(quat1, quat2, rate);
			RestartCamera.fieldOfView = Mathf.Lerp(fov1, fov2, rate);
			RestartCamera.nearClipPlane = Mathf.Lerp(nearClip1, nearClip2, rate);
			RestartCamera.farClipPlane = Mathf.Lerp(farClip1, farClip2, rate);
			yield return 0;
		}
		
		m_AddXRate = 0.0f;
		
		m_CameraX = mm.ChasePlayer.LaneNow;
		RestartCamera.enabled = false;
		m_TrueCamera.camera.enabled = true;
		m_SpecialCameraAction = eSpecialCameraAction.NORMAL;
		
		mm.JumpParamSetup();
	}
	
	public void StartRestartCamera()
	{
		StartCoroutine(RestartCamera());
	}
	public void StartStartCamera2()
	{
		StartCoroutine(StartCamera2());
	}
	
	/// <summary>
	/// Orbits the rig around the player for three seconds at 100 degrees per second. Over the first
	/// 0.2 s (rate grows by 5 per second) the rig slides from its chase offset to the player with
	/// an ease-in-out curve, while looping particle systems under the rig fade their start alpha at
	/// 5 per second.
	/// </summary>
	private IEnumerator WinningRunCamera()
	{
		m_SpecialCameraAction = eSpecialCameraAction.WINNING_RUN;
		
		var ang = m_StandCamera.transform.localRotation.eulerAngles;
		var angY = ang.y;
		
		var dist = m_CameraDistanceOld;
		
		var rotY = m_StandCameraParentRotY;
		var posX = m_StandCameraParentPosX;
		
		var time1 = 3.0f;
		var rate = 0.0f;
		var px = mm.GetPlayerX();
		var ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		
		var v1 = new Vector3(0,
			mm.ChasePlayer.PlayerOffsetZ * CAMERA_YSCALE,
			- mm.ChasePlayer.PlayerOffsetZ * 0.3f);
		// Orbit direction: yaw decreases when the player is left of -1 with the stand camera yaw
		// in (180, 360), or right of 1 with it in (0, 180); otherwise yaw increases.
		var ccw = ((px < -1.0f) && (angY > 180.0f && angY < 360.0f)) ||
					((px > 1.0f) && ((angY > 0.0f && angY < 180.0f)));
		var deltaTime = 0.0f;
		while(time1 > 0) {
			deltaTime = Time.deltaTime;
			time1 -= deltaTime;
			rate += deltaTime * 5f;
			
			if (rate > 1.0f) rate = 1.0f;
			
			var pss2 = m_StandCamera.transform.parent.GetComponentsInChildren<ParticleSystem>();
			int j = 0;
			foreach(ParticleSystem ps in pss2) {
				if (ps.loop) {
					var col = ps.startColor;
					col.a = Mathf.Clamp01(col.a - deltaTime * 5f);
					ps.startColor = col;
				}
				j++;
			}
			
			var r2 = ease(0.0f, 1.0f, rate, 1.0f);

			m_StandCamera.transform.parent.localRotation = Quaternion.Euler(0, rotY, 0);
			m_StandCamera.transform.parent.localPosition = Vector3.Lerp(v1, Vector3.zero, r2);
			
			// rotY is wrapped to stay within 0..360.
			if (ccw) {
				rotY -= 100.0f * Time.deltaTime;
				if (rotY < 0.0f) rotY += 360.0f;
			} else {
				rotY += 100.0f * Time.deltaTime;
				if (rotY >= 360.0f) rotY -= 360.0f;
			}
			
			yield return 0;
		}
		
		// The rig rotation is left where the orbit ended; returning to NORMAL lets the next
		// UpdateCameraTransform set it again.
		m_SpecialCameraAction = eSpecialCameraAction.NORMAL;
	}
	
	/// <summary>
	/// Starts only from NORMAL, so it never begins while another scripted sequence owns the camera.
	/// </summary>
	public void StartWinningRunCamera()
	{
		if(m_SpecialCameraAction == eSpecialCameraAction.NORMAL){
			StartCoroutine(WinningRunCamera());
		}
	}

	/// <summary>
	/// Waits a frame, then steps m_BossAimRate toward the target each frame until they are equal.
	/// </summary>
	IEnumerator SetBossAimFade()
	{
		yield return 0;
		while((m_BossAimRate != m_BossAimRateTarget)){
			cMakeMap.ApproximateValue(ref m_BossAimRate, m_BossAimRateTarget, BOSS_AIM_FADE_STEP);
			yield return 0;
		}
	}

	/// <summary>
	/// A fade coroutine is started only when the target changes.
	/// </summary>
	public void SetBossAim(float val)
	{
		if(m_BossAimRateTarget != val){
			m_BossAimRateTarget = val;
			StartCoroutine(SetBossAimFade());
		}
	}

	/// <summary>
	/// Creates a "BossStand" holder under the player control object and reparents the stand camera
	/// to it at the current distance and height. Yaw is -90 and pitch goes in the Z component. It
	/// restores the culling mask that Start2 cleared and scales the near clip plane by the map
	/// root's X scale.
	/// </summary>
	public void StartCamera()
	{
		var tmp    = new GameObject();
		tmp.transform.parent = mm.GetPlayerControl().transform;
		tmp.transform.localPosition = Vector3.zero;
		tmp.transform.localRotation = Quaternion.identity;
		tmp.transform.localScale    = Vector3.one;
		tmp.name   = "BossStand";
		
		m_StandCamera.transform.parent = tmp.transform;
		m_StandCamera.transform.localPosition = Vector3.Lerp(m_CamPos1[0], m_CamPos1[1], m_CameraDistance * 0.5f) + Vector3.up * m_CameraY;
		m_StandCamera.transform.localRotation = Quaternion.Euler(0, -90f, m_CameraPitch);
		m_StandCamera.transform.localScale = Vector3.one;
		
		m_TrueCamera.camera.cullingMask = m_CameraCullingMask;
		
		m_TrueCamera.camera.nearClipPlane			*= mm.GetMapRoot().transform.localScale.x;
	}
	
	/// <summary>
	/// When set, UpdateTransform calls this instead of the built-in shake while BossCamera is
	/// positive.
	/// </summary>
	public func1Delegate func1;
	
	public delegate void func1Delegate();
	
	/// <summary>
	/// Computes a random shake offset from mm.DamageCameraCountW. Each axis is the product of two
	/// values in [-0.8, 0.8], so up to 0.64, times the envelope ratio. For example, a count of 0.4
	/// gives ratio (0.5 - 0.4) * 3.5 = 0.35 and at most about 0.22; a count below 0.2 gives a
	/// negative ratio, which only flips the sign.
	/// </summary>
	public void GetDamageCameraParam(ref float kx, ref float ky)
	{
		mm.DamageCameraCountW = mm.DecreaseTime(mm.DamageCameraCountW, 1.0f);
		float ratio2 = 0.0f;
		
		if(mm.DamageCameraCountW > 0.3f) {
			ratio2 = (DAMAGE_CAMERA_COUNT - mm.DamageCameraCountW) * 3.5f;
		} else {
			ratio2 = (mm.DamageCameraCountW - DAMAGE_CAMERA_COUNT1) * 2.3333333f;
		}
		
		var Y = DAMAGE_CAMERA_RANGE;
		
		kx = UnityEngine.Random.Range(-Y, Y) * UnityEngine.Random.Range(-Y, Y) * ratio2;
		ky = UnityEngine.Random.Range(-Y, Y) * UnityEngine.Random.Range(-Y, Y) * ratio2;
	}
	
	/// <summary>
	/// Adds the lag between the smoothed lane m_CameraX and the real lane as a rightward offset to
	/// the stand camera. The offset is added to the current localPosition, so it relies on
	/// UpdateCameraTransform having just reset it this frame.
	/// </summary>
	public void AddCameraX()
	{
		if(m_SpecialCameraAction != eSpecialCameraAction.NORMAL || mm.ChasePlayer.BestSliding) {
			return;
		}
		float x = mm.ChasePlayer.LaneNow;
		
		// The lerp fraction grows with the gap: at 60 fps a 2-lane gap gives 10 * 0.0167 * 2 / 6.7
		// ≈ 0.05, so about 5% of the gap closes this frame, and the fraction is clamped at 1.
		float rate2 = Mathf.Clamp01(CAMERA_FOLLOW_RATE * Time.deltaTime * Mathf.Abs(m_CameraX - x) / 6.7f);
		
		m_CameraX = Mathf.Lerp(m_CameraX, x, rate2);
		
		var X2 = m_CameraX - x;
		if (m_AddXRate < 1.0f) {
			m_AddXRate += Time.deltaTime;
			if (m_AddXRate >= 1.0f) {
				m_AddXRate = 1.0f;
			} else {
				X2 = X2 * m_AddXRate;
			}
		}
		var v1 = m_StandCamera.transform.localPosition;
		
		m_StandCamera.transform.localPosition = v1 + Vector3.right * X2;
	}
	
	private void ClearTargetEnemy()
	{
		if(mm.ChasePlayer.TappedEnemy != null){
			mm.ChasePlayer.TappedEnemy.Targeted = false;
			mm.ChasePlayer.TappedEnemy = null;
		}
	}
	/// <summary>
	/// Picks what the screen point (sx, sy) hits. In boss missions it scores every boss with a 10%
	/// pixel-height radius, skipping index 0 while the boss is hidden. It then scores regular
	/// enemies with a 5% radius. The highest positive IsInner score wins; an enemy replaces a boss
	/// only with a strictly greater score. listIdx records which list the winner came from. Returns
	/// null when nothing scores above zero.
	/// </summary>
	private cChaseEnemy GetTargetEnemy(float sx, float sy)
	{
		var cam = m_TrueCamera.camera;
		var height = cam.pixelHeight;
		var point = new Vector2(sx, sy);
		
		float maxVal = -1.0f;
		int	  listIdx = -1;
		int index = -1;
		if (cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS) {
			for(int i = 0; i < mm.ChaseBosses.Length; i ++) {
				var ch = mm.ChaseBosses[i];
				if (ch == null) continue;
				if (i == 0 && mm.IsBossVisible() == false) {
					continue;
				}
				var obj1 = ch.GetObject();
				var ct = obj1.GetComponent<mbChaseTarget>();
				if (ct == null) {
					continue;
				}
				var val = ct.IsInner(point, height * TAP_BOSS_RANGE);
				if (val > 0 && val > maxVal) {
					maxVal = val;
					listIdx = 0;
					index = i;
				}
			}
		}
		var ar = mm.ChaseEnemies;
		for(int i = 0; i < ar.Count; i ++) {
			var ch = ar[i] as cChaseEnemy;
			if (ch == null) continue;
			var obj1 = ch.GetObject();
			if (obj1 == null) continue;
			var ct = obj1.GetComponent<mbChaseTarget>();
			if (ct == null) continue;
			var val = ct.IsInner(point, height * TAP_ENEMY_RANGE);
			if (val > 0 && val > maxVal) {
				maxVal = val;
				listIdx = 1;
				index = i;
			}
		}
		if (index >= 0)
			return (((listIdx == 0)? mm.ChaseBosses[index] : ar[index]) as cChaseEnemy);
		return null;
	}
	
	/// <summary>
	/// Casts ray against floor colliders of nearby map segments and, on a hit, stores the tap in
	/// lane units (x) and 0.3-unit steps plus the player offset (z). It then clears any enemy
	/// target and optionally spawns a floor marker.
	/// </summary>
	public void GetFloorPosition(Ray ray, bool mark)
	{
		// search map with z order
		var dplus1 = new int [] { 0, -1, 1, 2, 3 };
		
		// Segments are tried in the order current, -1, +1, +2, +3, wrapping around; with 10 maps
		// and index 9 the order is 9, 8, 0, 1, 2.
		var playerMapIdx = mm.PlayerMapIdx;
		var num = mm.GetMapNum();
		var ff = false;
		for(int i = 0; i < 5; i ++) {
			if (ff) break;
			
			var mapIdx = playerMapIdx + dplus1[i];
			if (mapIdx < 0) mapIdx += num;
			else if (mapIdx >= num) mapIdx -= num;
			
			var map = mm.GetMaps()[mapIdx];
			if (map == null) continue;
			var colliders = map.GetComponentsInChildren<MeshCollider>();
			foreach(var col in colliders) {
				if (col.transform.name.Length >= 5 &&
					col.transform.name.Substring(0, 5) == "floor") {
					RaycastHit hit;
					Vector3 target = Vector3.zero;
					if (col.Raycast(ray, out hit, Mathf.Infinity)) {
						target = hit.point;
						var lSize = mm.GetLaneSize();
						var rSize = 0.3f;
						var local = mm.GetPlayerBase(0).transform.InverseTransformPoint(target);
						var x1 = local.x / lSize;
						var z1 = local.z / rSize + mm.GetPlayerOffset();
						mm.ChasePlayer.TapX = x1;
						mm.ChasePlayer.TapZ = z1;
						mm.ChasePlayer.TappedFloor = true;
						
						ClearTargetEnemy();
						
						if (mark) {
							cChaseEnemy ch = new cChaseMark(mm.gameObject);
							if (ch != null) {
								// Beyond ±2.6 lanes the marker is pulled to the edge along the
								// line from the player base, scaling z by the same factor; x1 =
								// -5.2 with local z / 0.3 = 10 gives x = -2.6 and z = 5 plus the
								// player offset.
								if (x1 < -FLOOR_RANGE) {
									float z0 = local.z / rSize * (-FLOOR_RANGE / x1) + mm.GetPlayerOffset();
									float x0 = -FLOOR_RANGE;
									x1 = x0;
									z1 = z0;
									mm.ChasePlayer.TapX =  x1;
									mm.ChasePlayer.TapZ =  z1;
								} else if (x1 > FLOOR_RANGE) {
									float z0 = local.z / rSize * (FLOOR_RANGE / x1) + mm.GetPlayerOffset();
									float x0 = FLOOR_RANGE;
									x1 = x0;
									z1 = z0;
									mm.ChasePlayer.TapX = x1;
									mm.ChasePlayer.TapZ = z1;
								}
								// The marker joins the bullet list only when EntryDirect returns
								// an object.
								var markObj = ch.EntryDirect(mm.gameObject.transform, x1, 0, z1);
								if (markObj == null) ch = null;
								else {
									mm.AddBullets(ch);
								}
							}
						}
					}
					// The search stops at the first collider whose name starts with "floor",
					// whether or not the ray hit it.
					ff = true;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the floor-tap flag and gives every live "ChaseMark" marker a WaitCount of 0.01.
	/// </summary>
	void TappedFloorOff()
	{
		if (mm.ChasePlayer.TappedFloor) {
			mm.ChasePlayer.TappedFloor = false;
			
			var ar = mm.GetBullets();
			for(int i = 0; i < ar.Count; i ++) {
				var ch = ar[i] as cChaseMark;
				if (ch == null) continue;
				var obj1 = ch.GetObject();
				if (obj1 != null) {
					if (obj1.name == "ChaseMark") {
						ch.WaitCount = 0.01f;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Turns mouse input into taps. Sampling happens at most once per 1/60 s of accumulated
	/// deltaTime. After a jump or slide starts, the pressed flag is recorded as 0 for 0.3 s, so the
	/// gesture that caused the move does not also count as a tap. m_MouseLog must already be
	/// allocated by Start.
	/// </summary>
	public void UpdateTap(ref bool isJump, ref bool isSlide, float deltaTime)
	{
		if(m_WaitAfterJS > 0){
			m_WaitAfterJS -= deltaTime;
			if(m_WaitAfterJS < 0){
				m_WaitAfterJS = 0.0f;
			}
		}
		m_MouseLogTime += deltaTime;
		if (m_MouseLogTime < 1.0f/60.0f){
			return;
		}
		// While the player cannot act, the sample timer is not reset, so every call clears both
		// inputs, the enemy target and the floor tap.
		if (mm.ChasePlayer.NoOpWaitCount > 0){
			isSlide = false;
			isJump  = false;
			ClearTargetEnemy();
			TappedFloorOff();
			return;
		}
		m_MouseLogTime = 0;
		m_MouseLog[m_MouseLogIndex    ] = Input.mousePosition.x;
		m_MouseLog[m_MouseLogIndex + 1] = Input.mousePosition.y;
		m_MouseLog[m_MouseLogIndex + 2] = Input.GetMouseButton(0) ? 1.0f : 0.0f;
		if(m_WaitAfterJS > 0){
			m_MouseLog[m_MouseLogIndex + 2] = 0.0f;
		}
		// m_MouseLogIndex points at the next free slot and wraps at 96 floats.
		m_MouseLogIndex += 3;
		if(m_MouseLogIndex >= MOUSE_LOG_NUM * 3){
			m_MouseLogIndex = 0;
		}
		var j1 = mm.IsJumping();
		var isStart1 = m_LastJump == false && j1;
		m_LastJump = j1;
		
		var s1 = mm.IsSliding();
		var isStart2 = m_LastSlide == false && s1;
		m_LastSlide = s1;
		
		if (isStart1 || isStart2)
		{
			TappedFloorOff();
			// The loop runs once and clears the pressed flag of the sample just written.
			for(int i = m_MouseLogIndex - 3; i < m_MouseLogIndex; i += 3) {
				var i2 = i;
				if (i < 0) i2 += (MOUSE_LOG_NUM * 3);
					
				m_MouseLog[i2 + 2] = 0.0f;
			}
			m_WaitAfterJS	  	= WAIT_AFTER_JUMP_OR_SLIDE;
			return;
		}
		
		// Indices step back through the ring; when m_MouseLogIndex is 0 the newest sample is at
		// 93, the middle at 90 and the oldest at 87.
		var newestIdx = m_MouseLogIndex - 3;
		if (newestIdx < 0) newestIdx += (MOUSE_LOG_NUM * 3);
		
		var middleIdx = newestIdx - 3;
		if (middleIdx < 0) middleIdx += (MOUSE_LOG_NUM * 3);
		
		var oldestIdx = newestIdx - 6;
		if (oldestIdx < 0) oldestIdx += (MOUSE_LOG_NUM * 3);
		
		bool tapped = false;
		
		// Three newest samples as a press bitmask: bit 1 is the oldest (oldestIdx), bit 2 the middle
		// (middleIdx) and bit 4 the newest (newestIdx). A value of 6 means the press began one sample
		// ago and is still held. A value of 2 means a press that lasted a single sample.
		int mask = ((m_MouseLog[oldestIdx + 2] == 1) ? 1 : 0) + 
				((m_MouseLog[middleIdx + 2] == 1) ? 2 : 0) +
				((m_MouseLog[newestIdx + 2] == 1) ? 4 : 0);
		float x = m_MouseLog[newestIdx];
		float y = m_MouseLog[newestIdx + 1];
		
		// A press held for two samples counts as a tap only if the pointer moved less than about
		// 3.16 pixels (squared distance under 10).
		if (mask == 6) {
			float x2 = m_MouseLog[middleIdx];
			float y2 = m_MouseLog[middleIdx + 1];
			
			var dx = x - x2;
			var dy = y - y2;
	
			if (dx*dx + dy*dy < 10.0f) {
				tapped = true;
			}
		} else {
			// A one-sample press is taken at the middle sample's position, because the newest
			// sample is already released.
			if(mask == 2){
				x = m_MouseLog[middleIdx];
				y = m_MouseLog[middleIdx + 1];
				tapped = true;
			}
		}
		
		if (tapped) {
			var e1 = GetTargetEnemy(x, y);
			if (e1 != null) {
				// Retargeting clears the previous enemy's flag first.
				if (mm.ChasePlayer.TappedEnemy != e1) {
					ClearTargetEnemy();
				}
				e1.Targeted = true;
				mm.ChasePlayer.TappedEnemy = e1;
				mm.ChasePlayer.TappedFloor = false;
				m_WaitAfterTap = WAIT_AFTER_TAP;
				m_LastTap = true;
			} else if(y < FLOOR_UPLIMIT * m_TrueCamera.camera.pixelHeight){	// Target is floor
				var cam = m_TrueCamera.camera;
				
				var ray = cam.ScreenPointToRay(new Vector3(x, y, 0.0f));
				
				GetFloorPosition(ray, true);
				
				if (mm.ChasePlayer.TappedFloor) {
					m_WaitAfterTap = WAIT_AFTER_TAP;
				}
				m_LastTap = true;
			}
		}
	}
	
	/// <summary>
	/// Quake shake: QuakeRate rises at 2 per second while the counter is above 2, falls at 2 per
	/// second below 0.5, and is 1 between. Vertical shake reaches 0.4 * 0.4 = 0.16 at full rate;
	/// horizontal is a tenth of that.
	/// </summary>
	public void UpdateQuakeCamera(ref float kx, ref float ky)
	{
		var ratio = 0.0f;
		mm.QuakeCamera = mm.DecreaseTime(mm.QuakeCamera, 1.0f);
		
		if (mm.QuakeCamera > QUAKE_CAMERA_COUNT) {
			mm.QuakeRate = Mathf.Min(mm.QuakeRate + (Time.deltaTime * INC_TIME_SCALE), 1.0f);
		} else if (mm.QuakeCamera < QUAKE_CAMERA_FADE) {
			mm.QuakeRate = Mathf.Max(mm.QuakeRate - (Time.deltaTime * DEC_TIME_SCALE), 0.0f);
		} else {
			mm.QuakeRate = 1.0f;
		}
		ratio = mm.QuakeRate * QUAKE_CAMERA_SCALE;
		
		var Y = QUAKE_CAMERA_RANGE;
		
		kx = UnityEngine.Random.Range(-Y, Y) * UnityEngine.Random.Range(-Y, Y) * ratio * 0.1f;
		ky = UnityEngine.Random.Range(-Y, Y) * UnityEngine.Random.Range(-Y, Y) * ratio;
	}
	
	/// <summary>
	/// Places the rig and the stand camera for this frame. It measures camera speed from world
	/// movement and builds the base and current camera offsets from the distance lerp. It yaws the
	/// rig by mission type and then applies the first matching effect: quake (only with no boss
	/// camera), boss, damage, wall hit, level ground or airborne.
	/// </summary>
	public void UpdateCameraTransform()
	{
		var yAdd = 0f;
		if(mm.RaidBoss){
			yAdd = CAMERA_RAID_Y;
		}else{
			var gearRate = m_GearTime / GEAR_TIME_LIMIT;
			yAdd = Mathf.Lerp(cChaseCameraSpeedTable._Y[0], cChaseCameraSpeedTable._Y[1], gearRate) * 0.01f;
		}
		
		m_LastCameraPosW = m_CameraPosW;
		m_CameraPosW	 = m_StandCamera.transform.position;

		var deltaTime = Time.deltaTime;
		if(deltaTime > 0){
			// Speed is world distance between calls divided by deltaTime, skipped on a zero frame
			// to avoid division by zero.
			m_CameraSpeed = Vector3.Distance(m_LastCameraPosW, m_CameraPosW) / deltaTime;
		}

		// m_CameraBasePos uses the gear-based height, while m_CameraPos uses the eased current
		// height that the camera actually takes.
		m_CameraBasePos = Vector3.Lerp(m_CamPos1[0], m_CamPos1[1], m_CameraDistanceOld * 0.5f) + Vector3.up * yAdd;
		m_CameraPos = Vector3.Lerp(m_CamPos1[0], m_CamPos1[1], m_CameraDistanceOld * 0.5f) + Vector3.up * m_CameraYOld;
		var x = 0.0f;
		var z = -mm.ChasePlayer.PlayerOffsetZ * 0.3f;
		if(cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.CONVOY) {
			var obj = mm.GetPlayerControl();
			var px = mm.GetPlayerX();
			// Lerp clamps its fraction, so player X of -2 gives +25 degrees, 0 gives 0, 2 and
			// beyond give -25.
			var ry = Mathf.Lerp(CONVOY_CAMERA_RANGE, -CONVOY_CAMERA_RANGE, (px + 2.0f) / 4.0f);
			m_StandCameraParentRotY = ry;
			m_StandCamera.transform.parent.localRotation = Quaternion.Euler(0, ry, 0);

		} else if(cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS) {
			var bossObj = mm.GetBossObj();
			
			// The aim is weighted by both the fade rate and m_AddXRate, so it is zero right after
			// a scripted camera and ramps in.
			var rate = m_BossAimRate * m_AddXRate;
			
			if(bossObj != null && rate > 0.0f) {
			
				var playerControl = mm.GetPlayerControl();
				var temp = new GameObject();
				
				temp.transform.parent = playerControl.transform;
					temp.transform.localPosition = new Vector3(0, 0, (z + BOSS_AIM_BASE_OFS));
				temp.transform.localRotation = Quaternion.identity;
				temp.transform.localScale    = Vector3.one;
				
				temp.transform.LookAt(bossObj.transform);
				
				var ang = temp.transform.localRotation.eulerAngles;
				// The yaw is wrapped to -180..180 before scaling; a boss 40 degrees to the right
				// gives 12 degrees of rig yaw at full rate.
				var ry1 = ang.y >= 180 ? ang.y - 360 : ang.y;
				var ry = ry1 * BOSS_AIM_RATE;
				m_StandCameraParentRotY = ry * rate;
				m_StandCamera.transform.parent.localRotation = Quaternion.Euler(0, ry * rate, 0);
				
				var px = rate * BOSS_AIM_X_OFS * Mathf.Sin(ry * Mathf.Deg2Rad) * m_CameraPos.z;
				m_StandCameraParentPosX = px;
				x = px;
				
				// The temporary object exists only for the LookAt measurement and is destroyed in
				// the same call.
				GameObject.Destroy(temp);
			}
		}
		
		// The rig rises by 0.05 and moves back by 0.3 per unit of PlayerOffsetZ.
		m_StandCamera.transform.parent.localPosition = new Vector3(x,
			mm.ChasePlayer.PlayerOffsetZ * CAMERA_YSCALE, z);
		
		if (mm.QuakeCamera > 0 && mm.BossCamera == 0) {
			var kx = 0.0f;
			var ky = 0.0f;
			UpdateQuakeCamera(ref kx, ref ky);
			
			m_StandCamera.transform.localPosition = m_CameraPos + Vector3.right * kx + Vector3.up * ky;
			// Bank is -25 times the steering input, and yaw and pitch take 5 times kx and 10 times
			// ky.
			m_StandCamera.transform.localRotation = Quaternion.Euler(-25.0f * (mm.ChasePlayer.SteerInputOld),
																   kx * 5 - 90.0f,
																   m_CameraPitchOld + ky * CAMERA_FOLLOW_RATE);
		} else if (mm.BossCamera > 0) {
			
			if (func1 != null) {
				func1();
			} else {
				mm.BossCamera = mm.DecreaseTime(mm.BossCamera, 1.0f);
				// QuakeCamera is also passed through DecreaseTime here, because the quake branch,
				// which otherwise does so, is skipped while BossCamera is positive.
				mm.QuakeCamera = mm.DecreaseTime(mm.QuakeCamera, 1.0f);
				
				var ratio2 = 0.0f;
				
				if(mm.BossCamera > 0.3f) {
					ratio2 = (DAMAGE_CAMERA_COUNT - mm.BossCamera) * 3.5f;
				} else {
					ratio2 = (mm.BossCamera - DAMAGE_CAMERA_COUNT1) * 2.3333333f;
				}
				
				var Y = DOSIN_CAMERA_RANGE;
				
				float kx = UnityEngine.Random.Range(-Y, Y) * UnityEngine.Random.Range(-Y, Y) * ratio2 * 0.1f;
				float ky = UnityEngine.Random.Range(-Y, Y) * UnityEngine.Random.Range(-Y, Y) * ratio2;
				
				m_StandCamera.transform.localPosition = m_CameraPos + Vector3.right * kx + Vector3.up * ky;
				m_StandCamera.transform.localRotation = Quaternion.Euler(-25.0f * (mm.ChasePlayer.SteerInputOld),
																   kx * 5 - 90.0f,
																   m_CameraPitchOld + ky * CAMERA_FOLLOW_RATE);
			}
		} else if (mm.DamageCameraCountW > 0) {
			
			float kx = 0.0f;
			float ky = 0.0f;
			GetDamageCameraParam(ref kx, ref ky);
			
			m_StandCamera.transform.localPosition = m_CameraPos + Vector3.right * kx + Vector3.up * ky;
			m_StandCamera.transform.localRotation = Quaternion.Euler(-25.0f * (mm.ChasePlayer.SteerInputOld),
																   kx * 5 - 90.0f,
																   m_CameraPitchOld + ky * CAMERA_FOLLOW_RATE);
			// A damage shake sets the wall-hit counter to zero.
			mm.WallHitCameraCount = 0;
		} else if (mm.WallHitCameraCount > 0) {
			
			mm.WallHitCameraCount = mm.DecreaseTime(mm.WallHitCameraCount, 1.0f);
			
			float ratio2 = 0.0f;
		
			if(mm.WallHitCameraCount > 0.3f) {
				ratio2 = (DAMAGE_CAMERA_COUNT - mm.WallHitCameraCount) * 3.5f;
			} else {
				ratio2 = (mm.WallHitCameraCount - DAMAGE_CAMERA_COUNT1) * 2.3333333f;
			}
			
			var Y = DOSIN_CAMERA_RANGE;
			
			float kx = UnityEngine.Random.Range(-Y, Y) * UnityEngine.Random.Range(-Y, Y) * ratio2;
			float ky = UnityEngine.Random.Range(-Y, Y) * UnityEngine.Random.Range(-Y, Y) * ratio2;
			
			m_StandCamera.transform.localPosition = m_CameraPos + Vector3.right * kx + Vector3.up * ky;
			m_StandCamera.transform.localRotation = Quaternion.Euler(-25.0f * (mm.ChasePlayer.SteerInputOld),
																   kx *5 - 90.0f,
																   m_CameraPitchOld + ky * CAMERA_FOLLOW_RATE);
		} else if (mm.JumpCountHeight == 0) {
			
			var v1 = m_CameraPos + Vector3.up * CalcSwingParam();
			
			m_StandCamera.transform.localPosition = v1;
			m_StandCamera.transform.localRotation = Quaternion.Euler(-25.0f * (mm.ChasePlayer.SteerInputOld),
			                                                         -90.0f,
			                                                         m_CameraPitchOld);
		} else {
			m_StandCamera.transform.localPosition = m_CameraPos;
			m_StandCamera.transform.localRotation = Quaternion.Euler(-25.0f * (mm.ChasePlayer.SteerInputOld),
			                                                         -90.0f,
			                                                         m_CameraPitchOld);
		}
	}
	
	/// <summary>
	/// Loads the three camera prefabs once; the check on the restart-player prefab guards all
	/// three.
	/// </summary>
	public static void preload()
	{
		if (m_RestartCameraPlayerOrg == null) {
			m_StartCameraOrg = cResources.Load(CHASE+"Camera/StartCamera.prefab", typeof(GameObject)) as GameObject;
			m_RestartCameraPlayerOrg = cResources.Load(CHASE+"Camera/restartCameraP001.prefab", typeof(GameObject)) as GameObject;
			m_RestartCameraEnemyOrg = cResources.Load(CHASE+"Camera/restartCameraE001.prefab", typeof(GameObject)) as GameObject;
		}
	}	
	
	public static void unload()
	{
		m_StartCameraOrg = null;
		m_RestartCameraPlayerOrg = null;
		m_RestartCameraEnemyOrg = null;
	}
	
	public static bool IsFullSpeed
	{
		// Full speed begins at 99% of the limit, 29.7 s with the default 30.
		get { return m_GearTime >= GEAR_TIME_LIMIT * 0.99f; }
	}

	/// <summary>
	/// UpdateFromMakeMap keeps m_GearTime within 0..GEAR_TIME_LIMIT, but the GearTime setter does
	/// not clamp, so this can leave 0..1.
	/// </summary>
	public static float GearRate
	{
		get { return m_GearTime / GEAR_TIME_LIMIT; }
	}

	public static float GearTime
	{
		get { return m_GearTime; }
		set { m_GearTime = value; }
	}

	public static GameObject TrueCamera
	{
		get { return m_TrueCamera; }
		set { m_TrueCamera = value; }
	}
	
	public static GameObject SubCamera
	{
		get { return m_SubCamera; }
		set { m_SubCamera = value; }
	}
	
	public static GameObject MainCamera
	{
		get { return m_MainCamera; }
		set { m_MainCamera = value; }
	}
	
	public static GameObject StandCamera
	{
		get { return m_StandCamera; }
		set { m_StandCamera = value; }
	}
	
	public float CameraDistanceStep
	{
		get { return m_CameraDistanceStep; }
		set { m_CameraDistanceStep = value; }
	}
	public float CameraDistance
	{
		get { return m_CameraDistance; }
		set { m_CameraDistance = value; }
	}
	public float CameraDistanceOld
	{
		get { return m_CameraDistanceOld; }
		set { m_CameraDistanceOld = value; }
	}

	public float CameraYStep
	{
		get { return m_CameraYStep; }
		set { m_CameraYStep = value; }
	}
	public float CameraY
	{
		get { return m_CameraY; }
		set { m_CameraY = value; }
	}
	public float CameraYOld
	{
		get { return m_CameraYOld; }
		set { m_CameraYOld = value; }
	}

	public float CameraFovStep
	{
		get { return m_CameraFovStep; }
		set { m_CameraFovStep = value; }
	}
	public float CameraFov
	{
		get { return m_CameraFov; }
		set { m_CameraFov = value; }
	}
	public float CameraFovOld
	{
		get { return m_CameraFovOld; }
		set { m_CameraFovOld = value; }
	}

	public float CameraPitchStep
	{
		get { return m_CameraPitchStep; }
		set { m_CameraPitchStep = value; }
	}
	
	public float CameraPitch
	{
		get { return m_CameraPitch; }
		set { m_CameraPitch = value; }
	}
	public float CameraPitchOld
	{
		get { return m_CameraPitchOld; }
		set { m_CameraPitchOld = value; }
	}
	
	public float StandCameraParentRotY
	{
		get { return m_StandCameraParentRotY; }
	}
	
	public eSpecialCameraAction SpecialCameraAction
	{
		get { return m_SpecialCameraAction; }
	}
	
	public void Damaged()
	{
		if(mm.BossNotCollision2D){
			m_Damaged = true;
		}
	}
	
	/// <summary>
	/// Ring buffer and state for UpdateTap; m_MouseLog is allocated in Start.
	/// </summary>
	private float m_MouseLogTime = 0;
	private float[] m_MouseLog;
	private int m_MouseLogIndex = 0;
	
	private float m_WaitAfterTap;
	private float m_WaitAfterJS;

	private bool m_LastJump;
	private bool m_LastSlide;
	private bool m_LastTap;
	
	private float m_RecoveryWait;
	
	/// <summary>
	/// Resets the boss aim to full weight, allocates the zeroed mouse log and clears the tap, jump
	/// and slide edge state and the speed sampling.
	/// </summary>
	void Start()
	{
		m_Damaged = false;
		
		m_BossAimRate		= 1.0f;
		m_BossAimRateTarget	= 1.0f;

		m_MouseLogTime = 0;
		m_MouseLog = new float[MOUSE_LOG_NUM * 3];
		for(int i = 0; i < MOUSE_LOG_NUM * 3; i ++) {
			m_MouseLog[i] = 0.0f;
		}
		m_MouseLogIndex = 0;
		m_WaitAfterTap = 0;
		m_WaitAfterJS = 0;
		
		m_LastJump = false;
		m_LastSlide = false;
		
		m_CameraSpeed = 0.0f;
		m_CameraPosW = Vector3.zero;
		m_LastCameraPosW = Vector3.zero;
	}
	
	/// <summary>
	/// Finds the camera objects by scene path and seeds every parameter for zone 0. Each step is 1%
	/// of the gap between the starting value and the last table entry. Each current value starts
	/// half a step below its target, so the first update sees a difference. The true camera renders
	/// nothing until StartCamera restores the saved mask.
	/// </summary>
	public void Start2()
	{
		m_SubCamera = GameObject.Find("RootCamera/RailCamera/Camera/SubCamera");
		m_MainCamera = GameObject.Find("RootCamera/RailCamera/Camera2");
		m_StandCamera = GameObject.Find("RootCamera/RailCamera/Camera2/stand");
		m_TrueCamera = GameObject.Find("RootCamera/RailCamera/Camera2/stand/Main Camera");
		
        cMisc.enableFastBloom(m_TrueCamera);
		
		var zone = 0;
		
		m_CameraDistance = cChaseCameraSpeedTable._distance[zone] * 0.01f;
		m_CameraDistanceStep = Mathf.Abs(cChaseCameraSpeedTable._1distance[cChaseCameraSpeedTable._distance.Length - 1] * 0.01f - m_CameraDistance) * 0.01f;
		m_CameraDistanceStep0 = m_CameraDistanceStep;
		m_CameraDistanceOld = m_CameraDistance - (m_CameraDistanceStep * 0.5f);
		
		if(mm.RaidBoss){
			m_CameraPitch = CAMERA_RAID_PITCH;
			m_CameraY = CAMERA_RAID_Y;
		}else{
			m_CameraPitch = cChaseCameraSpeedTable._pitch[zone];
			m_CameraY = cChaseCameraSpeedTable._Y[zone] * 0.01f;
		}
		m_CameraPitchStep = Mathf.Abs(cChaseCameraSpeedTable._1pitch[cChaseCameraSpeedTable._pitch.Length - 1] - m_CameraPitch) * 0.01f;
		m_CameraPitchStep0 = m_CameraPitchStep;
		m_CameraPitchOld = m_CameraPitch - m_CameraPitchStep * 0.5f;
		m_CameraYStep = Mathf.Abs(cChaseCameraSpeedTable._1Y[cChaseCameraSpeedTable._Y.Length - 1] * 0.01f - m_CameraY) * 0.01f;
		m_CameraYStep0 = m_CameraYStep;
		m_CameraYOld = m_CameraY - (m_CameraYStep * 0.5f);
		m_CameraFov = cChaseCameraSpeedTable._FOV[zone];
		m_CameraFovStep = Mathf.Abs(cChaseCameraSpeedTable._1FOV[cChaseCameraSpeedTable._FOV.Length - 1] - m_CameraFov) * 0.01f;
		m_CameraFovStep0 = m_CameraFovStep;
		m_CameraFovOld = m_CameraFov - (m_CameraFovStep * 0.5f);

		m_CameraCullingMask = (m_TrueCamera.camera.cullingMask & ~(1 << eLayer.GUI3D));
		m_TrueCamera.camera.cullingMask = 0;
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// While a jump is rising or waiting, the height target adds the hips' rise above the player's
	/// base plus JumpYOrg, with step 0.3. After the jump it returns to m_CameraY with step 0.3, and
	/// otherwise it uses the normal step.
	/// </summary>
	public void UpdateCameraY()
	{
		var y = 0.0f;
		
		if (mm.JumpCountWait1 > 0 || mm.JumpCountHeight > 0)
		{
			y = mm.GetPlayerHips().transform.position.y - (mm.GetPlayer().transform.position.y + mm.JumpYOrg);
			cMakeMap.ApproximateValue(ref m_CameraYOld, m_CameraY + y, 0.3f);
		}
		else if(mm.JumpCountWait2 > 0){
			cMakeMap.ApproximateValue(ref m_CameraYOld, m_CameraY, 0.3f);
		}
		else
		{
			cMakeMap.ApproximateValue (ref m_CameraYOld, m_CameraY, m_CameraYStep);
		}
	}
	
	/// <summary>
	/// Level 0 below 0.31, 1 from 0.31, 2 from 0.61, and 3 only above 0.999; a rate of 0.9 is still
	/// level 2.
	/// </summary>
	public int GetSpeedLevel()
	{
		var level = 0;
		
		var rate = GearRate;
		if (rate > 0.999f) {
			level = 3;
		} else if (rate >= SPEED_LEVEL_RATE_2) {
			level = 2;
		} else if (rate >= SPEED_LEVEL_RATE_1) {
			level = 1;
		}
	
		return level;
	}

	/// <summary>
	/// Progress within the current level band; a rate of 0.46 gives (0.46 - 0.31) / 0.30 = 0.5, and
	/// 0.8 gives (0.8 - 0.61) / 0.39 ≈ 0.49.
	/// </summary>
	public float GetSpeedMiddleRate()
	{
		var rate = GearRate;
		if (rate <= SPEED_LEVEL_RATE_1) {
			return rate / SPEED_LEVEL_RATE_1;
		}
		if (rate <= SPEED_LEVEL_RATE_2) {
			return (rate - SPEED_LEVEL_RATE_1) / (SPEED_LEVEL_RATE_2 - SPEED_LEVEL_RATE_1);
		}
		if (rate > 0.999f) {
			return 1.0f;
		}
		return (rate - SPEED_LEVEL_RATE_2) / (SPEED_LEVEL_RATE_3 - SPEED_LEVEL_RATE_2);
	}

	/// <summary>
	/// Per-frame camera update. It advances gear time, eases distance, height, pitch and field of
	/// view toward the targets set by UpdateGear, and calls UpdateCameraTransform. Nothing runs
	/// during a scripted camera or BestSliding.
	/// </summary>
	public void UpdateFromMakeMap()
	{
		if(m_SpecialCameraAction != eSpecialCameraAction.NORMAL || mm.ChasePlayer.BestSliding) {
			return;
		}
		
		if (!mm.Pause && m_TrueCamera.camera.enabled && mm.updateCount > 3) {
			// The player counts as damaged while a slowdown is still queued or the recovery wait
			// runs.
			if (m_GearTimeAdd < 0 || m_RecoveryWait > 0) {
				mm.ChasePlayer.Damaged = true;
			} else {
				mm.ChasePlayer.Damaged = false;
			}
			
			var t1 = m_GearTime;
			
			if (m_GearTimeAdd != 0) {
				var a = m_GearTimeAdd > 0;
				// A queued change under 0.1 is applied at once together with the normal deltaTime
				// growth.
				if (Mathf.Abs(m_GearTimeAdd) < 0.1f) {
					t1 += m_GearTimeAdd + Time.deltaTime;
					m_GearTimeAdd = 0;
				} else {
					var timeScale = INC_TIME_SCALE;
					var dt = 0.0f;
					if (a) {
						t1 += Time.deltaTime;
					} else {
						timeScale = DEC_TIME_SCALE;
					}
					
					// Larger queued changes drain in proportion to what remains: -10 at 60 fps
					// removes about 0.33 s of gear time this frame and leaves -9.67. A slowdown
					// also stops the normal growth, and the result is clamped at zero.
					dt = m_GearTimeAdd * Time.deltaTime * timeScale;
					t1 += dt;
					if (t1 < -0) {
						t1 = 0;
					}
					m_GearTimeAdd -= dt;
				}
			} else if (m_RecoveryWait > 0) {
				m_RecoveryWait -= Time.deltaTime;
				if (m_RecoveryWait < 0) {
					m_RecoveryWait = 0f;
				}
			} else {
				t1 += Time.deltaTime;
			}
			if (t1 >= GEAR_TIME_LIMIT) {
				t1 = GEAR_TIME_LIMIT;
			}
			m_GearTime	 = t1;
		}

		// During these actions distance, height and pitch are not eased, so the camera holds its
		// current framing.
		var notChange1 = mm.GoodSliding || mm.BigJumpAction || 
							(mm.ChasePlayer.DamagedCamera) ||
							(mm.ChasePlayer.AirSpeedAction);

		if (notChange1) {
		} else if (m_CameraDistanceOld != m_CameraDistance || m_CameraYOld != m_CameraY || mm.JumpCountHeight > 0) {
			
			if (mm.updateCount >= 3) {
				cMakeMap.ApproximateValue(ref m_CameraDistanceOld, m_CameraDistance, m_CameraDistanceStep);
				
				UpdateCameraY();
			}
		}
		
		if(m_StandCamera == null) {
			Logger.info (" Stand Camera NULL");
		}
		if(m_TrueCamera == null) {
			Logger.info (" True Camera NULL");
		}
		
		if (notChange1) {
		} else if (m_CameraPitchOld != m_CameraPitch) {
			cMakeMap.ApproximateValue(ref m_CameraPitchOld, m_CameraPitch, m_CameraPitchStep);
		}
		
		// Runs after the easing so that the transform uses this frame's values.
		UpdateCameraTransform();

		if(mm.BigJumpAction) {
		} else if (mm.SuperSpeedTime > 0) {
			mm.SuperSpeedTime -= Time.deltaTime;
			// In the first third of super speed the field of view widens toward 110 by 2 per
			// frame, then returns to the target by 2 per frame; BigJumpAction leaves it unchanged.
			if (mm.SuperSpeedTime > (mm.SUPER_SPEED_WAIT_COUNT * 0.66f)) {
				cMakeMap.ApproximateValue(ref m_CameraFovOld, 110.0f, 2.0f);
				m_TrueCamera.camera.fieldOfView = m_CameraFovOld;
			} else if (mm.SuperSpeedTime > 0) {
				cMakeMap.ApproximateValue(ref m_CameraFovOld, m_CameraFov, 2.0f);
				m_TrueCamera.camera.fieldOfView = m_CameraFovOld;
			} else {
				mm.SuperSpeedTime = 0;
			}
		} else if (m_CameraFovOld != m_CameraFov) {
			cMakeMap.ApproximateValue(ref m_CameraFovOld, m_CameraFov, m_CameraFovStep);
			m_TrueCamera.camera.fieldOfView = m_CameraFovOld;
		}
	}
	
	/// <summary>
	/// Speed for the current gear rate; table entries are in hundredths, the same value UpdateGear
	/// writes as CameraSpeedTarget.
	/// </summary>
	public float GetCameraSpeed()
	{
		
		var gearRate = m_GearTime / GEAR_TIME_LIMIT;
		var spd = Mathf.Lerp(cChaseCameraSpeedTable._jisoku[0], cChaseCameraSpeedTable._jisoku[1], gearRate) * 0.01f;
		return spd;
	}
	
	/// <summary>
	/// Recomputes the speed, distance, pitch, height and field-of-view targets from the gear rate,
	/// using fixed raid values for pitch and height. While the busy wait is not running, it then
	/// updates the duel gap to the boss, simulating boss speed when the boss is within visibility
	/// range.
	/// </summary>
	public void UpdateGear()
	{
		if(m_SpecialCameraAction != eSpecialCameraAction.NORMAL || mm.ChasePlayer.BestSliding) {
			return;
		}
		if (mm.Pause || m_TrueCamera.camera.enabled == false || mm.updateCount <= 3) {
			return;
		}
		
		var gearRate = m_GearTime / GEAR_TIME_LIMIT;
		var spd = Mathf.Lerp(cChaseCameraSpeedTable._jisoku[0], cChaseCameraSpeedTable._jisoku[1], gearRate) * 0.01f;
		mm.CameraSpeedTarget = spd;
		
		m_CameraDistance = Mathf.Lerp(cChaseCameraSpeedTable._distance[0], cChaseCameraSpeedTable._distance[1], gearRate) * 0.01f;
		if(mm.RaidBoss){
			m_CameraPitch = CAMERA_RAID_PITCH;
			m_CameraY = CAMERA_RAID_Y;
		}else{
			m_CameraPitch = Mathf.Lerp(cChaseCameraSpeedTable._pitch[0], cChaseCameraSpeedTable._pitch[1], gearRate);
			m_CameraY = Mathf.Lerp(cChaseCameraSpeedTable._Y[0], cChaseCameraSpeedTable._Y[1], gearRate) * 0.01f;
		}
		m_CameraFov = Mathf.Lerp(cChaseCameraSpeedTable._FOV[0], cChaseCameraSpeedTable._FOV[1], gearRate);

		// While the target speed is below the current speed, fixed 0.6 steps replace the seeded
		// ones.
		if (mm.CameraSpeedTarget < mm.CameraSpeed) {
			m_CameraDistanceStep = AFTER_DAMAGE_DISTANCE_STEP;
			m_CameraYStep = AFTER_DAMAGE_Y_STEP;
			m_CameraFovStep = AFTER_DAMAGE_FOV_STEP;
			m_CameraPitchStep = AFTER_DAMAGE_PITCH_STEP;
		} else {
			m_CameraDistanceStep = m_CameraDistanceStep0;
			m_CameraYStep = m_CameraYStep0;
			m_CameraFovStep = m_CameraFovStep0;
			m_CameraPitchStep = m_CameraPitchStep0;
		}
	
		var beh = mm.GetBossBehaviour();
		// The frame on which the wait reaches zero still goes on to the boss update.
		if (m_BusyWait > 0) {
			m_BusyWait -= Time.deltaTime;
			if (m_BusyWait <0) {
				m_BusyWait =0;
			} else {
				return;
			}
		}
		
		if(beh != null) {
			var dist = mm.DistanceToBoss;
			
			var distVIn = beh.m_VisibilityInRange;
			
				// Outside visibility range the gap is held at the range edge; inside it, up to the
				// inner range, the gap follows the measured distance; both are divided by 0.3, the
				// inverse of the conversion in GetPlayerBossDistance.
				if (dist >= beh.m_VisibilityOutRange) {
					mm.DuelBossDistanceStep = CAMERA_FOLLOW_RATE;
					mm.DuelBossDistance = beh.m_VisibilityOutRange / 0.3f;
				} else if (dist >= distVIn) {
					mm.DuelBossDistanceStep = CAMERA_FOLLOW_RATE;
						mm.DuelBossDistance = dist / 0.3f;
				} else {
					
					if (mm.GetBoss().m_WallAttacked == false) {
						var isEnabled = true;
						if(isEnabled && mm.BossNotCollision2D == false) {
							var playerEqV = Rebirth1.Chase.cChaseCameraSpeedTable._jisoku[1] * 0.01f *
									mm.ChasePlayer.Camera2DispSpeed;
							var playerV   = mm.CameraSpeed * mm.ChasePlayer.Camera2DispSpeed;
							
							var boss = mm.GetBossBehaviour();
							var enemy = mm.GetBoss();
							
							var bossV = boss.CurrentSpeed;
							var bossEqV = boss.DefaultSpeed;
							
							// step is the gap in the same units GetPlayerBossDistance returns.
							var step = (mm.DuelBossDistance - mm.GetPlayerOffset() - enemy.BossDistanceOffset) * 0.3f;
							
							const float BOSS_UP_OR_DOWN_SPEED = 10.0f;
							// Near (under 30), the boss returns to its default speed if the player
							// is slower, or otherwise matches the player at a rate that shrinks
							// with the gap (0.25 at a gap of 15). Far (50 or more), the boss is
							// capped at the player's speed. Between, it returns to default with
							// step 5.
							if (step < BOSS_IS_NEAR) {
								if (playerV < bossEqV) {
									cMakeMap.ApproximateValue(ref bossV, bossEqV, 0.5f);
								} else {
									cMakeMap.ApproximateValue(ref bossV,
										playerV, 0.5f * step/BOSS_IS_NEAR);
								}
							} else if (step >= BOSS_IS_FAR) {
								if (bossV > playerV) {
									bossV = playerV;
								}
							} else {
								cMakeMap.ApproximateValue(ref bossV, bossEqV, 
									BOSS_UP_OR_DOWN_SPEED / 2);
							}

							var dist1 = 0.0f;
							
							var escLen = boss.EscapeLength;
							// While EscapeLength remains, the boss pulls away at 20 per second
							// whatever its speed; the last frame uses only the remainder.
							if (escLen > 0) {
								dist1 = BOSS_ESCAPE_SPEED * Time.deltaTime;
								if (escLen < dist1) {
									dist1 = escLen;
									escLen = 0.0f;
								} else {
									escLen -= dist1;
								}
								boss.EscapeLength = escLen;
								step += dist1;
							} else {
								boss.CurrentSpeed = bossV;
								var dt = (bossV - playerV);
								// When the player is faster than the boss default and the speeds
								// are within 8, the gap is forced to close at 8; for example,
								// player 104 and boss 100 give -8 instead of -4.
								if (Mathf.Abs(dt) < MINIMUM_RELATIVE_SPEED && playerV > bossEqV) {
									dt = - MINIMUM_RELATIVE_SPEED;
								}
								// The gap moves by half the relative speed times deltaTime, and
								// when it reaches zero the boss takes the player's speed.
								dist1 = 0.5f * dt * Time.deltaTime;
								step = step + dist1;
								
								if (step <= 0) {
									step = 0;
									boss.CurrentSpeed = playerV;
								}
							}
							
							const float COLLISION_OFFSET = 3.33333333f;
							
							var boss2 = mm.GetBoss();
							
							var y = boss2.Collision2D.transform.position;
							
							var scy1 = mm.GetCollision2DScaleY();
							
							var diff = dist1 * scy1 * COLLISION_OFFSET;
							
							// The boss's 2D collision object moves vertically by the same gap
							// change, scaled by the collision Y scale and 1/0.3.
							boss2.Collision2D.transform.position =
								new Vector3(y.x, y.y + (dist1 * scy1 * COLLISION_OFFSET), 0.0f);
							
							// Converts the gap back into DuelBossDistance, inverting the
							// conversion that produced step.
							mm.DuelBossDistance = (step) * COLLISION_OFFSET + mm.GetPlayerOffset() + enemy.BossDistanceOffset;
							
							mm.DuelBossDistanceStep = 1.0f;
						} else if (beh.IsActionBusy()) {
							m_BusyWait = WAIT_AFTER_BUSY_ACTION;
						}
					}
				}
		}
	}
	
	/// <summary>
	/// Turns a speed loss into queued gear time. sc is the speed change over the full gear range;
	/// dt is the loss after impact resistance, as a fraction of that range. For example, a loss of
	/// 20 with resistance 0.5 and Camera2DispSpeed * sc of 100 queues -0.1 * 30 = -3 s. A
	/// non-positive val is ignored.
	/// </summary>
	public void DecSpeedByKMPH(float val)
	{
		cChasePlayer z1 = mm.ChasePlayer;
		if (val > 0 ) {
			var sc = ((float)cChaseCameraSpeedTable._jisoku[1] - (float)cChaseCameraSpeedTable._jisoku[0]) * 0.01f;
			var rate = m_GearTime / GEAR_TIME_LIMIT;
			var dt = -((val * (1.0f - z1.ImpactResistance)) / (z1.Camera2DispSpeed * sc));
			m_GearTimeAdd = m_GearTimeAdd + (dt*GEAR_TIME_LIMIT);
			// Starts the one-second recovery during which gear time stays frozen.
			m_RecoveryWait = RECOVERY_TIME;
		}
	}
	/// <summary>
	/// Queues gear time for UpdateFromMakeMap to apply; amounts under 0.1 apply on the next update.
	/// </summary>
	public void AddSpeedBySecond(float sec)
	{
		m_GearTimeAdd = m_GearTimeAdd + sec;
	}
	
	/// <summary>
	/// Gap to the boss with the player offset and the boss's distance offset removed, scaled by
	/// 0.3.
	/// </summary>
	public float GetPlayerBossDistance()
	{
		return (mm.DuelBossDistance - mm.GetPlayerOffset() - mm.GetBoss().BossDistanceOffset) * 0.3f;
	}
}
