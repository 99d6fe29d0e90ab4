/*
 * Keeps long-lived game data behind a single instance that Get creates on first call. That
 * instance creates its cCharaData once and forwards userData to cUserData.instance on every read.
 */
namespace Rebirth1.GM
{
	/// <summary>
	/// ゲームのデータを保持するクラス
	/// ゲーム中使いっ放しのロングタームデータを保存しているのだ
	/// </summary>
	public class cGameData
	{
		public cUserData userData{ get{ return cUserData.instance; } }

		private cCharaData	m_charaData;

		public cGameData()
		{
			m_charaData	= new cCharaData();		//キャラデータ
		}

		private static cGameData s_inst = null;			//本物の


		public static cGameData Get()
		{
			if ( s_inst == null )
				s_inst = new cGameData();

			return	s_inst;
		}
	}
}
