/*
 * Extends scroll-list parameters with a materia filter and the shown parameter.
 */
namespace Rebirth1.Custom
{
    public class cMateriaListParameter : cScrollListParameter
    {
        public eMateriaFilter Filter = eMateriaFilter.AsSynthesisBase;
        public eMateriaParam ViewParam;
    }
}
