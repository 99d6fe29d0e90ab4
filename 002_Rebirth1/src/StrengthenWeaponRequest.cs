/*
 * Sends a /strengthen_weapon request that raises a weapon's level by addLevel, optionally
 * consuming materials and a ticket. Materials arrive as an ArrayList of UseMaterial, and each is
 * turned into an item_id/item_count table under the material key. The four-argument send passes
 * null materials, so that key is omitted.
 */
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class StrengthenWeaponRequest : UnityLibs.Network.ContainerHttpRequest
{
    /// <summary>
    /// One consumed material, given as an item id and how many of it to use.
    /// </summary>
    public class UseMaterial
    {
        public long ItemId { get; set; }
        public long ItemCount { get; set; }

        /// <summary>
        /// ItemId 12 with ItemCount 3 yields {"item_id":12,"item_count":3}, matching
        /// StrengthenBikeRequest's entries.
        /// </summary>
        public Dictionary<string, object> serialize()
        {
            Dictionary<string, object> table = new Dictionary<string, object>();
            table.Add("item_id", this.ItemId);
            table.Add("item_count", this.ItemCount);
            return table;
        }
    }

    public StrengthenWeaponRequest(string userWeaponId, long addLevel, ArrayList useMaterial, Item ticket)
        : base(GameConfig.Game_Server_Url + "/strengthen_weapon")
    {
        this.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // Unlike the bike request, the weapon id is parsed to long, so a non-numeric userWeaponId
        // throws before anything is sent.
        this.Data["user_weapon_id"] = long.Parse(userWeaponId);
        this.Data["add_level"] = addLevel;
        if (useMaterial != null)
        {
            ArrayList materials = new ArrayList();
            if (useMaterial != null)
            {
                // Each element is cast to UseMaterial, so other element types throw. Order is
                // kept, and an empty list still sends an empty material array.
                foreach (UseMaterial data in useMaterial)
                {
                    materials.Add(data.serialize());
                }
            }

            this.Data["material"] = materials;
        }
		// These two keys are present whether or not a ticket is given. A null ticket sends false
		// and the General material type as an int.
		this.Data["is_use_ticket"] = ticket != null;
		this.Data["ticket_type"] = (int)(ticket != null ? ticket.TicketType : GameEnum.MaterialType.General);
    }

    #region アクセス先設定

    public static void send(DefaultHttpRequest.IEventListener target, string userWeaponId, long addLevel, ArrayList useMaterial, Item ticket)
    {
        CipherHttpRequest.send(new StrengthenWeaponRequest(userWeaponId, addLevel, useMaterial, ticket), target);
    }

    public static void send(DefaultHttpRequest.IEventListener target, string userWeaponId, long addLevel, Item ticket)
    {
        CipherHttpRequest.send(new StrengthenWeaponRequest(userWeaponId, addLevel, null, ticket), target);
    }

    #endregion 

}
