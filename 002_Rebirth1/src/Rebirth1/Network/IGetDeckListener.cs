/*
 * Listener receiving the deck as a list of Materia models.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetDeckListener
    {
        void onGetDeck(List<Materia> list);
    }
}
