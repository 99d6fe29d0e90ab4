using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// Holds only the list of materia; it adds no parsing of its own.
    /// </summary>
    public class GetTutorialMateriaResponse : Rebirth1.Network.ResponseBase
    {
        public List<Model.Materia> MateriaList { get; set; }
    }
}
