/*
 * Base class for duel phases. Every hook is empty, so by default a phase ends at once and leads to
 * eSequence.Finalize.
 */
using UnityEngine;

namespace Rebirth1.Duel
{
	public class cDuelPhase
	{
		public virtual void update()
		{
		}

		public virtual bool isEnd()
		{
			return true;
		}

		public virtual void start()
        {
        }

		public virtual void end()
		{
		}

		public virtual void onGUI()
		{
		}
	
		public virtual void back()
		{
		}

		public virtual eSequence getNextPhase()
		{
			return eSequence.Finalize;
		}
	}
}
