/*
 * Listener receiving a list of Materia models through onGetUnEquipMateriaList.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetUnEquipMateriaListListener
    {
        void onGetUnEquipMateriaList(List<Materia> list);
    }
}
