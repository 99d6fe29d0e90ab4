/*
 * Maps two kinds of other-user records, friends and friend requests, to rows of the friend and
 * friend_request tables. Each class has a static factory that converts a dictionary with the base
 * class's toRecord and then calls deserialize. serialize and deserialize in each class use the
 * same column names. The user icon is stored as a JSON object string built by
 * UserIconData.createTable and rebuilt with UserIconData.deserialize. The two classes encode their
 * flag differently: Friend's protected column is an INTEGER 1 or 0, while FriendRequest's
 * is_receive is the TEXT "1" or "0".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;
using MiniJSON;

namespace Rebirth1.Model
{

    public class Friend : OtherUser
    {
        public override string TableName
        {
            get
            {
                return "friend";
            }
        }

        /// <summary>
        /// Primary key of the row, kept separate from UserId, which has its own user_id column.
        /// </summary>
        public string Id
        {
            get;
            set;
        }
        public static Friend createFriend(Dictionary<string, object> param)
        {
            var friend = new Friend();
            friend.deserialize(friend.toRecord(param));
            return friend;
        }

        protected override void setSchema(List<Schema> param)
        {
            List<Schema> sc = new List<Schema>();
            sc.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
            sc.Add(new Schema("TEXT", "user_id"));
            sc.Add(new Schema("TEXT", "name"));
            sc.Add(new Schema("TEXT", "level"));
            sc.Add(new Schema("TEXT", "introduction"));
            sc.Add(new Schema("TEXT", "icon"));
            sc.Add(new Schema("TEXT", "creation_date"));
            sc.Add(new Schema("INTEGER", "protected"));
            base.setSchema(sc);
        }
        /// <summary>
        /// UserIcon must be set before this runs, because createTable is called on it directly and
        /// a null icon throws.
        /// </summary>
        public override List<Column> serialize()
        {
            List<Column> cols = new List<Column>();
            cols.Add(new Column("id", Id));
            cols.Add(new Column("user_id", UserId));
            cols.Add(new Column("name", Name));
            cols.Add(new Column("level", Level.ToString()));
            cols.Add(new Column("introduction", Introduction));
            // The creation date is written through CreationDate.ToString(), while deserialize
            // stores the raw text in creationDate.
            cols.Add(new Column("creation_date", CreationDate.ToString()));
            cols.Add(new Column("protected", IsProtected ? 1 : 0));
            
            cols.Add(new Column("icon", Json.Serialize(UserIcon.createTable())));
            return base.serialize(cols);
        }
        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            Id = (string)param["id"];
            UserId = (string)param["user_id"];
            Name = (string)param["name"];
            Level = Int64.Parse((string)param["level"]);
            Introduction = (string)param["introduction"];
            creationDate = (string)param["creation_date"];
            // This is a direct unboxing cast, so the stored value must be a boxed int; a long or a
            // string such as "1" in this slot throws InvalidCastException.
            IsProtected = (int)param["protected"] == 1;
            // The icon text must decode to a JSON object, otherwise the as cast yields null. A
            // fresh UserIconData is built on each call rather than the old one being reused.
            var it = Json.Deserialize((string)param["icon"]) as Dictionary<string, object> ;
            UserIcon = new UserIconData();
            UserIcon.deserialize(it);
        }
    }

    public class FriendRequest : OtherUser
    {
        public override string TableName
        {
            get
            {
                return "friend_request";
            }
        }

        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Written as "1" or "0" in a TEXT column and read back by string comparison, so any other
        /// stored text reads as false.
        /// </summary>
        public bool IsReceive
        {
            get;
            set;
        }
        public static FriendRequest createFriendRequest(Dictionary<string, object> param)
        {
            var friendRequest = new FriendRequest();
            friendRequest.deserialize(friendRequest.toRecord(param));
            return friendRequest;
        }

        /// <summary>
        /// The request table has no creation_date or protected columns, so those values are not
        /// persisted for requests.
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            List<Schema> sc = new List<Schema>();
            sc.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
            sc.Add(new Schema("TEXT", "is_receive"));
            sc.Add(new Schema("TEXT", "introduction"));
            sc.Add(new Schema("TEXT", "user_id"));
            sc.Add(new Schema("TEXT", "name"));
            sc.Add(new Schema("TEXT", "level"));
            sc.Add(new Schema("TEXT", "icon"));
            base.setSchema(sc);
        }
        public override List<Column> serialize()
        {
            List<Column> cols = new List<Column>();
            cols.Add(new Column("id", Id));
            cols.Add(new Column("is_receive", IsReceive ? "1" : "0"));
            cols.Add(new Column("introduction", Introduction));
            cols.Add(new Column("user_id", UserId));
            cols.Add(new Column("name", Name));
            cols.Add(new Column("level", Level.ToString()));
            cols.Add(new Column("icon", Json.Serialize(UserIcon.createTable())));
            return base.serialize(cols);
        }
        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            Id = (string)param["id"];
            IsReceive = (string)param["is_receive"] == "1";
            Introduction = (string)param["introduction"];
            UserId = (string)param["user_id"];
            Name = (string)param["name"];
            Level = Int64.Parse((string)param["level"]);
            // Same icon handling as Friend: the JSON object text is decoded and loaded into a new
            // UserIconData.
            var it = Json.Deserialize((string)param["icon"]) as Dictionary<string, object>;
            UserIcon = new UserIconData();
            UserIcon.deserialize(it);
        }
    }
}
