/*
 * Drives the duel's two cameras, found by the object names "MainCamera" and "SubCamera" and cached
 * once found. changeMain and changeSub each leave one camera rendering and listening for audio and
 * the other off, and the animation queries read whichever camera is rendering. Playing a clip
 * first forces the main camera on, then starts the same-named clip on each camera that has it, and
 * remembers the name.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Duel {
	/**
	 * カメラ制御パラメータ
	 */
	public class mbDuelCamera : MonoBehaviour
	{
		// メンバ変数
		private GameObject m_MainCamera = null;
		private GameObject m_SubCamera  = null;
		static private string[] m_List = null;
		private string m_LastAnimationName = "None";
		
		// 初期化
		void Start()
		{
			// 最初は専用のAudioListenerをOFFする（プッシュ式AudioListenerが顔出しするまで切っておく）
			UI_Common uiCommon = UI_Common.Instance;
			uiCommon.enableAudioListener(false);

			// 全カメラをBloomにする
			cMisc.enableFastBloom( MainCamera );
			cMisc.enableFastBloom( SubCamera );

			// Start in the main-camera state so one camera and one listener are active from the
			// first frame.
			changeMain();
		}

		// 更新
		void Update()
		{

		}
		
		
		// アニメーション開始
		public void playAnimation(eDemoLabel label)
		{
			playAnimationExtension(label.ToString());
		}
		
		// アニメーション開始（文字列版）
		public void playAnimationExtension(string anime_name)
		{
			// メインに強制的に変更
			changeMain();

			// メインアニメーションを実行
			{
				var animeCom = MainCamera.animation;
				// A camera without a clip of this name is skipped rather than played, so a clip
				// may exist on only one of the two cameras.
				var clip     = animeCom.GetClip(anime_name);
				if (clip != null) animeCom.Play(anime_name);
			}
			
			// サブもあれば実行
			{
				var animeCom = SubCamera.animation;
				var clip     = animeCom.GetClip(anime_name);
				if (clip != null) animeCom.Play(anime_name);
			}
			
			// Recorded even when neither camera had the clip.
			m_LastAnimationName = anime_name;
		}

		// アニメーション中かどうか
		public bool isPlaying()
		{
			// Only the main camera's Animation is checked, so a clip playing only on the sub
			// camera does not count.
			return ( MainCamera.animation.isPlaying );
		}

		// カメラアニメーション停止
		public void stop()
		{
			MainCamera.animation.Stop();
			SubCamera.animation.Stop();

			// メインカメラに戻す
			changeMain();
		}

		// マスタカメラ取得
		public GameObject MainCamera
		{
			get 
			{
				// The search repeats on every access until a camera object with that exact name is
				// found; until then the getter returns null.
				if (m_MainCamera == null) {
					Camera[] objs = GameObject.FindObjectsOfType<Camera>();
					foreach(Camera obj in objs) {
						if (obj.gameObject.name == "MainCamera") {
							m_MainCamera = obj.gameObject;
							break;
						}
					}
					// ここは見つからないわけがないので確認しない
				}
				return m_MainCamera;
			}
		}
		
		// サブカメラ取得
		public GameObject SubCamera
		{
			get 
			{
				if (m_SubCamera == null) {
					Camera[] objs = GameObject.FindObjectsOfType<Camera>();
					foreach(Camera obj in objs) {
						if (obj.gameObject.name == "SubCamera") {
							m_SubCamera = obj.gameObject;
							break;
						}
					}
				}
				return m_SubCamera;
			}
		}

		// カメラ切り替えメイン
		public void changeMain()
		{
			// 描画
			MainCamera.camera.enabled = true;
			
			// 音入力
			AudioListener audio = MainCamera.GetComponent<AudioListener>();
			audio.enabled = true;

			// サブ側の切断
			SubCamera.camera.enabled = false;
			
			// 音入力
			audio = SubCamera.GetComponent<AudioListener>();
			audio.enabled = false;
		}
		// カメラ切り替えサブ
		public void changeSub()
		{
			// 描画
			MainCamera.camera.enabled = false;
			
			// 音入力
			AudioListener audio = MainCamera.GetComponent<AudioListener>();
			audio.enabled = false;
			
			// サブ側の接続
			SubCamera.camera.enabled = true;
			
			// 音入力
			audio = SubCamera.GetComponent<AudioListener>();
			audio.enabled = true;
		}

		// アニメーション時間取得
		public float getAnimationTime(string label)
		{
			// 使われている方を見る
			Animation animation;
			// The camera being rendered decides which Animation is read, so the label must name a
			// clip on that camera.
			if (MainCamera.camera.enabled == true) {
				animation = MainCamera.animation;
			}
			else {
				animation = SubCamera.animation;
			}

			return animation[label].time;
		}
		// アニメーション長さ取得
		public float getAnimationLength(string label)
		{
			// 使われている方を見る
			Animation animation;
			if (MainCamera.camera.enabled == true) {
				animation = MainCamera.animation;
			}
			else {
				animation = SubCamera.animation;
			}

			return animation[label].length;
		}

		// 最後に再生したアニメーション名を取得
		public string getLastAnimationName()
		{
			return m_LastAnimationName;
		}

	}

}
