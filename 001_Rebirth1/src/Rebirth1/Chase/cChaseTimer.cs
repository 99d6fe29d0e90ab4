/*
 * Holds chase-wide haste and slow state in static fields. Haste sets an attack speed ratio for a
 * time; slow changes Unity's Time.timeScale and fades a screen effect. StartMission resets both,
 * and StartChase applies the stored scale and builds the effect object from the map's cChaseDamage
 * texture. Update must be called each frame to count the timers down, and EndChase restores normal
 * time.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseTimer
	{
		static private float s_HasteRatio;
		static private float s_HasteRestTime;
		
		static private float s_TimeScale;
		static private float s_SlowRestTime;
		static private cChaseDamage s_SlowEffect;
		
		public cChaseTimer ()
		{
		}
		
		public static void StartMission()
		{
			s_HasteRatio = 1;
			s_HasteRestTime = 0;
			s_TimeScale = 1;
			s_SlowRestTime = 0;
		}
		
		public static void StartChase (cMakeMap make_map)
		{
			Time.timeScale = TimeScale;
			if (make_map != null) {
				cChaseDamage eff = make_map.GetComponent<cChaseDamage>();
				if (eff != null) {
					GameObject obj = new GameObject("cChaseTimer");
					s_SlowEffect = obj.AddComponent<cChaseDamage>();
					s_SlowEffect.m_tex = eff.m_tex;
				}
			}
			// A slow still running when the chase starts shows the effect at full strength at
			// once.
			if ((s_SlowRestTime > 0) && (s_SlowEffect != null)) {
				s_SlowEffect.fadeSet(Color.white, 1.0f);
			}
		}
		
		public static void EndPause()
		{
			// Reapplies the slow scale after a pause.
			Time.timeScale = TimeScale;
		}
		
		public static void EndChase ()
		{
			s_SlowEffect = null;
			Time.timeScale = 1.0f;
		}
		
		public static void Update ()
		{
			if (s_HasteRestTime > 0) {
				// Haste counts down in scaled time, so it runs longer in seconds while a slow is
				// active.
				s_HasteRestTime -= Time.deltaTime;
				if (s_HasteRestTime <= 0) {
					s_HasteRatio = 1;
					s_HasteRestTime = 0;
				}
			}
			if (s_SlowRestTime > 0) {
				// Dividing scaled delta by the slow scale counts in unscaled seconds, e.g. at
				// scale 0.5 a 0.008 delta removes 0.016.
				s_SlowRestTime -= Time.deltaTime / s_TimeScale;
				if (s_SlowRestTime <= 0) {
					Time.timeScale = s_TimeScale = 1;
					s_SlowRestTime = 0;
					if (s_SlowEffect != null) s_SlowEffect.fadeOut(Color.white, 0.25f);
				}
			}
		}
		
		//===============================================================================
		//ヘイストを発動
		//===============================================================================
		public static void haste (float ratio, float time)
		{
			s_HasteRatio = ratio;
			s_HasteRestTime = time;
		}
		
		//===============================================================================
		//スロウを発動
		//===============================================================================
		public static void slow (float time_scale, float effect_time)
		{
			// The fade-in plays only when no slow is running; a second slow just replaces the
			// scale and the remaining time.
			if ((s_SlowEffect != null) && (s_SlowRestTime == 0)) {
				s_SlowEffect.fadeIn(Color.white, 0.25f);
			}
			s_SlowRestTime = effect_time;
			s_TimeScale = time_scale;
			Time.timeScale = s_TimeScale;
		}
		
		public static float TimeScale
		{
			get
			{
				return s_TimeScale;
			}
		}
		
		public static float AttackSpeed
		{
			get
			{
				float speed = s_HasteRatio;
				return speed;
			}
		}
		
	}
}
