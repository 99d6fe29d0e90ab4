/*
 * Plays sound effects tied to a labelled animation. boot starts the attached Animation, resets the
 * clock and allocates player slots. Update then starts each clip in m_PlayDatas once its StartTime
 * is reached and stops it at EndTime when that is positive. Animation events call the playSe and
 * damage methods, whose players go into a 32-slot ring so that end can stop them together. end
 * stops the timed players, the ring, the animation and every AudioSource on the object that has a
 * clip. The play helper sends each clip to the voice channel or to a sound-effect slot based on
 * its name prefix.
 */
using UnityEngine;
using Rebirth1;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
	/// <summary>
	/// Schedule for one clip, in seconds since boot; an EndTime of 0 or less means the timer never
	/// stops the clip.
	/// </summary>
	[System.Serializable]
	public class cSePlayData
	{
		// サウンドデータ
		public AudioClip	Clip;
		// 開始時刻
		public float		StartTime;
		// 終了時刻
		public float		EndTime;
		// ループするか
		public bool			isLoop;
	}
	
	
	/// <summary>
	/// SEの再生に関する情報.
	/// </summary>
	public class mbSePlayerByAnimation : MonoBehaviour
	{
		/**-----------------------------------------------------
		*  public parameters
		*-----------------------------------------------------*/
		public string			m_Label;
		public AudioClip[]		m_AudioClips = null;
		public cSePlayData[]	m_PlayDatas = null;
		
		/// <summary>
		/// Update runs only while this is true, that is, between boot and end.
		/// </summary>
		private bool	m_Active;
		private float	m_Time;
		/// <summary>
		/// One flag per m_PlayDatas entry, set once that entry's start time has been handled, so
		/// each entry starts at most once per boot, even when its Clip is null.
		/// </summary>
		private bool[]	m_PlayFlags;
		
		// SEを再生したときに返ってくるプレイヤー
		private iAudioPlayer[]	m_AudioPlayers;
		// アニメから呼び出されたAudioの可変長引数配列
		private iAudioPlayer[]	m_AnimeAudioPlayers;
		/// <summary>
		/// Next ring slot to write; after the last slot it wraps to 0 and overwrites the oldest
		/// stored reference.
		/// </summary>
		private int				m_AAPindex;
		
		// attachされているAudioSource配列
		private AudioSource[]	m_AttachedAudios;
		
		
		/**-----------------------------------------------------
		*  public method
		*-----------------------------------------------------*/
		
		
		/// <summary>
		/// 共有の音を鳴らす.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void playCommonSe( eSeId id ){
			if( (int)id < 5 ) {
				Logger.info("SePlay out of range " + id.ToString() );
			}
			cSe.PlayAtObj( gameObject, id, false, 1.0f );
		}
		
		/// <summary>
		/// m_AudioClip配列から 名称検索して、見つかったらその音を鳴らす.
		/// </summary>
		/// <param name="name">Name.</param>
		public void playSeByName( string name )
		{
			if( m_AudioClips == null ){ return; }
			
			for( int i=0; i<m_AudioClips.Length; i++ )
			{
				if( m_AudioClips[i] == null ){continue;}
				
				// The first non-null clip with a matching name is played; later clips with the
				// same name are never reached.
				if( m_AudioClips[i].name == name )
				{
					// 可変長引数でどんどん積まれていく。
					// 終了時に一気に止める。
					playByAnime(m_AudioClips[i],false);
					return;
				}
			}
			
			// Reached only when no non-null clip matches, which includes an empty array.
			Logger.error( "AudioClips[" + name + "] is not exist." );
		}
		
		/// <summary>
		/// m_AudioClip配列から 指定されたインデックスの音を鳴らす.
		/// インデックスに指定出来るのは整数のみ少数指定は不可なので注意
		/// </summary>
		/// <param name="index">Index.</param>
		public void playSeByIndex( int index )
		{
			if( m_AudioClips == null )
			{
				Logger.error( "AudioClips is null." );
				return;
			}
			
			if( index < 0 	||	index >= m_AudioClips.Length )
			{
				Logger.error( "Se index is invalid( " + index + " )" );
				return;
			}
			
			// 可変長引数でどんどん積まれていく。
			// 終了時に一気に止める。
			playByAnime(m_AudioClips[index],false);
		}
		
		/// <summary>
		/// 指定インデックスのIAudioPlayerを止める.
		/// </summary>
		/// <param name="index">Index.</param>
		public void StopIAnimeAudioPlayerByIndex( int index )
		{
			if( m_AnimeAudioPlayers == null )
			{
				Logger.error( "AnimAudioPlayers is null." );
				return;
			}
			
			if( index < 0 	||	index >= m_AnimeAudioPlayers.Length )
			{
				Logger.error( "IAnumeAudio index is invalid( " + index + " )" );
				return;
			}
			
			if( m_AnimeAudioPlayers[index] == null ){
				Logger.error( "AnimAudioPlayers[ " + index + " ] is null." );
				return;
			}
			
			// The reference stays in its slot, so end will call Stop on it again later.
			m_AnimeAudioPlayers[index].Stop();
		}
		
		/// <summary>
		///  AudioSouce配列から クリップ名　検索して、見つかったらその音を鳴らす
		/// </summary>
		/// <param name="clip_name">Clip name.</param>
		public void playAudioSource( string clip_name )
		{
			// Searches the AudioSource components on this object, not m_AudioClips; the first one
			// whose clip name matches is played at full volume.
			AudioSource[]	sources = GetComponents<AudioSource>();
			if( sources == null )
			{
				Logger.info( "AudioSource is not exist." );
				return;
			}
			
			for( int i=0; i<sources.Length; i++ )
			{
				AudioSource	s = sources[i];
				if( s == null ){continue;}
				if( s.clip == null ){continue;}
				
				if( s.clip.name == clip_name )
				{
					s.volume = 1.0f;
					cSe.Play( s );
					return;
				}
			}
			Logger.info( "AudioSource clip[" + clip_name + "] not exist." );
		}
		
		/// <summary>
		///　AudioSouce配列から クリップ名　検索して、見つかったらその音を止める
		/// </summary>
		/// <param name="clip_name">Clip name.</param>
		public void stopAudioSource( string clip_name )
		{
			AudioSource[]	sources = GetComponents<AudioSource>();
			if( sources == null )
			{
				Logger.info( "AudioSource is not exist." );
				return;
			}
			
			for( int i=0; i<sources.Length; i++ )
			{
				AudioSource	s = sources[i];
				if( s == null ){continue;}
				if( s.clip == null ){continue;}
				
				if( s.clip.name == clip_name )
				{
					s.Stop();
					return;
				}
			}
			
			Logger.info( "AudioSource clip[" + clip_name + "] not exist." );
		}
		
		
		/// <summary>
		/// 大ダメージの SE 再生
		/// </summary>
		public void playBigDamageByName( string name )
		{
			// Big-damage sounds play only while the barrier is off, and the small-damage variants
			// below only while it is on, so each pair plays exactly one side.
			if (!cQteBarrier.IsBarrierOn) {
				playSeByName (name);
			}
		}
		
		public void playBigDamageByIndex( int index )
		{
			if (!cQteBarrier.IsBarrierOn) {
				playSeByIndex (index);
			}
		}
		
		/// <summary>
		/// 小ダメージの SE 再生
		/// </summary>
		public void playSmallDamageByName( string name )
		{
			if (cQteBarrier.IsBarrierOn) {
				playSeByName (name);
			}
		}

		public void playSmallDamageByIndex( int index )
		{
			if (cQteBarrier.IsBarrierOn) {
				playSeByIndex (index);
			}
		}

		
		/// <summary>
		/// 起動
		/// </summary>
		public void boot()
		{
			// Allocating new flag arrays clears them, so every scheduled clip plays again, counted
			// from time 0.
			if( this.animation != null )
			{
				this.animation.Play();
			}
			
			m_Time = 0.0f;
			
			if( m_PlayDatas != null ) 
			{
				m_AudioPlayers = new iAudioPlayer[ m_PlayDatas.Length ];
				m_PlayFlags = new bool[ m_PlayDatas.Length ];
			} 
			else 
			{
				// nullで初期化
				m_AudioPlayers = null;
			}
			
			// アニメから参照されるAudioクリップのための動的なアレ
			m_AnimeAudioPlayers = new iAudioPlayer[32];
			m_AAPindex = 0;

			// Turns on the Update schedule; until this point Update returns at once.
			m_Active = true;
		}

		/// <summary>
		/// SeAnimeの終了
		/// </summary>
		public void end()
		{
			// Update returns immediately from now until the next boot.
			m_Active = false;

			// Clip名指定で判別して自身のAudioを再生している場合には止める
			if ( m_AudioPlayers != null ){
				for( int i = 0; i < m_AudioPlayers.Length; i++ ){
					if( m_AudioPlayers[i] != null ){
						m_AudioPlayers[i].Stop();
					}
				}
				// Set to null so a second end call skips this loop; boot creates it again.
				m_AudioPlayers = null;
			}
			
			// アニメから参照されるAudioクリップのための動的なアレ
			if ( m_AnimeAudioPlayers != null ){
				for( int i = 0; i < m_AnimeAudioPlayers.Length; i++ ){
					if( m_AnimeAudioPlayers[i] != null ){
						m_AnimeAudioPlayers[i].Stop();
						m_AnimeAudioPlayers[i]=null;
					}	
				}
				// boot creates a new ring before animation-driven sounds are stored again.
				m_AnimeAudioPlayers = null;
			}
			
			// アニメーションが設定されていたら止める
			if( animation != null ){
				this.animation.Stop();
			}
			
			// AudioSource再生してたら 止める
			AudioSource[]	s_arr = GetComponents<AudioSource>();
			if( s_arr != null ){
				for( int i = 0; i < s_arr.Length; i++ ){
					// Sources without a clip are skipped; all others are stopped, whether or not
					// this component started them.
					if( s_arr[i] == null ){
						continue;
					}
					if( s_arr[i].clip == null ){
						continue;
					}
					
					s_arr[i].Stop();
				}
			}
		}
		
		
		/**-----------------------------------------------------
		*  private method
		*-----------------------------------------------------*/
		
		/// <summary>
		/// アニメから指定するときに呼ばれる。終了時に一気に止める
		/// </summary>
		/// <param name="clip">Clip.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		private void playByAnime( AudioClip clip, bool loop ){
			// Stores the returned player in the current slot, then advances; with 32 slots, the
			// 33rd call writes slot 0 again.
			m_AnimeAudioPlayers[m_AAPindex++] = play ( clip , loop);
			
			if( m_AAPindex == m_AnimeAudioPlayers.Length )
			{
				m_AAPindex = 0;
			}
		}
		
		// Update is called once per frame
		void Update () 
		{
			if( !m_Active ){ return; }
			
			m_Time += Time.deltaTime;
			
			/**-----------------------------------------------------
			 *  SePlayDatasに指定されたオーディオ群の再生更新処理
			 *-----------------------------------------------------*/
			
			if( m_PlayDatas != null ) {
				for( int i = 0; i < m_PlayDatas.Length; i++ ) {
					// The stop check runs before the start check, so an entry whose positive
					// EndTime is at or before its StartTime starts in one frame and stops in the
					// next.
					if ( m_AudioPlayers[i] != null &&
						m_Time >= m_PlayDatas[i].EndTime &&
						m_PlayDatas[i].EndTime > 0.0f ) {
						m_AudioPlayers[i].Stop();
						m_AudioPlayers[i] = null;
					}
					if( !m_PlayFlags[i] && m_Time >= m_PlayDatas[i].StartTime ) {
						if( m_PlayDatas[i].Clip != null ) {
							m_AudioPlayers[i] = play(
								m_PlayDatas[i].Clip,
								m_PlayDatas[i].isLoop );
						}
						m_PlayFlags[i] = true;
					}
				}
			}
		}

		/// <summary>
		/// 再生処理.
		/// </summary>
		/// <param name="clip">Clip.</param>
		/// <param name="isLoop">If set to <c>true</c> loop.</param>
		private iAudioPlayer play( AudioClip clip, bool isLoop ) {
			//-----
			// 名前検索でタイプ別で分けたいだけ
			//-----
			if( clip.name.IndexOf( "na_" ) == 0 ) {
				// ナレーションなら
				return cVoice.Play( clip );
			} else if( clip.name.IndexOf( "se_cloud" ) == 0 ) {
				// 雲
				return cVoice.Play( clip );
			} else if( clip.name.IndexOf( "se_duel_cloud_lv" ) == 0 ) {
				// 雲
				return cVoice.Play( clip );
			}
			
			// Clips named with the narration or cloud prefixes go to cVoice.Play, which gets no
			// loop flag, and return before this line; all other clips go to a sound-effect slot
			// with the requested loop setting and volume 1.
			return cSe.PlaySlot( clip, isLoop, 1.0f );
		}
		
		
		/// <summary>
		/// 初期化
		/// </summary>
		void Awake () 
		{
			AudioSource[] s = GetComponents<AudioSource>();
			if( s != null ){
				m_AttachedAudios = new AudioSource[ s.Length ];
			}

			// Awake allocates the same player arrays as boot, so Update and the play methods have
			// storage even before the first boot.
			if( m_PlayDatas != null )
			{
				m_AudioPlayers = new iAudioPlayer[ m_PlayDatas.Length ];
				m_PlayFlags = new bool[ m_PlayDatas.Length ];
			}
			else
			{
				// nullで初期化
				m_AudioPlayers = null;
			}
			
			m_AnimeAudioPlayers = new iAudioPlayer[32];
			m_AAPindex = 0;
		}
	}
}
