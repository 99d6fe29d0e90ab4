/*
 * A static table gives each eMap value a display name, a location and a time-of-day condition.
 * Rows are indexed directly by the integer value of the id. Static getters take the id as an
 * argument, while instance getters use the id stored when the object was built. An id whose
 * integer value falls outside the table throws IndexOutOfRangeException.
 */
using System;

namespace Rebirth1.Map
{
	public class cMapDB {
		public eMap	m_ID;

		public cMapDB(eMap id) {
			m_ID = id;
		}

		/// <summary>
		/// Holds one row of the table. Location and Condition store enum values narrowed to Int16.
		/// The constant casts in the initializers below convert implicitly because each value fits.
		/// A row that sets neither field keeps 0 for both.
		/// </summary>
		public class cMapData {
			public string Name;
			public Int16	Location;
			public Int16	 Condition;
		};
		
		/// <summary>
		/// Row order must match eMap's numbering, because every lookup uses (int)id as the array
		/// index. The first row is a placeholder and the last is a terminator, and neither sets a
		/// location or condition. Between them, each location has three consecutive rows in the
		/// order Daytime, Evening, Night. For example, index 1 is the first location by day and
		/// index 4 is the second location by day.
		/// </summary>
		private static cMapData[] s_Data = new cMapData[] {
			new cMapData{
			 Name = "なし"
			 }
					, new cMapData{
				Name = "ミッドガル:昼", Location = (int)eLocation.URBAN , Condition = (int)eMapCondition.Daytime}
					, new cMapData{
				Name = "ミッドガル:夕", Location = (int)eLocation.URBAN , Condition = (int)eMapCondition.Evening}
						, new cMapData{
				Name = "ミッドガル:夜", Location = (int)eLocation.URBAN , Condition = (int)eMapCondition.Night}
						, new cMapData{
				Name = "コスモキャニオン:昼", Location = (int)eLocation.CAMYON , Condition = (int)eMapCondition.Daytime}
						, new cMapData{
				Name = "コスモキャニオン:夕", Location = (int)eLocation.CAMYON , Condition = (int)eMapCondition.Evening}
						, new cMapData{
				Name = "コスモキャニオン:夜", Location = (int)eLocation.CAMYON , Condition = (int)eMapCondition.Night}
						, new cMapData{
				Name = "北の大空洞:昼", Location = (int)eLocation.ICE , Condition = (int)eMapCondition.Daytime}
						, new cMapData{
				Name = "北の大空洞:夕", Location = (int)eLocation.ICE , Condition = (int)eMapCondition.Evening}
						, new cMapData{
				Name = "北の大空洞:夜", Location = (int)eLocation.ICE , Condition = (int)eMapCondition.Night}
						, new cMapData{
				Name = "ウータイ山道:昼", Location = (int)eLocation.WUTAI , Condition = (int)eMapCondition.Daytime}
						, new cMapData{
				Name = "ウータイ山道:夕方", Location = (int)eLocation.WUTAI , Condition = (int)eMapCondition.Evening}
						, new cMapData{
				Name = "ウータイ山道:夜", Location = (int)eLocation.WUTAI , Condition = (int)eMapCondition.Night}
						, new cMapData{
				Name = "コレル:昼", Location = (int)eLocation.DESERT , Condition = (int)eMapCondition.Daytime}
						, new cMapData{
				Name = "コレル:夕", Location = (int)eLocation.DESERT , Condition = (int)eMapCondition.Evening}
						, new cMapData{
				Name = "コレル:夜", Location = (int)eLocation.DESERT , Condition = (int)eMapCondition.Night}
						, new cMapData{
				Name = "アイシクルロッジ:昼", Location = (int)eLocation.SNOW , Condition = (int)eMapCondition.Daytime}
						, new cMapData{
				Name = "アイシクルロッジ:夕方", Location = (int)eLocation.SNOW , Condition = (int)eMapCondition.Evening}
						, new cMapData{
				Name = "アイシクルロッジ:夜", Location = (int)eLocation.SNOW , Condition = (int)eMapCondition.Night}
						, new cMapData{
				Name = "忘れらるる都:昼", Location = (int)eLocation.FOREST , Condition = (int)eMapCondition.Daytime}
						, new cMapData{
				Name = "忘れらるる都:夕方", Location = (int)eLocation.FOREST , Condition = (int)eMapCondition.Evening}
						, new cMapData{
				Name = "忘れらるる都:夜", Location = (int)eLocation.FOREST , Condition = (int)eMapCondition.Night}
						, new cMapData{
				Name = "ゴールドソーサー:昼", Location = (int)eLocation.GOLDSAUCER , Condition = (int)eMapCondition.Daytime}
						, new cMapData{
				Name = "ゴールドソーサー:夕方", Location = (int)eLocation.GOLDSAUCER , Condition = (int)eMapCondition.Evening}
						, new cMapData{
				Name = "ゴールドソーサー:夜", Location = (int)eLocation.GOLDSAUCER , Condition = (int)eMapCondition.Night}
						, new cMapData{
				Name = "【終端】"}
		};
		
		/// <summary>
		/// Each instance getter does the same lookup as the matching static overload below, using
		/// the m_ID given to the constructor.
		/// </summary>
		public string getName() { return(s_Data[(int)m_ID].Name); }
		public Int16 getLocation() { return(s_Data[(int)m_ID].Location); }
		public Int16 getCondition() { return(s_Data[(int)m_ID].Condition); }
		
		/// <summary>
		/// cMap's constructor reads a map's location and condition through these static overloads.
		/// </summary>
		public static string getName(eMap id) { return(s_Data[(int)id].Name); }
		public static Int16 getLocation(eMap id) { return(s_Data[(int)id].Location); }
		public static Int16 getCondition(eMap id) { return(s_Data[(int)id].Condition); }
	}
	
}
