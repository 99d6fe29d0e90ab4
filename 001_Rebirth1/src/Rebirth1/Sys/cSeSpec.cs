/*
 * Holds sound-effect metadata in three separate forms. One is a static table, indexed by eSeId,
 * that gives each effect's file name and its 3D and loop flags. Another is a serializable cSeSpec
 * record, collected in arrays inside a Unity ScriptableObject asset. The last is an attribute
 * placed on enum fields and read back through reflection. None of the code here reads one form
 * from another, so each must be kept in step by hand.
 */
using System;

namespace Rebirth1.Sys
{
#region SE定義
	/// <summary>
	///  SE識別ID定義
	/// </summary>
	public class cSeIdDB
	{
		/// <summary>
		/// Picks the row of s_Data that the instance getters read; its int value is used directly
		/// as the array index.
		/// </summary>
		public eSeId	m_ID;

		public cSeIdDB(Rebirth1.Sys.eSeId id){
			m_ID = id;
		}

		/// <summary>
		/// One row of sound settings. Fields an initializer leaves out keep their defaults, so is3D
		/// and isLoop stay 0 unless set to 1.
		/// </summary>
		class cSeIdData
		{
			public sbyte	is3D;		// 3D再生が必要な場合は1
			public string	fname;		// 鳴らすサウンドファイル名
			public sbyte	isLoop;		// サウンドのループ再生
		}
		/// <summary>
		/// Rows are found by (int)eSeId, so their order must follow the enum's value order exactly:
		/// inserting or removing a row shifts every later ID onto the wrong sound. An ID outside
		/// the table makes the getters throw IndexOutOfRangeException. For example, the row at
		/// position 6 sets isLoop=1 and leaves is3D at 0, so the ID whose value is 6 gets getisLoop
		/// 1 and getis3D 0.
		/// </summary>
		static cSeIdData[] s_Data = new cSeIdData[]
		{
			new cSeIdData(){ fname = ""																},
			new cSeIdData(){ fname = "menu_decide"	 												},
			new cSeIdData(){ fname = "menu_cancel"	 												},
			new cSeIdData(){ fname = "menu_select"     												},
			new cSeIdData(){ fname = "get_energy"													},
			new cSeIdData(){ fname = "get_mrevolver"		 										},
			new cSeIdData(){ fname = "se_slot_roll_loop",							isLoop=1},
			new cSeIdData(){ fname = "se_slot_roll_slow_loop",					isLoop=1},
			new cSeIdData(){ fname = "se_slot_stop"													},
			new cSeIdData(){ fname = "se_get_fiver_gear"												},
			new cSeIdData(){ fname = "fever_gear_activate"											},
			new cSeIdData(){ fname = "se_spell_activate"												},
			new cSeIdData(){ fname = "se_skill_status_up"												},
			new cSeIdData(){ fname = "se_atk_weak_attr"												},
			new cSeIdData(){ fname = "se_atk_strong_attr"												},
			new cSeIdData(){ fname = "se_mode_duel_countdown"												},
			new cSeIdData(){ fname = "se_mode_into_duel"												},
			new cSeIdData(){ fname = "se_bike_player_loop",			isLoop=1						},
			new cSeIdData(){ fname = "se_bike_enemy_loop",	isLoop=1,is3D=1							},
			new cSeIdData(){ fname = "bike_crash",	        		is3D=1							},
			new cSeIdData(){ fname = "speed_boost"													},
			new cSeIdData(){ fname = "speed_boost_2"													},
			new cSeIdData(){ fname = "se_sword_swish_01"												},
			new cSeIdData(){ fname = "se_sword_swish_02"												},
			new cSeIdData(){ fname = "se_sword_hit_02"												},
			new cSeIdData(){ fname = "se_bike_jump"													},
			new cSeIdData(){ fname = "se_bike_landing"												},
			new cSeIdData(){ fname = "se_bike_scrape_loop", isLoop=1									},
			new cSeIdData(){ fname = "se_crash_block"													},
			new cSeIdData(){ fname = "se_guardhound_arrive",	 		is3D=1							},
			new cSeIdData(){ fname = "se_guardhound_erase",	 		is3D=1							},
			new cSeIdData(){ fname = "se_guardhound_footstep_loop", 	is3D=1, isLoop=1				},
			new cSeIdData(){ fname = "se_heligunner_fly_rotor_loop", 	is3D=1, isLoop=1				},
			new cSeIdData(){ fname = "se_heligunner_alert_target_loop", 	is3D=1, isLoop=1			},
			new cSeIdData(){ fname = "se_heligunner_shelling", 		is3D=1							},
			new cSeIdData(){ fname = "se_heligunner_hit_shell", 		is3D=1							},
			new cSeIdData(){ fname = "se_heligunner_dmg_explosion", 	is3D=1							},
			new cSeIdData(){ fname = "se_bike_drift_loop",				isLoop=1					},
			new cSeIdData(){ fname = "se_sliding_roll"												},
			new cSeIdData(){ fname = "se_move_start"													},
			new cSeIdData(){ fname = "se_cloud_damage_01", 											},
			new cSeIdData(){ fname = "se_cloud_damage_02", 											},
			new cSeIdData(){ fname = "se_cloud_damage_03", 											},
			new cSeIdData(){ fname = "se_cloud_damage_04", 											},
			new cSeIdData(){ fname = "se_cloud_atattack_01", 											},
			new cSeIdData(){ fname = "se_cloud_atattack_02", 											},
			new cSeIdData(){ fname = "se_cloud_atattack_03", 											},
			new cSeIdData(){ fname = "se_cloud_atattack_04", 											},
			new cSeIdData(){ fname = "se_cloud_bigjump", 												},
			new cSeIdData(){ fname = "se_boss_magic_cast"												},
			new cSeIdData(){ fname = "se_boss_magic_ice_bullet"										},
			new cSeIdData(){ fname = "se_boss_magic_lightning_loop",		isLoop=1 					},
			new cSeIdData(){ fname = "se_guadhoud_attack"												},
			new cSeIdData(){ fname = "se_heligunner_drillattack_loop",	isLoop=1 					},
			new cSeIdData(){ fname = "se_demo_duel_start"			, 								},
			new cSeIdData(){ fname = "rebirth1_duel_start_loop"		, isLoop=1, 					},
			new cSeIdData(){ fname = "se_demo_duel_boss_attack_lv3"		, 							},
			new cSeIdData(){ fname = "se_demo_duel_player_attack_lv3"	, 								},
			new cSeIdData(){ fname = "se_demo_duel_player_win"		, 								},
			new cSeIdData(){ fname = "se_demo_duel_restart"			, 								},
			new cSeIdData(){ fname = "se_demo_duel_slot_player_loop"	, isLoop=1, 					},
			new cSeIdData(){ fname = "se_demo_duel_lose"			, 								},
			new cSeIdData(){ fname = "se_demo_duel_mission_end"		, 								},
			new cSeIdData(){ fname = "se_demo_mission_start"		, 									},
			new cSeIdData(){ fname = "se_duel_cloud_lv7_01"		, 									},
			new cSeIdData(){ fname = "se_duel_cloud_lv7_02"		, 									},
			new cSeIdData(){ fname = "se_duel_cloud_lv7_03"		, 									},
			new cSeIdData(){ fname = "se_duel_cloud_lv3_01"			, 								},
			new cSeIdData(){ fname = "se_demo_duel_restart_boss"	, 									},
			new cSeIdData(){ fname = "se_demo_duel_player_attack_lv7"	, 								},
			new cSeIdData(){ fname = "se_damage_roadwall_loop"	, isLoop=1, 						},
			new cSeIdData(){ fname = "se_sliding_roll_02"			, 								},
			new cSeIdData(){ fname = "se_hound_spin_attack_loop"	, isLoop=1, is3D=1,					},
			new cSeIdData(){ fname = ""					},
		};
		/// <summary>
		/// The instance getters read the row for the ID fixed at construction; the static getters
		/// below do the same for an ID passed on each call.
		/// </summary>
		public sbyte getis3D()		{return s_Data[(int)m_ID].is3D;}
		public string getfname()	{return s_Data[(int)m_ID].fname;}
		public sbyte getisLoop()	{return s_Data[(int)m_ID].isLoop;}
		
