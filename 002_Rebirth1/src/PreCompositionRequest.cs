/*
 * Builds a request to the game server's /pre_composition endpoint. The session id goes in Body and
 * the composition parameters go in Data. The static send builds the request and dispatches it
 * through CipherHttpRequest.send to the given listener.
 */
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Network;

public class PreCompositionRequest : UnityLibs.Network.ContainerHttpRequest
{
    public PreCompositionRequest(string id,int category,int type,Dictionary<string, object> addition)
        : base(GameConfig.Game_Server_Url + "/pre_composition")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // A null id sends only the session id, and category, type and addition are ignored.
        if(id!=null)
        {
            this.Data["id"] = id;
            this.Data["custom_category"] = category;
            this.Data["custom_execute_type"] = type;
            this.Data["addition"] = addition;
        }
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target,string id, int category, int type, Dictionary<string, object> addition)
    {
        CipherHttpRequest.send(new PreCompositionRequest(id,category,type,addition), target);
    }

    #endregion 

}
