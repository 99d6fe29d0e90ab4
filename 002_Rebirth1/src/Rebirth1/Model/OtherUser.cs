/*
 * Holds what is shown of another user: name, level, introduction, protection flag, creation and
 * login dates, and a nested UserIconData read from a server dictionary. The class is abstract and
 * defines no TableName, schema or serialize, so subclasses supply the storage side. The last login
 * time is not stored on its own but read from the base UpdateDate.
 */
using System;
using System.Collections.Generic;

using UnityLibs;

namespace Rebirth1.Model
{
    public abstract class OtherUser : ModelBase , IAssetBundleIcon
    {
        public class UserIconData : IAssetBundleIcon
        {
            public UserIconData(){ }

            public string Id{ get; set; }

            public string Name{ get; set; }

            public string AssetName{ get; set; }

            /**
            * <summary>
            * Dictionaryからデータを展開
            * </summary>
            */
            public void deserialize(Dictionary<string, object> param)
            {
                // All three keys must be present and non-null: a missing key throws
                // KeyNotFoundException, and a null value throws on ToString.
                Id = param["id"].ToString();
                Name = param["name"].ToString();
                AssetName = param["asset_bundle_name"].ToString();
            }

            /// <summary>
            /// Writes the same three keys deserialize reads, so the dictionary round-trips through
            /// it.
            /// </summary>
            public Dictionary<string, object> createTable()
            {
                var data = new Dictionary<string, object>();
                data.Add("id",Id);
                data.Add("name",Name);
                data.Add("asset_bundle_name",AssetName);
                return data;
            }
        }

        protected OtherUser(){}

        /**
         * <summary>
         * ユーザーID
         * </summary>
         */
        public string UserId { get; set; }

        /**
         * <summary>
         * 名前
         * </summary>
         */
        public string Name { get; set; }

        /**
         * <summary>
         * レベル
         * </summary>
         */
        public long Level { get; set; }

        /**
         * <summary>
         * 自己紹介
         * </summary>
         */
        public string Introduction { get;set; }

        public string creationDate { get; set; }

        /**
         * <summary>
         * 最終ログイン日時
         * </summary>
         */
        public DateTime LoginDate {
            // Falls back to the current time when update_date was never set.
            get{ return UpdateDate; }
        }

        /**
         * <summary>
         * フォローリクエストを承認制にしているか
         * </summary>
         */
        public bool IsProtected{ get;set; }

        /**
         * <summary>
         * 作成日時
         * </summary>
         */
        public DateTime CreationDate { 
            get{
                // creationDate holds the text form; the setter writes ToString in the current
                // culture, and the getter parses it back the same way or gives the current time
                // when unset.
                return creationDate == null ? DateTime.Now : DateTime.Parse (creationDate);
            }
            set { 
                creationDate = value.ToString (); 
            }
        }

        /**
         * <summary>
         * ユーザーのアイコンデータ
         * </summary>
         */
        public UserIconData UserIcon { get;set; }

        public string AssetName {
            get;
            set;
        }
    }
}
