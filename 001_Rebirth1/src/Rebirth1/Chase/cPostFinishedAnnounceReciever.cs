/*
 * Base class whose single virtual method does nothing; subclasses override it.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	/// <summary>
	/// 終了後のアナウンス再生リスナー
	/// </summary>
	public class cPostFinishedAnnounceReciever
	{
		public virtual void FinishAnnounce()
		{
		}
	}
}
