/*
 * Inverts the Protected flag of the materia supplied at construction once the server reply's
 * tables have been applied, then signals completion.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class ChangeProtectedMateriaResponse : ResponseBase
    {
        public ChangeProtectedMateriaResponse(Rebirth1.Model.Materia targetMateria) : base()
        {
            this.TargetMateria = targetMateria;
        }

        /// <summary>
        /// Public and settable, so the object flipped is whatever TargetMateria holds when the
        /// update callback runs, not necessarily the constructor argument.
        /// </summary>
        public Rebirth1.Model.Materia TargetMateria { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                // Flipped locally after the tables update, as the weapon and bike favourites are.
                this.TargetMateria.Protected = !this.TargetMateria.Protected;
                complete();
            });
        }
    }
}
