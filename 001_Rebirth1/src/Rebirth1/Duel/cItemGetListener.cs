/*
 * Records the result of a get-item request for polling: both callbacks set IsEnd, success keeps
 * the returned item, and a failure or a count of zero or below leaves GetItem null.
 */
using System;
using UnityEngine;
using Rebirth1.Network;
using static Rebirth1.Network.GetItemListener;
using Rebirth1.Model;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    //アイテム取得情報記録リスナー
    public class cItemGetListener : IEventListener
    {
        public cItemGetListener()
        {
            this.IsEnd = false;
            this.IsSuccess = false;
            this.IsRetry = false;
            this.GetItem = null;
        }

        public bool IsEnd { get; private set; }
        public bool IsSuccess { get; private set; }
        public int ErrorCode { get; private set; }

        public bool IsRetry { get; private set; }
        public Item GetItem { get; private set; }


        /// <summary>
        /// IsSuccess is true even when GetItem ends up null, so a success can still mean the item
        /// is not held.
        /// </summary>
        public void onGetItem(Item result)
        {
            this.IsEnd = true;
            this.IsSuccess = true;
            this.GetItem = result;
            // フロント仕様で 0 は所持していないとされているため、null
            if (result != null && result.Count <= 0)
                this.GetItem = null;
        }

        /// <summary>
        /// The failure callback receives no error code, so ErrorCode and IsRetry keep their initial
        /// values.
        /// </summary>
        public void onGetItemFailed()
        {
            this.IsEnd = true;
            this.IsSuccess = false;
            this.GetItem = null;
        }
    }
}
