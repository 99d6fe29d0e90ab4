/*
 * Listener receiving a list of Materia models through onGetMateriaList.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetMateriaListListener
    {
        void onGetMateriaList(List<Materia> list);
    }
}
