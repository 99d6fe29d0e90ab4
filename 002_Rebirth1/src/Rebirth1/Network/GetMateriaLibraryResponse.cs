/*
 * Turns the reply's "materia_library" object into a list of MateriaLibrary entries, one per value,
 * and then calls complete. The object's keys are ignored. Each value carries a nested "materia"
 * object with the entry's fields, and an "is_archived" flag sits beside that object.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GetMateriaLibraryResponse : ResponseBase
    {
        public List<MateriaLibrary> MateriaList { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            DebugUtils.Assert(response.ContainsKey("materia_library"));

            this.MateriaList = new List<MateriaLibrary>();
            var materiaLibraryList = response["materia_library"] as Dictionary<string, object>;

            // List order is whatever order the dictionary enumerates its entries in; no field is
            // used to sort.
            foreach (var pair in materiaLibraryList)
            {
                var data = pair.Value as Dictionary<string, object>;
                var materiaLibrary = new MateriaLibrary(data);
                this.MateriaList.Add(materiaLibrary);
            }

            complete();
        }

        public class MateriaLibrary
        {
            public MateriaLibrary(Dictionary<string, object> dic)
            {
                // Every field except IsArchived comes from the nested "materia" object and is kept
                // as text through ToString, so numeric values such as cost and rarity become
                // strings.
                var data = dic["materia"] as Dictionary<string, object>;
                this.MateriaId = data["materia_id"].ToString();
                this.Name = data["name"].ToString();
                this.Description = data["description"].ToString();
                this.Rarity = data["rarity"].ToString();
                this.SkillId = data["skill_id"].ToString();
                this.Cost = data["cost"].ToString();
                // is_archived sits one level up, beside "materia", and must be a boxed bool; any
                // other type fails the cast.
                this.IsArchived = (bool)dic["is_archived"];
            }
            public string MateriaId { get; set; }

            public string Name { get; set; }

            public string Description { get; set; }

            public string Rarity { get; set; }

            public string SkillId { get; set; }

            public string Cost { get; set; }

            public bool IsArchived { get; set; }
        }
    }
}
