/*
 * Builds MateriaList from the reply's "materia" array, one Model.Materia per dictionary through
 * Model.Materia.createMateria, then calls complete; a missing or non-list "materia" throws before
 * complete runs.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GetTutorialMateriaResponse : Rebirth1.Network.ResponseBase
    {
        public List<Model.Materia> MateriaList { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            MateriaList = new List<Model.Materia>();
            foreach (Dictionary<string, object> d in response["materia"] as List<object>)
            {
                MateriaList.Add(Model.Materia.createMateria(d));
            }
            complete();
        }
    }
}
