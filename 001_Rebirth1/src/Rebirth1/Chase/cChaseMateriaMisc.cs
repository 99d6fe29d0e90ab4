/*
 * Static helpers that fire materia skills in a chase stage and work out positions for them.
 * FireMateria reads the cMakeMap on the given object and plays a voice for many actions. It then
 * either attaches a behaviour component to the map object or builds a cChaseEnemy. It always calls
 * entry, but entry only acts on a built enemy: it places it, tags its object with a
 * cChaseAttackInfo and registers it with the map. Barrier kinds keep their state in static fields,
 * so a second cast refreshes or extends the active barrier. GetPosition and GetWorldPosition
 * derive a point on an enemy from its emitter, control object or bounds.
 */
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	public class cChaseMateriaMisc
	{
		/// <summary>
		/// Minimum barrier lifetime in seconds, applied when an active barrier is refreshed or
		/// extended.
		/// </summary>
		private const float LIFE_MIN = 3.0f;
		
		//===============================================================================
		//プレファブのロード
		//===============================================================================
		public static void loadPrefab (ref GameObject[] prefabs, string[] paths, int index)
		{
			// Loads paths[index] into prefabs[index] once. A null or too short path list does
			// nothing. A null array is created with one slot per path and handed back through ref,
			// and an already filled slot is not reloaded.
			if (paths == null) return;
			if (paths.Length <= index) return;
			
			if (prefabs == null) {
				prefabs = new GameObject[paths.Length];
			}
			if (prefabs[index] != null) return;
			
			prefabs[index] = Rebirth1.Sys.cResources.Load(paths[index]) as GameObject;
		}
		
		//===============================================================================
		// プレファブの解放
		//===============================================================================
		public static void unloadPrefab (ref GameObject[] prefabs)
		{
			// Clears each slot and then sets the caller's variable to null through ref, so a later
			// loadPrefab builds a fresh array.
			if (prefabs == null) return;
			
			for( int i = 0; i < prefabs.Length; i++ ){
				prefabs[i] = null;
			}
			
			prefabs = null;
		}
		
		//===============================================================================
		//マテリアスキルの発動
		//===============================================================================
		public static void FireMateria (cMateriaAction ma, GameObject obj)
		{
			// Every branch below uses this map component, so the given object must carry one.
			cMakeMap mm = obj.GetComponent<cMakeMap>();
			bool time = false;
			bool power = false;
			bool all = false;
			int tripleCnt = 1;
			// Only a connected action has its second action read; otherwise these locals keep
			// their defaults.
			if (ma.isConnect) {
				switch (ma.action2) {
				case eMateriaAction.DOUBLE:
					tripleCnt = 2;
					break;
				case eMateriaAction.TRIPLE:
					tripleCnt = 3;
					break;
				case eMateriaAction.EXPAND:
					time = true;
					break;
				case eMateriaAction.POWERUP:
					power = true;
					break;
				case eMateriaAction.ALLAIZE:
					all = true;
					break;
				}
			}
			//変数宣言
			eMateria fireType = ma.action1ID;
			// controlEnemy stays null for every component-based skill, so entry does nothing for
			// those. zeroY is the Y handed to entry: 1 by default, 0 for SLOW, PROTECT and HASTE.
			cChaseEnemy controlEnemy = null;
			float zeroY = 1.0f;
			
			switch(ma.action1)
			{
				//==============================================================================================
				//エアロ系
				//==============================================================================================
			case eMateriaAction.AERO:
			case eMateriaAction.AERORA:
			case eMateriaAction.AEROGA:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_AERO);
				// Component skills are added to the map's own GameObject; each gets the action,
				// and several also get the materia ID.
				cChaseMateria0001Beh baseSkill = mm.gameObject.AddComponent<cChaseMateria0001Beh>();
				baseSkill.m_MateriaAction = ma;
				baseSkill.m_ID = fireType;
				
				break;
				//==============================================================================================
				//グラビガ系（獄門）
				//==============================================================================================
			case eMateriaAction.GRAVITY:
				cChaseMateria0002Beh gravity = mm.gameObject.AddComponent<cChaseMateria0002Beh>();
				gravity.m_MateriaAction = ma;
				break;
				//==============================================================================================
				//HPあげたり
				//==============================================================================================
			case eMateriaAction.CURE:
			case eMateriaAction.CURA:
			case eMateriaAction.CURAGA:
				cChaseMateria0003Beh cure = mm.gameObject.AddComponent<cChaseMateria0003Beh>();
				cure.m_MateriaAction = ma;
				
				break;
				
				//==============================================================================================
				//サンダー系
				//==============================================================================================
			case eMateriaAction.THUNDER:
			case eMateriaAction.THUNDARA:
			case eMateriaAction.THUNDAGA:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_THUNDER);
				cChaseMateria0004Beh thunder = mm.gameObject.AddComponent<cChaseMateria0004Beh>();
				thunder.m_MateriaAction = ma;
				thunder.m_ID = fireType;
				
				break;
				
				//==============================================================================================
				//ファイア系
				//==============================================================================================
			case eMateriaAction.FIRE:
			case eMateriaAction.FIRA:
			case eMateriaAction.FIRAGA:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_FIRE);
				cChaseMateria0005Beh fire = mm.gameObject.AddComponent<cChaseMateria0005Beh>();
				fire.m_MateriaAction = ma;
				fire.m_ID = fireType;
				
				break;
				
				//==============================================================================================
				//ブリザド系
				//==============================================================================================
			case eMateriaAction.BLIZZARD:
			case eMateriaAction.BLIZZARA:
			case eMateriaAction.BLIZZAGA:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_BLIZZARD);
				cChaseMateria0006Beh blizzard = mm.gameObject.AddComponent<cChaseMateria0006Beh>();
				blizzard.m_MateriaAction = ma;
				blizzard.m_ID = fireType;
				
				break;
				
				//==============================================================================================
				//（ドレイン）
				//==============================================================================================
			case eMateriaAction.DRAIN:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_DRAIN);
				cChaseMateria0007Beh drain = mm.gameObject.AddComponent<cChaseMateria0007Beh>();
				drain.m_MateriaAction = ma;
				drain.m_ID = fireType;

				break;
				
				//==============================================================================================
				//（ポイズン）
				//==============================================================================================
			case eMateriaAction.POISON:
				cChaseMateria0008Beh poison = mm.gameObject.AddComponent<cChaseMateria0008Beh>();
				poison.m_MateriaAction = ma;
				break;
				
				//==============================================================================================
				//コメット
				//==============================================================================================
			case eMateriaAction.COMET:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_COMET);
				cChaseMateria0009Beh comet = mm.gameObject.AddComponent<cChaseMateria0009Beh>();
				comet.m_MateriaAction = ma;
				comet.m_ID = fireType;
				break;
				
				//==============================================================================================
				//（スロウ）
				//==============================================================================================
			case eMateriaAction.SLOW:
				zeroY = 0.0f;
				// SLOW, PROTECT and HASTE are built as cChaseEnemy objects instead, and entry
				// places them at Y 0.
				controlEnemy = new cChaseMateria1001010(mm.gameObject);
				(controlEnemy as cChaseMateria1001010).m_MateriaAction = ma;
				break;

				//==============================================================================================
				//（バリア）
				//==============================================================================================
			case eMateriaAction.BARRIER:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_BARRIER);
				
				// Barrier state is static on cChaseMateria0012Beh, and HP 0 means no barrier is
				// active, so a component is added and its action, ID and fire time are set on the
				// class. Otherwise a support-skill barrier gains max(Duration, 3) seconds, e.g. a
				// 2 second duration adds 3. A normal barrier instead returns to full HP, with its
				// lifetime reset to that value.
				if (cChaseMateria0012Beh.m_HP == 0) {
					cChaseMateria0012Beh barrier = mm.gameObject.AddComponent<cChaseMateria0012Beh>();
				
					cChaseMateria0012Beh.m_MateriaAction = ma;
					cChaseMateria0012Beh.m_ID = fireType;
					cChaseMateria0012Beh.m_FireTime = Time.realtimeSinceStartup;
				} else {
					if (cChaseMateria0012Beh.m_IsSupportSkill == true) {
						cChaseMateria0012Beh.m_BarrierParam.m_barrierLifeTime += Mathf.Max(ma.Duration, LIFE_MIN);
					} else {
						cChaseMateria0012Beh.m_HP = cChaseMateria0012Beh.m_MaxHP;
						cChaseMateria0012Beh.m_BarrierParam.m_barrierLifeTime = Mathf.Max(ma.Duration, LIFE_MIN);
					}
				}
				break;

				//==============================================================================================
				//（プロテス）
				//==============================================================================================
			case eMateriaAction.PROTECT:
				zeroY = 0.0f;
				controlEnemy = new cChaseMateria1003010(mm.gameObject);
				break;

				//==============================================================================================
				//（ヘイスト）
				//==============================================================================================
			case eMateriaAction.HASTE:
				zeroY = 0.0f;
				controlEnemy = new cChaseMateria1004010(mm.gameObject);
				(controlEnemy as cChaseMateria1004010).m_MateriaAction = ma;
				break;

				//==============================================================================================
				//クエイク
				//==============================================================================================
			case eMateriaAction.QUAKE:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_QUAKE);
				cChaseMateria0010Beh quake = mm.gameObject.AddComponent<cChaseMateria0010Beh>();
				quake.m_MateriaAction = ma;
				quake.m_ID = fireType;
				break;

				//==============================================================================================
				//バイオ系
				//==============================================================================================
			case eMateriaAction.BIO:
				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_BIO);
				cChaseMateria0011Beh bio = mm.gameObject.AddComponent<cChaseMateria0011Beh>();
				bio.m_MateriaAction = ma;
				bio.m_ID = fireType;
				break;

				//==============================================================================================
				//リフレク
				//==============================================================================================
			case eMateriaAction.MBARRIER:

				mm.PlayVoice(cMakeMap.eVoicePlayer.VO_MATERIA_BARRIER);
				
				// Same create-or-refresh rule as BARRIER, applied to the static state of
				// cChaseMateria0013Beh.
				if (cChaseMateria0013Beh.m_HP == 0) {
					cChaseMateria0013Beh barrier = mm.gameObject.AddComponent<cChaseMateria0013Beh>();
				
					cChaseMateria0013Beh.m_MateriaAction = ma;
					cChaseMateria0013Beh.m_ID = fireType;
					cChaseMateria0013Beh.m_FireTime = Time.realtimeSinceStartup;
				} else {
					if (cChaseMateria0013Beh.m_IsSupportSkill == true) {
						cChaseMateria0013Beh.m_BarrierParam.m_barrierLifeTime += Mathf.Max(ma.Duration, LIFE_MIN);
					} else {
						cChaseMateria0013Beh.m_HP = cChaseMateria0013Beh.m_MaxHP;
						cChaseMateria0013Beh.m_BarrierParam.m_barrierLifeTime = Mathf.Max(ma.Duration, LIFE_MIN);
					}
				}

				break;
				
				//==============================================================================================
				//（エンプティ系？）
				//==============================================================================================
			default:
				// Any unlisted action becomes a cChaseMateriaBase, which picks its prefab and
				// start mode from the action.
				controlEnemy = new cChaseMateriaBase(mm.gameObject, ma);
				break;
			}
			// Called for every branch; it returns at once when controlEnemy is null.
			entry(mm, ma, controlEnemy, zeroY); 
			
		}
		
		//==============================================================================================
		//エントリー（飛距離と飛んでく位置とかの情報を詰める）
		//==============================================================================================
		public static void entry (cMakeMap mm, cMateriaAction ma, cChaseEnemy enemy, float y)
		{
			// Uses the player's X, the player offset as Z and the given Y, then defers to the
			// Vector3 overload.
			Vector3 pos = new Vector3(mm.GetPlayerX(), y, mm.GetPlayerOffset());
			entry(mm, ma, enemy, pos);
		}
		
		//==============================================================================================
		//エントリー（飛距離と飛んでく位置とかの情報を詰める）
		//==============================================================================================
		public static void entry (cMakeMap mm, cMateriaAction ma, cChaseEnemy enemy, Vector3 pos)
		{
			// Nothing happens without an action, a map or an enemy. EntryDirect builds the object
			// under the map's transform. If it returns null the enemy is dropped. Otherwise the
			// object gets a cChaseAttackInfo marked as a materia attack, carrying the action, its
			// first action, element and attack, and the enemy is handed to the map through
			// AddBullets.
			if (ma == null) return;
			if (mm == null) return;
			if (enemy != null) {
				GameObject obj = enemy.EntryDirect(mm.gameObject.transform, pos.x, pos.y, pos.z);
				
				if (obj == null) {
					enemy = null;
				}
				else {
					cChaseAttackInfo info = obj.AddComponent<cChaseAttackInfo>();
				
					info.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
				
					info.materiaAct = ma;
					info.m_MateriaAction = ma.action1;
					info.m_Element = ma.element;
					info.m_Attack = ma.attack;
				
					info.m_NoHit = false;
				
					mm.AddBullets(enemy);
				}
			}
		}
		
		//==============================================================================================
		//エントリー
		//==============================================================================================
		public static void entry (cMakeMap mm, cChaseMateriaBase mat)
		{
			// Uses the materia's own action and StartPoint, so StartPoint must be set first or the
			// zero vector is used.
			entry(mm, mat.MateriaAction, mat, mat.StartPoint);
		}
		
		//==============================================================================================
		//当たり時の位置情報取得
		//==============================================================================================
		public static Vector3 GetPosition(cChaseEnemy enemy, cMakeMap mm, Vector3 bullet_scale, bool isBoss)
		{
			Vector3 emitPoint = Vector3.zero;
			
			// A null enemy yields the zero vector.
			if (enemy == null){ return emitPoint; }
			
			float yOffset = 0;
			
			// Emitterが設定されていれば、影響含めてエミッターの位置を返す
			GameObject controlEmitter = enemy.GetEmitter();

			// For a boss with an emitter, the emitter's world position is converted into player
			// base 0's local space and divided per axis by bullet_scale. Its Z is then added to
			// the player's Z. Example: local Z 10, scale 2 and player Z 50 give 55.
			if (controlEmitter != null && isBoss) {
				//ワールド位置
				Vector3 mWorldPos = controlEmitter.transform.position;
				//親ベースのクローンオブジェを取る
				GameObject playerBase = mm.GetPlayerBase(0);
				//ワールド位置をローカルに変換
				Vector3 mEmitterTPos = playerBase.transform.InverseTransformPoint(mWorldPos);
				emitPoint.x = mEmitterTPos.x/bullet_scale.x;
				emitPoint.y = mEmitterTPos.y/bullet_scale.y;
				emitPoint.z = mm.GetPlayerZ()+mEmitterTPos.z/bullet_scale.z;	
			}
			// ボス以外は、ControlObjectを元に自分で計算
			else if(controlEmitter != null) {
				// A non-boss with an emitter uses its own m_X, m_Y, m_Z. Y is lifted by the
				// emitter's height above the control object, or by 0 without one.
				GameObject controlObject = enemy.GetControlObject();
				// コントロールオブジェがあれば、自分のY位置と.
				if (controlObject != null) {
					yOffset = controlEmitter.transform.position.y - controlObject.transform.position.y;
				}
				emitPoint.x = enemy.m_X;
				emitPoint.y = enemy.m_Y + yOffset;	// yOffset分シフト
				emitPoint.z = enemy.m_Z;
			}
			else {
				// Boundを使う
				// コントロールオブジェのYを基準としたときの、移動オブジェのTransform.position.Yと、バウンドの中心Yの差分を取る
				Vector3 boundMinPos = Vector3.zero;
				// Without an emitter, Y is shifted by the bounds' centre height minus the control
				// object's Y, or minus 0 without one. Example: bounds Y 2 to 6 with the control
				// object at Y 1 give a shift of 3.
				Vector3 boundMaxPos = Vector3.zero;
				float controlObjectHeightPos = 0.0f;

				GameObject controlObject = enemy.GetControlObject();

				if (controlObject != null) {
					controlObjectHeightPos = controlObject.transform.position.y;
				}
				
				enemy.GetBounds(ref boundMinPos, ref boundMaxPos);	
				
				emitPoint.x = enemy.m_X;
				yOffset = (boundMinPos.y + boundMaxPos.y) * 0.5f - controlObjectHeightPos;
				emitPoint.y = enemy.m_Y + yOffset;	// yOffset分シフト
				emitPoint.z = enemy.m_Z;
			}
						
			return emitPoint;
		}
		
		
		//==============================================================================================
		//位置取得
		//==============================================================================================
		public static Vector3 GetWorldPosition(cChaseEnemy enemy)
		{
			// Unlike GetPosition, this returns a plain world position. That is the emitter's
			// position if present; otherwise it is the control object's or the enemy object's,
			// adjusted by the bounds centre below.
			Vector3 mPosition = Vector3.zero;
			
			if (enemy == null){ return mPosition; }
			
			float yOffset = 0;
			
			// Emitterが設定されていれば、影響含めてエミッターの位置を返す
			GameObject controlEmitter = enemy.GetEmitter();
			if (controlEmitter != null) {
				mPosition = controlEmitter.transform.position;
			}
			else {
				// Boundを使う
				// コントロールオブジェのYを基準としたときの、移動オブジェのTransform.position.Yと、バウンドの中心Yの差分を取る
				Vector3 boundMinPos = Vector3.zero;
				Vector3 boundMaxPos = Vector3.zero;
				float controlObjectHeightPos = 0.0f;
				
				GameObject controlObject = enemy.GetControlObject();
				if (controlObject != null) {
					controlObjectHeightPos = controlObject.transform.position.y;
					mPosition = controlObject.transform.position;
				}
				else {
					GameObject mObj = enemy.GetObject();
					if(mObj != null) mPosition = mObj.transform.position;
				}
				
				enemy.GetBounds(ref boundMinPos, ref boundMaxPos);	
								
				// With no control object the subtracted height is 0, so Y gains the whole bounds
				// centre, e.g. bounds 2 to 6 add 4 to the object's Y.
				yOffset = (boundMinPos.y + boundMaxPos.y) * 0.5f - controlObjectHeightPos;
				mPosition.y += yOffset;	// yOffset分シフト
			}
						
			return mPosition;
		}
		
	}
}
