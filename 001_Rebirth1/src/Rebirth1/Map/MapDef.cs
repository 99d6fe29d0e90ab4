/*
 * Declares enums for map ids, location kinds and time-of-day map conditions, each reserving None
 * as zero.
 */
namespace Rebirth1.Map
{
	public enum eMap
	{
		None = 0,
		m001001,	m001002,	m001003,
		m002001,	m002002,	m002003,
		m003001,	m003002,	m003003,
		m004001,	m004002,	m004003,
		m005001,	m005002,	m005003,
		m006001,	m006002,	m006003,
		m007001,	m007002,	m007003,
		m008001,	m008002,	m008003,
		/// <summary>
		/// Max equals 25, one past the last map entry.
		/// </summary>
		Max
	}

	public enum eLocation
	{
		None = 0,
		URBAN,
		CAMYON,
		ICE,
		WUTAI,
		DESERT,
		SNOW,
		FOREST,
		GOLDSAUCER,
	}

	public enum eMapCondition
	{
		None = 0,
		Daytime,
		Evening,
		Night,			//!< 夜
	}
}
