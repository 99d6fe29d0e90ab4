/*
 * Listener receiving a single Materia model through onGetMateria.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public interface IGetMateriaListener
    {
        void onGetMateria(Materia materia);
    }
}
