/*
 * Turns the reply's "assistant" array into Assistant objects, each holding a Model.HelperUser and
 * the materia list that helper lends, and exposes them as AssistantList before calling complete.
 * Each Assistant parses its own dictionary and tags every OtherUserMateria with the helper's user
 * id.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public partial class GetAssistantResponse : ResponseBase
    {
        public List<Assistant> AssistantList { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            DebugUtils.Assert(response.ContainsKey("assistant"));

            // A new list is made on each call, so a reused response object never keeps entries
            // from an earlier reply.
            this.AssistantList = new List<Assistant>();
            var assistantList = response["assistant"] as List<object>;

            // The typed foreach casts every element to a dictionary, so any other element type
            // throws InvalidCastException.
            foreach (Dictionary<string, object> dic in assistantList)
            {
                var assistant = new Assistant(dic);
                this.AssistantList.Add(assistant);
            }

            complete();
        }

        public partial class Assistant
        {
            /// <summary>
            /// The helper's user_id, name and level, and the materia list it lends.
            /// </summary>
            public Assistant(Dictionary<string, object> dic)
            {
                this.helperUser = new Model.HelperUser();
                this.helperUser.UserId = dic["user_id"].ToString();
                this.helperUser.Name = dic["name"].ToString();
                // Level may arrive as a number or as text, since it is parsed from ToString;
                // non-numeric text throws FormatException.
                this.helperUser.Level = long.Parse(dic["level"].ToString());

                this.OtherUserMateriaList = new List<Model.OtherUserMateria>();
                foreach (Dictionary<string, object> materia in (List<object>)dic["materia"])
                {
                    // Each materia is built with the UserId read above, so helperUser must be
                    // filled before this loop runs.
                    this.OtherUserMateriaList.Add(Model.OtherUserMateria.createOtherUserMateria(materia, this.helperUser.UserId));
                }
            }

            public Model.HelperUser helperUser { get; set; }
            public List<Model.OtherUserMateria> OtherUserMateriaList { get; set; }
        }
    }
}
