/*
 * Sends a /search_user request that looks up a user by the chosen search type and value.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class SearchUserRequest : UnityLibs.Network.ContainerHttpRequest
{
    public SearchUserRequest(GameEnum.SearchUserType type, string userId)
        : base(GameConfig.Game_Server_Url + "/search_user")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // search_type is sent as the enum's numeric value cast to long. target_value stays a
        // string, so it is not required to be numeric.
        this.Data["search_type"] = (long)type;
        this.Data["target_value"] = userId;
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, GameEnum.SearchUserType type, string userId)
    {
        CipherHttpRequest.send(new SearchUserRequest(type, userId), target);
    }

    #endregion 

}
