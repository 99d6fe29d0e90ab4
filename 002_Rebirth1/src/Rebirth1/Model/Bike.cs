/*
 * Holds one bike record and moves it between a local table row and in-memory properties. serialize
 * writes most scalar properties as text or 0/1 integer columns. It stores the three nested lists
 * (mako composition params, anti-enemy entries, decomposition materials) as JSON strings through
 * MiniJSON, and spreads the fixed-length arrays over numbered columns. deserialize reverses this
 * from a Hashtable, and setSchema declares the matching column list. The constructor's arrays and
 * lists must exist before deserialize or createBike run, because both write into them without
 * allocating.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;


namespace Rebirth1.Model
{
	public class Bike : ModelBase, IAssetBundleIcon, IBikeSkill, IRarity
	{
		public override string TableName { get { return "bike"; } }
		/// <summary>
		/// Length of DefenceElement and MakoElementCompatibility, and the count of
		/// defence_element_N and mako_element_compatibility_N columns (N runs 1 to 10); changing it
		/// changes the schema, so stored rows need the matching columns.
		/// </summary>
		private const int Element_Count = 10;
		/// <summary>
		/// Length of SpeedLimitRate and the count of speed_limit_rate_N columns, N from 1 to 4.
		/// </summary>
		private const int Speed_Count = 4;

		/// <summary>
		/// One decomposition material entry; a bike keeps a list of these and stores them as a JSON
		/// array of objects in the decompose_material column.
		/// </summary>
		public class CompositionMaterial : IAssetBundleIcon
		{
			public CompositionMaterial()
			{
				ItemId = string.Empty;
				Name = 0;
				Count = 0;
				AssetName = string.Empty;
			}

			//--------------------------------------------------------------
			/// <summary>アイテムID</summary>
			public string ItemId { get; set; }
			/// <summary>マスターID</summary>
			public long Name { get; set; }
			/// <summary>個数</summary>
			public long Count { get; set; }
			/// <summary>レア度</summary>
			public GameEnum.Rarity Rarity { get; set; }
			/// <summary>アイコン背景色</summary>
			public GameEnum.IconBackground IconBackground { get; set; }
			/// <summary>アセットバンドル名</summary>
			public string AssetName { get; set; }


			/// <summary>
			/// Reads every key with the indexer, so a missing key throws; values go through
			/// ToString before parsing, so both numbers and numeric strings are accepted. Rarity
			/// and IconBackground are parsed as int and cast with no check that the value is a
			/// defined member.
			/// </summary>
			public void deserialize(Dictionary<string, object> param)
			{
				ItemId = param[ "item_id" ].ToString();
				Name = long.Parse( param[ "name" ].ToString() );
				Count = long.Parse( param[ "count" ].ToString() );
				Rarity = (GameEnum.Rarity)int.Parse( param[ "rarity" ].ToString() );
				IconBackground = (GameEnum.IconBackground)int.Parse( param[ "icon_background" ].ToString() );
				AssetName = param[ "asset_bundle_name" ].ToString();
			}

			/// <summary>
			/// Uses the same keys deserialize reads and writes numbers as strings, so a table from
			/// here deserializes back to equal values; e.g. Count 3 becomes "3".
			/// </summary>
			public Dictionary<string, object> createTable()
			{
				var mat = new Dictionary<string, object>();
				mat.Add( "item_id", ItemId );
				mat.Add( "name", Name.ToString() );
				mat.Add( "count", Count.ToString() );
				mat.Add( "rarity", ((int)Rarity).ToString() );
				mat.Add( "icon_background", ((int)IconBackground).ToString() );
				mat.Add( "asset_bundle_name", AssetName );
				return mat;
			}
		}


		/// <summary>
		/// One mako composition entry. A new instance has Element None and rank None; createBike
		/// adds such entries as placeholders, and sortMakoCompositionParams moves None-element
		/// entries to the end.
		/// </summary>
		public class BikeMakoCompositionParam
		{
			public BikeMakoCompositionParam()
			{
				Id = 0;
				CompositionName = string.Empty;
				Element = GameEnum.Element.None;
				EffectValue = 0;
				CompositionRank = GameEnum.MakoCompositionRank.None;
			}

			public long Id{ get; set; }
			public string CompositionName{ get; set; }
			public GameEnum.Element Element{ get; set; }
			public long EffectValue{ get; set; }
			public GameEnum.MakoCompositionRank CompositionRank{ get; set; }

			/// <summary>
			/// Same rules as the material reader: every key is required, and enum fields are cast
			/// from int without range checks.
			/// </summary>
			public void deserialize(Dictionary<string, object> param)
			{
				Id = long.Parse( param[ "id" ].ToString() );
				CompositionName = param[ "composition_name" ].ToString();
				Element = (GameEnum.Element)int.Parse( param[ "element" ].ToString() );
				EffectValue = long.Parse( param[ "effect_value" ].ToString() );
				CompositionRank = (GameEnum.MakoCompositionRank)int.Parse( param[ "composition_rank" ].ToString() );
			}

			public Dictionary<string, object> createTable()
			{
				var mat = new Dictionary<string, object>();
				mat.Add( "id", Id.ToString() );
				mat.Add( "composition_name", CompositionName );
				mat.Add( "element", ((int)Element).ToString() );
				mat.Add( "effect_value", EffectValue.ToString() );
				mat.Add( "composition_rank", ((int)CompositionRank).ToString() );
				return mat;
			}
		}

		/// <summary>
		/// One anti-enemy entry, stored as a JSON object in the anti_enemy_info column. A new
		/// instance starts with value 1, which deserialize overwrites.
		/// </summary>
		public class AntiEnemy
		{
			public AntiEnemy()
			{
				AntiEnemyAssetName = string.Empty;
				AntiEnemyValue = 1;
			}
			public string AntiEnemyAssetName { get; set; }
			public long AntiEnemyValue { get; set; }

			/// <summary>
			/// Both keys are required; a missing one throws.
			/// </summary>
			public void deserialize(Dictionary<string, object> param)
			{
				AntiEnemyAssetName = param[ "anti_enemy_asset_bundle_name" ].ToString();
				AntiEnemyValue = long.Parse( param[ "anti_enemy_id_value" ].ToString() );
			}

			public Dictionary<string, object> createTable()
			{
				var mat = new Dictionary<string, object>();
				mat.Add( "anti_enemy_asset_bundle_name", AntiEnemyAssetName );
				mat.Add( "anti_enemy_id_value", AntiEnemyValue.ToString() );
				return mat;
			}
		}

		/// <summary>
		/// Allocates the fixed-length arrays and empty lists. deserialize and createBike index into
		/// these arrays and append to these lists, so they rely on this allocation. Calling
		/// deserialize twice on one instance appends the nested entries a second time.
		/// </summary>
		public Bike()
		{
			DefenceElement = new long[Element_Count];
			DecompositionMaterials = new List<CompositionMaterial>();
			SpeedLimitRate = new float[Speed_Count];
			MakoCompositionParams = new List<BikeMakoCompositionParam>();
			MakoElementCompatibility = new long[Element_Count];
			AntiEnemies = new List<AntiEnemy>();
		}

		///--------------------------------------------------------------
		/// Property.
		///--------------------------------------------------------------
		public string Id { get; set; }
		public string BikeId { get; set; }
		public string Sort { get; set; }
		public string Name { get; set; }
		public GameEnum.Rarity Rarity { get; set; }
		/// <summary>
		/// ItemType, UseType and MakoCatalystRank are the same for every bike, have no storage and
		/// are not written to the table.
		/// </summary>
		public GameEnum.Item ItemType { get { return (GameEnum.Item.Bike); } }
		public GameEnum.ItemUseType UseType { get { return (GameEnum.ItemUseType.None); } }
		public long MakoCatalystRank { get { return 1; } }
		// 現在のレベル
		public long Level { get; set; }
		// Lv上限値（レアリティによってかわり、超限界突破で上昇する)
		public long LimitLevel { get; set; }
		// 超限界突破によって増加するレベル上限値（表示上)
		public long OverLimitLevel { get; set; }
		/// <summary>
		/// Effective level cap; e.g. LimitLevel 50 with OverLimitLevel 10 gives 60.
		/// </summary>
		public long CurrentLimitLevel { get { return LimitLevel + OverLimitLevel; } }
		// 性能補正
		public long Quality { get; set; }
		// V-Shape 性能
		public long HitPoint { get; set; }
		public long Handling { get; set; }
		public long Acceleration { get; set; }
		// BattleRipple 性能
		/// <summary>防御力(物理)</summary>
		public long Defence { get; set; }
		/// <summary> 防御:属性 </summary>
		public long[] DefenceElement { get; set; }

		/// <summary>
		/// Equipped is set only by createBike from an UnlockBike; serialize and setSchema have no
		/// column for it, and the same holds for Quality.
		/// </summary>
		public bool Equipped { get; set; }
		public string SkillName { get; set; }
		public string SkillDescription { get; set; }
		public string SkillType { get; set; }
		public long SkillValue { get; set; }
		// 超限界突破のコスト
		public long OverLimitCost { get; set; }
		public long StrengthenLimit { get; set; }
		// 所持限界数。
		public long CompositionCount { get; set; }
		/// <summary>超限界突破チケット</summary>
		public long MakoCompositionCount { get; set; }
		public long MakoCompositionLimitCount { get; set; }
		public long MakoCompositionFrameCount { get; set; }
		public long MakoCompositionLimitFrameCount { get; set; }
		public long[] MakoElementCompatibility { get; set; }
		// 分解のマテリアル情報。
		public List<CompositionMaterial> DecompositionMaterials { get; set; }
		/// <summary>
		/// Serialized as a JSON array through BikeMakoCompositionParam.createTable and rebuilt
		/// entry by entry in deserialize.
		/// </summary>
		public List<BikeMakoCompositionParam> MakoCompositionParams { get; set; }
		public bool IsNew { get; set; }
		public bool Protected { get; set; }
		public bool EnableStrengthen { get; set; }
		public string AssetName { get; set; }
		// レベルアップ用ポイント
		public long LimitPoint{ get; set; }
		/// <summary>現在エネルギー残量に応じて適用される最大速度レート</summary>
		public float[] SpeedLimitRate { get; set; }
		/// <summary>奇襲データ</summary>
		public List<AntiEnemy> AntiEnemies { get; set; }
		/// <summary>説明</summary>
		public string AntiEnemyDescription { get; set; }
		/// <summary>敵対チーム</summary>
		public string AntiEnemyTarget { get; set; }
		/// <summary>奇襲有効開始日付</summary>
		public DateTime AntiEnemyStartDate { get; set; }
		/// <summary>奇襲有効終了日付</summary>
		public DateTime AntiEnemyEndDate { get; set; }


		///--------------------------------------------------------------
		/// <summary>
		/// 機体の総防御力算出
		/// </summary>
		public long getTotalDefence()
		{
			// Sums physical Defence and all ten elemental values; e.g. Defence 100 with each
			// element at 5 gives 150. DefenceElement must have at least Element_Count items, or
			// the loop throws.
			long defence = Defence;
			for( int i = 0; i < Element_Count; i++ )
			{
				defence += DefenceElement[ i ];
			}
			return defence;
		}

		public bool isAntiEnemyEnable( DateTime nowTime )
		{
			// Both ends are inclusive, so a time equal to AntiEnemyEndDate still counts as active.
			return ( AntiEnemyStartDate <= nowTime && nowTime <= AntiEnemyEndDate );
		}

		public void sortMakoCompositionParams()
		{
			// Sorts in place. Entries are grouped by element, with real elements ascending by enum
			// value and None last. Within one element, higher rank comes first, and equal ranks
			// fall back to ascending Id. For example, elements 2, None and 1 come out as 1, 2,
			// None.
			MakoCompositionParams.Sort( ( BikeMakoCompositionParam x, BikeMakoCompositionParam y ) =>
			{
				if( x.Element == y.Element )
				{
					if( x.CompositionRank == y.CompositionRank )
					{
						// Equal ranks fall back to Id; the result is never 0, so entries with
						// equal Ids still get an order.
						return ( x.Id >= y.Id ? 1 : -1 );
					}
					else
					{
						// Reversed subtraction, so the higher rank value sorts first.
						return (int)y.CompositionRank - (int)x.CompositionRank;
					}
				}
				else
				{
					// A None entry sorts after any real element, whatever its numeric value.
					if( x.Element == GameEnum.Element.None || y.Element == GameEnum.Element.None )
					{
						return ( x.Element != GameEnum.Element.None ? -1 : 1 );
					}
					else
					{
						return (int)x.Element - (int)y.Element;
					}
				}
			} );
		}


		/// <summary>
		/// 機体情報生成。カタログからバイクアセット取得しているとき、必要になる。(ぶっちゃけそのとき以外使わないけど)
		/// </summary>
		/// <returns>The bike.</returns>
		/// <param name="unlockBike">Unlock bike.</param>
		public static Bike createBike( UnlockBike unlockBike )
		{
			// Copies from an UnlockBike. MaxLevel becomes LimitLevel. Both mako composition counts
			// start at 0 while their limits are copied. Fields not assigned here, such as
			// OverLimitLevel, StrengthenLimit and SpeedLimitRate, keep their defaults of 0, null
			// or false.
			var data = new Bike();
			data.Id = unlockBike.Id;
			data.BikeId = unlockBike.BikeId;
			data.Sort = unlockBike.Sort;
			data.Name = unlockBike.Name;
			data.Rarity = unlockBike.Rarity;
			data.Level = unlockBike.Level;
			data.LimitLevel = unlockBike.MaxLevel;
			data.Quality = unlockBike.Quality;
			data.HitPoint = unlockBike.HitPoint;
			data.Handling = unlockBike.Handling;
			data.Acceleration = unlockBike.Acceleration;
			data.Defence = unlockBike.Defence;
			for( int i = 0; i < Element_Count; i++ )
			{
				// The source array must hold at least Element_Count items, or this throws.
				data.DefenceElement[ i ] = unlockBike.DefenceElement[ i ];
			}
			data.Equipped = unlockBike.Equipped;
			data.SkillName = unlockBike.SkillName;
			data.SkillDescription = unlockBike.SkillDescription;
			data.SkillType = unlockBike.SkillType;
			data.SkillValue = unlockBike.SkillValue;
			data.AssetName = unlockBike.AssetName;
			data.MakoCompositionCount = 0;
			data.MakoCompositionLimitCount = unlockBike.MakoCompositionLimitCount;
			data.MakoCompositionFrameCount = 0;
			data.MakoCompositionLimitFrameCount = unlockBike.MakoCompositionLimitFrameCount;
			data.AntiEnemyDescription = unlockBike.AntiEnemyDescription;
			data.AntiEnemyTarget = unlockBike.AntiEnemyTarget;
			data.AntiEnemyStartDate = unlockBike.AntiEnemyStartDate;
			data.AntiEnemyEndDate = unlockBike.AntiEnemyEndDate;
			// Adds one placeholder entry per frame; e.g. a limit frame count of 3 gives three
			// entries with Element None and Id 0.
			for( int i = 0; i < data.MakoCompositionLimitFrameCount; ++i )
			{
				data.MakoCompositionParams.Add( new BikeMakoCompositionParam() );
			}
			for( int i = 0; i < Element_Count; i++ )
			{
				data.MakoElementCompatibility[ i ] = unlockBike.MakoElementCompatibility[ i ];
			}
			// Each anti-enemy entry is copied into a new AntiEnemy object, so the bike does not
			// share entries with the UnlockBike; a null list leaves AntiEnemies empty.
			if( unlockBike.AntiEnemies != null )
			{
				foreach( var param in unlockBike.AntiEnemies )
				{
					var enemy = new AntiEnemy();
					enemy.AntiEnemyAssetName = param.AntiEnemyAssetName;
					enemy.AntiEnemyValue = param.AntiEnemyValue;
					data.AntiEnemies.Add( enemy );
				}
			}
			return data;
		}

		public static Bike createBike(Dictionary<string, object> param)
		{
			var bike = new Bike();
			// The record returned by toRecord is read by deserialize, so it must contain every
			// column deserialize reads.
			bike.deserialize(bike.toRecord(param));
			return bike;
		}

		protected override void setSchema( List<UnityLibs.Schema> param )
		{
			// Builds its own column list and passes it to the base; id is the primary key. The
			// three booleans are INTEGER columns and all others are TEXT. Names here must match
			// those in serialize and deserialize.
			var schema = new List<UnityLibs.Schema>
			{
				new UnityLibs.Schema( "TEXT", "id", UnityLibs.Schema.Attribute.Primary_Key ),
				new UnityLibs.Schema( "TEXT", "bike_id" ),
				new UnityLibs.Schema( "TEXT", "sort" ), 
				new UnityLibs.Schema( "TEXT", "name" ),
				new UnityLibs.Schema( "TEXT", "rarity" ),
				new UnityLibs.Schema( "TEXT", "level" ),
				new UnityLibs.Schema( "TEXT", "hit_point" ),
				new UnityLibs.Schema( "TEXT", "handling" ),
				new UnityLibs.Schema( "TEXT", "acceleration" ),
				new UnityLibs.Schema( "TEXT", "defence" ),
				new UnityLibs.Schema( "TEXT", "skill_name" ),
				new UnityLibs.Schema( "TEXT", "skill_description" ),
				new UnityLibs.Schema( "TEXT", "skill_type" ),
				new UnityLibs.Schema( "TEXT", "skill_value" ),
				new UnityLibs.Schema( "INTEGER", "is_new" ),
				new UnityLibs.Schema( "INTEGER", "protected" ),
				new UnityLibs.Schema( "INTEGER", "enable_strengthen" ),
				new UnityLibs.Schema( "TEXT", "asset_bundle_name"),
				new UnityLibs.Schema( "TEXT", "limit_level"),
				new UnityLibs.Schema( "TEXT", "over_limit_level" ),
				new UnityLibs.Schema( "TEXT", "strengthen_limit" ),
				new UnityLibs.Schema( "TEXT", "over_limit_cost" ),
				new UnityLibs.Schema( "TEXT", "composition_count" ),
				new UnityLibs.Schema( "TEXT", "limit_point" ),
				new UnityLibs.Schema( "TEXT", "mako_composition_count" ),
				new UnityLibs.Schema( "TEXT", "mako_composition_limit_count" ),
				new UnityLibs.Schema( "TEXT", "mako_composition_frame_count" ),
				new UnityLibs.Schema( "TEXT", "mako_composition_limit_frame_count" ),
				new UnityLibs.Schema( "TEXT", "mako_composition_param" ),
				new UnityLibs.Schema( "TEXT", "anti_enemy_info" ),
				new UnityLibs.Schema( "TEXT", "anti_enemy_description" ),
				new UnityLibs.Schema( "TEXT", "anti_enemy_target" ),
				new UnityLibs.Schema( "TEXT", "anti_enemy_id_start_date" ),
				new UnityLibs.Schema( "TEXT", "anti_enemy_id_end_date" ),
				new UnityLibs.Schema( "TEXT", "decompose_material" ),
			};

			// 防御：属性
			for( int i = 0; i < Element_Count; ++i )
			{
				// Column names are 1-based: defence_element_1 through defence_element_10. Together
				// with the two loops below, this adds 24 numbered columns.
				schema.Add( new UnityLibs.Schema( "TEXT", "defence_element_" + ( i + 1 ) ) );
			}
			// 速度制限解除
			for( int i = 0; i < Speed_Count; ++i )
			{
				schema.Add( new UnityLibs.Schema( "TEXT", "speed_limit_rate_" + ( i + 1 ) ) );
			}
			// 超限界突破：パネル属性色
			for( int i = 0; i < Element_Count; ++i )
			{
				schema.Add( new UnityLibs.Schema( "TEXT", "mako_element_compatibility_" + ( i + 1 ) ) );
			}
			base.setSchema( schema );
		}


		public override List<UnityLibs.Column> serialize()
		{
			// Each nested list becomes a list of dictionaries first, so Json.Serialize writes an
			// array of objects; an empty list is written as an empty JSON array.
			var composition_params = new List<object>();
			foreach( var param in MakoCompositionParams )
			{
				composition_params.Add( param.createTable() );
			}
			var enemies = new List<object>();
			foreach( var enemy in AntiEnemies )
			{
				enemies.Add( enemy.createTable() );
			}
			var materials = new List<object>();
			foreach( var mat in DecompositionMaterials )
			{
				materials.Add( mat.createTable() );
			}

			var st = new List<UnityLibs.Column>
			{
				new UnityLibs.Column( "id", Id ),
				new UnityLibs.Column( "bike_id", BikeId ),
				new UnityLibs.Column( "sort", Sort ),
				new UnityLibs.Column( "name", Name ),
				new UnityLibs.Column( "rarity", ((long)Rarity).ToString() ),
				new UnityLibs.Column( "level", Level.ToString() ),
				new UnityLibs.Column( "limit_level", LimitLevel.ToString() ),
				new UnityLibs.Column( "hit_point", HitPoint.ToString() ),
				new UnityLibs.Column( "handling", Handling.ToString() ),
				new UnityLibs.Column( "acceleration", Acceleration.ToString() ),
				new UnityLibs.Column( "defence", Defence.ToString() ),
				new UnityLibs.Column( "skill_name", SkillName ),
				new UnityLibs.Column( "skill_description", SkillDescription ),
				new UnityLibs.Column( "skill_type", SkillType ),
				new UnityLibs.Column( "skill_value", SkillValue.ToString() ),
				new UnityLibs.Column( "is_new", (IsNew ? 1 : 0) ),
				new UnityLibs.Column( "protected", (Protected ? 1 : 0) ),
				new UnityLibs.Column( "enable_strengthen", (EnableStrengthen ? 1 : 0) ),
				new UnityLibs.Column( "asset_bundle_name", AssetName.ToString() ),
				new UnityLibs.Column( "over_limit_level", OverLimitLevel.ToString() ),
				new UnityLibs.Column( "strengthen_limit", StrengthenLimit.ToString() ),
				new UnityLibs.Column( "over_limit_cost", OverLimitCost.ToString() ),
				new UnityLibs.Column( "composition_count", CompositionCount.ToString() ),
				new UnityLibs.Column( "limit_point", LimitPoint.ToString() ),
				new UnityLibs.Column( "mako_composition_count", MakoCompositionCount.ToString() ),
				new UnityLibs.Column( "mako_composition_limit_count", MakoCompositionLimitCount.ToString() ),
				new UnityLibs.Column( "mako_composition_frame_count", MakoCompositionFrameCount.ToString() ),
				new UnityLibs.Column( "mako_composition_limit_frame_count", MakoCompositionLimitFrameCount.ToString() ),
				new UnityLibs.Column( "mako_composition_param", Json.Serialize( composition_params ) ),
				new UnityLibs.Column( "anti_enemy_info", Json.Serialize( enemies ) ),
				new UnityLibs.Column( "anti_enemy_description", AntiEnemyDescription ),
				new UnityLibs.Column( "anti_enemy_target", AntiEnemyTarget ),
				new UnityLibs.Column( "anti_enemy_id_start_date", AntiEnemyStartDate.ToString() ),
				new UnityLibs.Column( "anti_enemy_id_end_date", AntiEnemyEndDate.ToString() ),
				new UnityLibs.Column( "decompose_material", Json.Serialize( materials ) ),
			};

			for( int i = 0; i < Element_Count; ++i )
			{
				// The numbered columns use the same 1-based names that setSchema declares.
				st.Add( new UnityLibs.Column( "defence_element_" + ( i + 1 ), DefenceElement[ i ].ToString() ) );
			}
			for( int i = 0; i < Speed_Count; ++i )
			{
				st.Add( new UnityLibs.Column( "speed_limit_rate_" + ( i + 1 ), SpeedLimitRate[ i ].ToString() ) );
			}
			for( int i = 0; i < Element_Count; ++i )
			{
				st.Add( new UnityLibs.Column( "mako_element_compatibility_" + ( i + 1 ), MakoElementCompatibility[ i ].ToString() ) );
			}
			// Hands the finished column list to the base serialize overload.
			return serialize( st );
		}


		public override void deserialize(Hashtable param)
		{
			// Runs the base deserialize before reading this model's columns. TEXT columns are cast
			// to string and INTEGER columns to int, so a value stored as another type throws at
			// the cast.
			base.deserialize( param );
			this.Id = (string)param[ "id"];
			this.BikeId = (string)param[ "bike_id" ];
			this.Sort = (string)param[ "sort" ];
			this.Name = (string)param[ "name" ];
			this.Rarity = (GameEnum.Rarity)long.Parse( (string)param[ "rarity" ] );
			this.Level = long.Parse( (string)param[ "level" ] );
			this.LimitLevel = long.Parse( (string)param[ "limit_level" ] );
			this.HitPoint = long.Parse( (string)param[ "hit_point" ] );
			this.Handling = long.Parse( (string)param[ "handling" ] );
			this.Acceleration = long.Parse( (string)param[ "acceleration" ] );
			this.Defence = long.Parse( (string)param[ "defence" ] );
			this.SkillName = (string)param[ "skill_name" ];
			this.SkillDescription = (string)param[ "skill_description" ];
			this.SkillType = (string)param[ "skill_type" ];
			// skill_value is the only column that may be missing; when it is absent, SkillValue
			// becomes 0.
			this.SkillValue = ( !param.ContainsKey( "skill_value" ) ? 0 : long.Parse( (string)param[ "skill_value" ] ) );
			// Any stored value other than 1 reads as false.
			this.IsNew = ( (int)param[ "is_new" ] == 1 ? true : false);
			this.Protected = ( (int)param[ "protected" ] == 1 ? true : false );
			this.EnableStrengthen = ( (int)param[ "enable_strengthen" ] == 1 ? true : false );
			this.AssetName = (string)param[ "asset_bundle_name" ];
			this.OverLimitLevel = long.Parse( (string)param[ "over_limit_level" ] );
			this.StrengthenLimit = long.Parse( (string)param[ "strengthen_limit" ] );
			this.OverLimitCost = long.Parse( (string)param[ "over_limit_cost" ] );
			this.CompositionCount = long.Parse( (string)param[ "composition_count" ] );
			this.LimitPoint = long.Parse( (string)param[ "limit_point" ] );
			this.MakoCompositionCount = long.Parse( (string)param[ "mako_composition_count" ] );
			this.MakoCompositionLimitCount = long.Parse( (string)param[ "mako_composition_limit_count" ] );
			this.MakoCompositionFrameCount = long.Parse( (string)param[ "mako_composition_frame_count" ] );
			this.MakoCompositionLimitFrameCount = long.Parse( (string)param[ "mako_composition_limit_frame_count" ] );
			this.AntiEnemyDescription = (string)param[ "anti_enemy_description" ];
			this.AntiEnemyTarget = (string)param[ "anti_enemy_target" ];
			this.AntiEnemyStartDate = DateTime.Parse( (string)param[ "anti_enemy_id_start_date" ] );
			this.AntiEnemyEndDate = DateTime.Parse( (string)param[ "anti_enemy_id_end_date" ] );

			// The column must hold a JSON array; each element is cast to a dictionary and parsed
			// by BikeMakoCompositionParam.deserialize, then appended to the existing list.
			foreach( var p in Json.Deserialize( (string)param[ "mako_composition_param" ] ) as List<object> )
			{
				var mcp = new BikeMakoCompositionParam();
				mcp.deserialize( p as Dictionary<string, object> );
				MakoCompositionParams.Add( mcp );
			}
			// Same pattern as the composition params: each JSON object becomes a new AntiEnemy
			// that is appended.
			foreach( var e in Json.Deserialize( (string)param[ "anti_enemy_info" ] ) as List<object> )
			{
				var enemy = new AntiEnemy();
				enemy.deserialize( e as Dictionary<string, object> );
				AntiEnemies.Add( enemy );
			}
			for( int i = 0; i < Element_Count; ++i )
			{
				DefenceElement[ i ] = long.Parse( (string)param[ "defence_element_" + (i + 1) ] );
			}
			// Materials are appended in stored order, so a save followed by a load keeps the list
			// order.
			foreach( var mat in Json.Deserialize( (string)param[ "decompose_material" ] ) as List<object> )
			{
				var m = new CompositionMaterial();
				m.deserialize( mat as Dictionary<string, object> );
				this.DecompositionMaterials.Add( m );
			}
			for( int i = 0; i < Speed_Count; ++i )
			{
				// float.Parse reads the text that float.ToString wrote in serialize, so both use
				// the current culture's number format.
				SpeedLimitRate[ i ] = float.Parse( (string)param[ "speed_limit_rate_" + (i + 1) ] );
			}
			for( int i = 0; i < Element_Count; i++ )
			{
				// Builds the 1-based suffix, so index 0 reads mako_element_compatibility_1.
				string it = ( i + 1 ).ToString();
				MakoElementCompatibility[ i ] = long.Parse( (string)param[ "mako_element_compatibility_" + it ] );
			}
		}
	}
}
