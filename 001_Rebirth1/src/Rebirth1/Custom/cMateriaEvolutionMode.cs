/*
 * Tracks a materia evolution screen as a phase value that starts at SelectBase. start shows the
 * common background, and the mode reports itself finished once back has stepped the phase down to
 * None.
 */
using Rebirth1.Duel;
using Rebirth1.Custom;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Custom
{
    public class cMateriaEvolutionMode : cDuelPhase
    {
        public enum ePhase
        {
            None,

            SelectBase,
            SelectIngredient,
            Preview,
            Demonstration,
            Result,
        }
        private ePhase m_Phase = ePhase.SelectBase;

        public cMateriaEvolutionMode()
        {
        }

        public override void start()
        {
            cCommonBack.Show();
        }

        public override bool isEnd()
        {
            return m_Phase == ePhase.None;
        }

        public override void end()
        {
        }

        public override void back()
        {
            // From SelectBase, one call to back reaches None, which makes isEnd return true.
            if( m_Phase > 0 ) 
            {
                m_Phase -= 1;
            }
        }
        
        public override void update()
        {
        }
    }
}