		static public sbyte	getis3D(eSeId id)	{ return s_Data[(int)id].is3D; }
		static public string getfname(eSeId id)	{ return s_Data[(int)id].fname; }
		static public sbyte getisLoop(eSeId id)	{ return s_Data[(int)id].isLoop; }			// サウンドのループ再生	
	}

	/// <summary>
	/// SE設定クラス。
	/// </summary>
	[System.Serializable()]
	public class cSeSpec
	{
		/// <summary>
		/// Plain settings record. Serializable lets Unity store arrays of it, as cSeSpecObject
		/// does.
		/// </summary>
		public string		name;
		public bool 		is3D;
		public bool 		isLoop;
		public float		pitch;
		public float		pan;
		public int			limit;
	}
	
	
	/// <summary>
	/// SE特性をenumのフィールドに付ける属性
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false, Inherited=false)]
	public class cSeSpecAttribute : System.Attribute
	{
		public string	m_name;
		public bool		m_is3D;
		public bool		m_isLoop;
			
		public cSeSpecAttribute(string name, bool is3D, bool isLoop)
		{
			m_name = name;
			m_is3D = is3D;
			m_isLoop = isLoop;
		}
		
		/// <summary>
		/// GetName, GetIs3D and GetIsLoop each redo the full reflection lookup of GetCustomAttr on
		/// every call and return one stored field.
		/// </summary>
		static public string GetName(System.Enum value)
		{
			cSeSpecAttribute attr = GetCustomAttr(value);
			return attr.m_name;
		}
		static public bool GetIs3D(System.Enum value)
		{
			cSeSpecAttribute attr = GetCustomAttr(value);
			return attr.m_is3D;
		}
		static public bool GetIsLoop(System.Enum value)
		{
			cSeSpecAttribute attr = GetCustomAttr(value);
			return attr.m_isLoop;
		}
		
		//enumからこのカスタムアトリビュートを取得します
		static public cSeSpecAttribute GetCustomAttr(System.Enum value)
		{
			// The attribute sits on the enum's field, so the value is turned into its member name
			// and the matching public static field is fetched; the value must be a named member of
			// its enum.
			Type type = value.GetType();
			string name = System.Enum.GetName(type, value);
			// Passing false skips inherited attributes. The attribute type is declared
			// Inherited=false and AllowMultiple=false, so at most one can be found.
			cSeSpecAttribute[] attrs = type.GetField(name).GetCustomAttributes(typeof(cSeSpecAttribute), false) as cSeSpecAttribute[];
			// Any count other than exactly one attribute is reported through Logger.error.
			if(attrs == null || attrs.Length != 1){	Logger.error("cannot GetCustomAttr("+value+")");}
			return attrs[0];
		}
	}
	#endregion
	
}

/// <summary>
/// SE設定Object
/// </summary>
public class cSeSpecObject : UnityEngine.ScriptableObject
{
	/// <summary>
	/// Asset container for the cSeSpec list, so the list can be edited and stored as a Unity asset.
	/// </summary>
	public Rebirth1.Sys.cSeSpec[] m_spec;
}
