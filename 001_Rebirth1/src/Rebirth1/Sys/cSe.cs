/*
 * Plays sound effects through three kinds of Unity AudioSource: one shared one-shot source, a pool
 * of eight slot sources that can loop, and sources attached to game objects for positional sound.
 * Init must run first, because it creates the nine pooled sources and the three lists that every
 * other method uses. Players that start a sound are tracked in s_active, so volume changes, pause
 * and StopAll reach them. Update drops players that report they are no longer available and clears
 * the list of clip names seen since the last call. A clip name played again before the next Update
 * is replayed at volume scale 0, so repeats within that window stay silent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1.Sys {
	public class cSe {

		/// <summary>
		/// Folder prefixes, joined with file names at compile time into the full clip paths below;
		/// the hound clips sit in their own subfolder.
		/// </summary>
		private const string SE_ASSET_PATH = "Assets/ABResources/Sound/Se/";
		private const string SE_ASSET_HOUND_PATH = "Assets/ABResources/Sound/Se/Enemy/en_007001/";

		/// <summary>
		/// Each of these can be passed as seAssetPath to the string overloads, which hand it
		/// unchanged to cResources.Load through getClip.
		/// </summary>
		public const string GET_ENERGY = SE_ASSET_PATH + "get_energy.wav";
		public const string SWORD_HIT = SE_ASSET_PATH + "se_sword_hit_02.wav";
		public const string BOSS_MAGIC_CAST = SE_ASSET_PATH + "se_boss_magic_cast.wav";
		public const string MAGIC_ICE_BULLET = SE_ASSET_PATH + "se_boss_magic_ice_bullet.wav";
		public const string ENEMY_BIKE_RUN = SE_ASSET_PATH + "se_bike_enemy_loop.wav";
		public const string MAGIC_LIGHTNING_LOOP = SE_ASSET_PATH + "se_boss_magic_lightning_loop.wav";
		public const string HOUND_APPEAR = SE_ASSET_HOUND_PATH + "se_guardhound_arrive.wav";
		public const string HOUND_ERASE = SE_ASSET_HOUND_PATH + "se_guardhound_erase.wav";
		public const string HOUND_RUN = SE_ASSET_HOUND_PATH + "se_guardhound_footstep_loop.wav";
		public const string HOUND_SPIN_ATTACK_LOOP = SE_ASSET_HOUND_PATH + "se_hound_spin_attack_loop.wav";
		public const string PLAYER_BIKE_RUN = SE_ASSET_PATH + "se_bike_player_loop.wav";
		public const string REVOLVER_ON = SE_ASSET_PATH + "get_mrevolver.wav";
		public const string REVOLVER_ROT = SE_ASSET_PATH + "se_slot_roll_loop.wav";
		public const string REVOLVER_ROT_SLOW = SE_ASSET_PATH + "se_slot_roll_slow_loop.wav";
		public const string REVOLVER_STOP = SE_ASSET_PATH + "se_slot_stop.wav";
		public const string FEVER_GEAR_ACTIVATE = SE_ASSET_PATH + "fever_gear_activate.wav";
		public const string SKILL_ACTIVATE = SE_ASSET_PATH + "se_spell_activate.wav";
		public const string SKILL_STATUS_UP = SE_ASSET_PATH + "se_skill_status_up.wav";
		public const string ATTACK_TO_WEAK = SE_ASSET_PATH + "se_atk_weak_attr.wav";
		public const string ATTACK_TO_STRONG = SE_ASSET_PATH + "se_atk_strong_attr.wav";
		public const string COUNT_DOWN = SE_ASSET_PATH + "se_mode_duel_countdown.wav";
		public const string INTO_DUEL = SE_ASSET_PATH + "se_mode_into_duel.wav";
		public const string ENEMY_BIKE_CRASH = SE_ASSET_PATH + "bike_crash.wav";
		public const string PLAYER_BIKE_DRIFT = SE_ASSET_PATH + "se_bike_drift_loop.wav";
		public const string HOUND_ATTACK = SE_ASSET_PATH + "se_guadhoud_attack.wav";


		/// <summary>
		/// Number of pooled slot sources. Init creates SLOT_SIZE+1 sources because the extra one is
		/// reserved for s_oneShot.
		/// </summary>
		const int SLOT_SIZE = 8;

		/// <summary>
		/// s_slot is the fixed pool that PlaySlot draws from. s_oneShot is kept out of s_active, so
		/// pause never touches it, but changeVolume and StopAll reach it directly.
		/// </summary>
		static cSePlayer[]	s_slot;
		static cSePlayer	s_oneShot = null;
		static float s_volume;

		/// <summary>
		/// s_active holds the centrally managed players, and s_clip holds clip names started since
		/// the last Update. s_delete collects removals so that s_active is never changed inside its
		/// own foreach, which would throw InvalidOperationException.
		/// </summary>
		static List<cSePlayer>	s_active;
		static List<string>		s_clip;
		static List<cSePlayer>	s_delete;

		/// <summary>
		/// True between pauseEnter and pauseExit, so repeated PauseAll calls in the same direction
		/// do nothing.
		/// </summary>
		static bool s_pauseFlag;
		
//-------------------------------------------
		public static void Init( GameObject obj ) {
			// Nine sources for eight slots: audios[0] becomes the one-shot player and audios[1..8]
			// become the slots.
			AudioSource[] audios = cBgm.AddAudioSource( obj, SLOT_SIZE+1 );
			initAudio( audios[0] );
			s_oneShot = new cSePlayer( audios[0] );
			s_slot = new cSePlayer[SLOT_SIZE];
			for( int i = 0 ; i < SLOT_SIZE ; i++ ) {
				AudioSource audio = audios[i+1];
				initAudio( audio );
				s_slot[i] = new cSePlayer( audio );
			}

			s_active = new List<cSePlayer>();
			s_clip = new List<string>();
			s_delete = new List<cSePlayer>();
			s_pauseFlag = false;

			// Runs last because the volume setter calls changeVolume, which dereferences s_oneShot
			// and s_active created above.
			setVolumePercent( GameSetting.SeVolume );
		}

		static void changeVolume() {
			s_oneShot.changeVolume();
			foreach( cSePlayer x in s_active ) { x.changeVolume(); }
		}

		public static float volume {
			get { return s_volume; }
			// Clamped to 0..1 before every live player is told to re-apply it.
			set { s_volume = Mathf.Clamp01( value ); changeVolume(); }
		}

		public static void setVolumePercent( int vol ) {
			// Converts percent to a fraction: 75 gives 0.75, 150 gives 1.5, which the setter
			// clamps to 1, and -10 clamps to 0.
			volume	= (float)vol/100;
		}

		static AudioSource getAudioSource( GameObject obj ) {
			// Reuses the object's existing source exactly as it is configured; only a newly added
			// source gets the 3D falloff and the neutral pitch, pan and volume.
			AudioSource upd = obj.audio;
			if( upd == null ) {
				upd = obj.AddComponent<AudioSource>();
				_3dSetting( upd );
				initAudio( upd );
			}
			return upd;
		}
		
//-------------------------------------------
		static void addPlayer( cSePlayer player ) {
			if( !s_active.Contains( player ) ) { s_active.Add( player ); }
		}
		static bool isOverPlay( AudioClip clip ) {
			// Returns true for the second and later plays of a clip name since the last Update;
			// the first play records the name. Matching is by name, so distinct clips that share a
			// name count as repeats.
			if( s_clip.Contains( clip.name ) ) { return true; }
			s_clip.Add( clip.name );
			return false; 
		}

		static void pauseEnter() {
			if( !s_pauseFlag ) {
				foreach( cSePlayer x in s_active ) {
					// Playing players are paused and kept, while idle ones are dropped, so
					// pauseExit only resumes what was actually sounding.
					if( x.isPlaying ) { x.pause(); }
					else { s_delete.Add( x ); }
				}
				delete();
				s_pauseFlag = true;
			}
		}
		static void pauseExit() {
			if( s_pauseFlag ) {
				foreach( cSePlayer x in s_active ) {
					if( x.isPause ) { x.play(); }
				}
				s_pauseFlag = false;
			}
		}

		/// <summary>
		/// Removal is deferred to here because s_active cannot change while it is being enumerated.
		/// </summary>
		static void delete() {
			foreach( cSePlayer x in s_delete ) { s_active.Remove( x ); }
			s_delete.Clear();
		}

		public static void Update() {
			foreach( cSePlayer x in s_active ) {
				// isAvail is decided by cSePlayer; players reporting false are removed after the
				// loop.
				if( !x.isAvail ) { s_delete.Add( x ); }
			}
			delete();
			// Opens a new window for isOverPlay, so a clip repeated after this call plays at full
			// scale again.
			s_clip.Clear();
		}

		public static void StopAll() {
			// Returns without doing anything if Init has not run yet.
			if( s_oneShot == null ) { return; }
			s_oneShot.Stop();
			foreach( cSePlayer x in s_active ) { x.Stop(); }
			// Stopped players are dropped and the pause flag is reset, so a later PauseAll(true)
			// has nothing to resume.
			s_active.Clear();
			s_pauseFlag = false;
		}
		public static void PauseAll( bool release = false ) {
			// Passing false enters pause and passing true leaves it; each direction is ignored if
			// that state is already in effect.
			if( !release ) { pauseEnter(); }
			else { pauseExit(); }
		}

//-------------------------------------------
		public static void PlayOneShot( eSeId id ) {
			string path = getAssetPath( id );
			PlayOneShot( path );
		}
		public static void PlayOneShot( string seAssetPath ) {
			AudioClip clip = getClip( seAssetPath );
			PlayOneShot( clip );
		}
		public static void PlayOneShot( AudioClip clip ) {
			if( clip != null ) {
				float v = 1f;
				// A repeat of the same clip name within one Update window still plays, but with
				// volume scale 0.
				if( isOverPlay( clip ) ) { v = 0f; }
				s_oneShot.playOneShot( clip, v );
			}
		}

		public static iAudioPlayer PlaySlot( eSeId id, bool loop, float pitch=1 ) {
			string path = getAssetPath( id );
			return PlaySlot( path, loop, pitch );
		}
		public static iAudioPlayer PlaySlot( string seAssetPath, bool loop, float pitch=1 ) {
			AudioClip clip = getClip( seAssetPath );
			return PlaySlot( clip, loop, pitch );
		}
		public static iAudioPlayer PlaySlot( AudioClip clip, bool loop, float pitch=1 ) {
			// Takes a free slot if there is one; otherwise it takes the first slot, which is
			// reused even though it is still playing.
			cSePlayer player = getPlayerForPlay();
			player.pitch = pitch;
			float v = 1f;
			// A null clip skips the repeat check and is still passed to play, so a slot is taken
			// even when the id or path did not resolve.
			if( clip != null && isOverPlay( clip ) ) { v = 0f; }
			player.play( clip, loop, v );
			addPlayer( player );
			return player;
		}

		public static void PlayOneShot( GameObject obj, eSeId id ) {
			string path = getAssetPath( id );
			PlayOneShot( obj, path );
		}
		public static void PlayOneShot( GameObject obj, string seAssetPath ) {
			AudioClip clip = getClip( seAssetPath );
			PlayOneShot( obj, clip );
		}
		public static void PlayOneShot( GameObject obj, AudioClip clip ) {
			if( clip == null ) { return; }
			AudioSource upd = getAudioSource( obj );
			// Each call wraps the object's source in a new cSePlayer before registering it in
			// s_active.
			cSePlayer upp = new cSePlayer( upd );
			// A scale of 1, as PlayOneShot already plays the clip at the object's current source
			// volume.
			float v = 1f;
			if( isOverPlay( clip ) ) { v = 0f; }
			upp.playOneShot( clip, v );
			addPlayer( upp );
		}
//-------------------------------------------
		public static AudioSource PlayAtObj( GameObject obj, eSeId id, bool loop, float pitch=1 ) {
			string path = getAssetPath( id );
			return PlayAtObj( obj, path, loop, pitch );
		}
		public static AudioSource PlayAtObj( GameObject obj, string seAssetPath, bool loop, float pitch=1 ) {
			AudioClip clip = getClip( seAssetPath );
			return PlayAtObj( obj, clip, loop, pitch );
		}
		public static AudioSource PlayAtObj( GameObject obj, AudioClip clip, bool loop, float pitch=1 ) {
			AudioSource audio = getAudioSource( obj );
			float v = 1f;
			// If this clip name was already played in this window and the object's source is
			// playing a clip of that name, the running sound is left alone and returned. Otherwise
			// a repeat is started at volume scale 0.
			if( clip != null && isOverPlay( clip ) ) {
				if( audio.isPlaying && audio.clip.name == clip.name ) {
					return audio;
				}
				v = 0f;
			}
			cSePlayer player = new cSePlayer( audio );
			player.pitch = pitch;
			player.play( clip, loop, v );
			addPlayer( player );

			return audio;
		}

		public static iAudioPlayer Play( AudioSource audio ) {
			// Replays whatever the source is already set up with, using its current volume as the
			// scale; this path skips the repeat check.
			cSePlayer player = new cSePlayer( audio );
			AudioClip clip = audio.clip;
			bool loop = audio.loop;
			float v = audio.volume;
			player.play( clip, loop, v );
			addPlayer( player );
			return player;
		}

		static string getFname( eSeId id ) {
			// Only these four ids have file names. Every other id yields null, which getAssetPath
			// and getClip pass along, so the clip ends up null.
			switch( id ) {
				case eSeId.DECIDE			: return "menu_decide";
				case eSeId.CANCEL			: return "menu_cancel";
				case eSeId.CURSOR			: return "menu_select";
				case eSeId.COUNT_DOWN		: return "se_mode_duel_countdown";
			}
			return null;
		}

		static string getAssetPath( eSeId id ) {
			string fname = getFname( id );
			if( fname == null ) { return null; }
			// Builds a path relative to Sound/Se/; for example, DECIDE gives Sound/Se/menu_decide.
			return "Sound/Se/" + fname;
		}

		static AudioClip getClip( string seAssetPath ) {
			if( seAssetPath == null ) { return null; }
			// The as cast yields null if the loaded object is not an AudioClip.
			AudioClip clip = cResources.Load( seAssetPath, typeof(AudioClip) ) as AudioClip;
			return clip;
		}

		static void _3dSetting( AudioSource audio ) {
			// Fully positional sound with linear falloff: full volume within 1 unit, fading to
			// silence at 30 units.
			audio.panLevel			= 1f;
			audio.dopplerLevel		= 1f;
			audio.rolloffMode		= AudioRolloffMode.Linear;
			audio.minDistance		= 1f;
			audio.maxDistance		= 30f;
			audio.spread			= 0f;
		}
		static void initAudio( AudioSource audio ) {
			audio.pitch				= 1f;
			audio.pan				= 0f;
			audio.volume			= 1f;
		}

		static cSePlayer getPlayerForPlay() {
			cSePlayer player = null;
			foreach( cSePlayer x in s_slot ) {
				// The first idle slot wins. If all eight are busy, the loop ends and the first
				// slot is returned.
				if( !x.isPlaying ) { return x; }
				if( player == null ) { player = x; }
			}
			return player;
		}
	}
}
