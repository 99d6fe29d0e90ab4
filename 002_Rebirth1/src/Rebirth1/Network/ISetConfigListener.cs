/*
 * Parameterless listener callback that carries no data back to the implementer.
 */
namespace Rebirth1.Network
{
    public interface ISetConfigListener
    {
        void onSetConfig();
    }
}
