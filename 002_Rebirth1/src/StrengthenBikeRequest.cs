/*
 * Sends a /strengthen_bike request that raises a bike's level by addLevel, optionally consuming
 * materials and a ticket. Callers fill an ArrayList with UseMaterial entries, and the constructor
 * serializes each entry into an item_id/item_count table. The shorter send overload passes null
 * materials, which leaves the material key out of Data entirely.
 */
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class StrengthenBikeRequest : UnityLibs.Network.ContainerHttpRequest
{
    /// <summary>
    /// One material to consume, given as an item id and a count.
    /// </summary>
    public class UseMaterial
    {
        public long ItemId { get; set; }
        public long ItemCount { get; set; }

        /// <summary>
        /// ItemId 301 with ItemCount 4 becomes {"item_id":301,"item_count":4}, the same shape
        /// StrengthenWeaponRequest uses.
        /// </summary>
        public Dictionary<string, object> serialize()
        {
            Dictionary<string, object> table = new Dictionary<string, object>();
            table.Add("item_id", this.ItemId);
            table.Add("item_count", this.ItemCount);
            return table;
        }
    }

    public StrengthenBikeRequest(string userBikeId, long addLevel, ArrayList useMaterial, Item ticket)
        : base(GameConfig.Game_Server_Url + "/strengthen_bike")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // The bike id is sent as the given string, whereas the weapon request parses its id to
        // long.
        this.Data["user_bike_id"] = userBikeId;
        this.Data["add_level"] = addLevel;
        if (useMaterial != null)
        {
            ArrayList materials = new ArrayList();
            if (useMaterial != null)
            {
                // The loop casts each element to UseMaterial, so any other object in the ArrayList
                // throws InvalidCastException. An empty list sends an empty material list, while
                // null omits the key.
                foreach (UseMaterial data in useMaterial)
                {
                    materials.Add(data.serialize());
                }
            }

            this.Data["material"] = materials;
        }
		// The ticket fields are always sent. With no ticket they are false and
		// GameEnum.MaterialType.General.
		this.Data["is_use_ticket"] = ticket != null;
		this.Data["ticket_type"] = (int)(ticket != null ? ticket.TicketType : GameEnum.MaterialType.General);
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, string userBikeId, long addLevel, ArrayList useMaterial, Item ticket)
    {
        CipherHttpRequest.send(new StrengthenBikeRequest(userBikeId, addLevel, useMaterial, ticket), target);
    }

    public static void send(DefaultHttpRequest.IEventListener target, string userBikeId, long addLevel, Item ticket)
    {
        CipherHttpRequest.send(new StrengthenBikeRequest(userBikeId, addLevel, null, ticket), target);
    }

    #endregion 

}
