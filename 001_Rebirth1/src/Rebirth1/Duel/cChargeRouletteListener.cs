/*
 * Records the outcome of a charge roulette request that arrives through IEventListener callbacks,
 * so a caller can poll IsEnd and then read the result. On success it keeps the raw response and
 * converts its pocket entries into a cRouletteData grid of ten pockets holding up to three reward
 * items each. On failure it stores the error code and either shows a not-started message and sets
 * ReturnToMenu (code 256) or hands the code to the common error handler, which may set IsRetry.
 * getItemName turns the hit pocket into display text, and debugSet sets the flags without a
 * request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Network;
using static Rebirth1.Network.RouletteListener;
using Rebirth1.Model;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    //ルーレット情報記録用リスナー
    public class cChargeRouletteListener : IEventListener
    {
        public cChargeRouletteListener()
        {
            this.IsEnd = false;
            this.IsSuccess = false;

            this.RouletteData = null;

            this.RouletteResponse = null;
            this.IsRetry = false;
            ReturnToMenu = false;
        }

        public bool IsEnd { get; private set; }
        public bool IsSuccess { get; private set; }
        /// <summary>
        /// Not set by the constructor, so it stays 0 until a failure callback or a failing debugSet
        /// assigns it.
        /// </summary>
        public int ErrorCode { get; private set; }
        public bool ReturnToMenu { get; private set; }

        public cRouletteData RouletteData { get; private set; }

        public RouletteResponse RouletteResponse { get; private set; }
        /// <summary>
        /// Yields 0 before any response arrives, and 0 is also a valid pocket index, so check
        /// IsSuccess before relying on it.
        /// </summary>
        public int HitPocket { get { return (RouletteResponse == null) ? 0 : (int)RouletteResponse.HitPocket; } }

        public bool IsRetry { get; private set; }


        /// <summary>
        /// Returns null when the response is null or has a pocket count outside 10 to 30. Otherwise
        /// each entry becomes a reward item placed in the first free slot of its pocket's row, and
        /// each row is then shrunk to the items it actually holds.
        /// </summary>
        private cRouletteData convertRouletteResponse2RouletteData(RouletteResponse response)
        {
            if (response == null)
            {
                Logger.error("RouletteResponse is null");
                return null;
            }

            cRouletteData _return_data = new cRouletteData();

            List<RouletteResponse.RoulettePocket> _respons_data = response.RoulettePockets;

            // Ten pockets of at most three items allow 10 to 30 entries: 25 entries pass, while 9
            // or 31 are rejected and the method returns null.
            if (_respons_data.Count < 10 || _respons_data.Count > 30)
            {
                Logger.error("RouletteResponse.RoulettePockets.Count is " + _respons_data.Count);
                return null;
            }

            _return_data.ChargeItems = new cRewardItem[10][];
            for (int i = 0; i < 10; ++i)
            {
                _return_data.ChargeItems[i] = new cRewardItem[3];
            }

            for (int i = 0; i < _respons_data.Count; ++i)
            {
                RouletteResponse.RoulettePocket _pocket_data = _respons_data[i];

                // The anti-enemy mark is on only while the current server time lies inside the
                // entry's window, with both ends inclusive.
                bool _is_anti_enemy = (UniqueComponent<gv>.Instance.Now.ServerTime >= _pocket_data.AntiEnemyStartDate &&
                                       UniqueComponent<gv>.Instance.Now.ServerTime <= _pocket_data.AntiEnemyEndDate) ? true : false;

                cRewardItem _pocket_item = cMissionEndBridge.ToRewardItem(
                                                                            _pocket_data.ItemId,
                                                                            _pocket_data.Type,
                                                                            default(GameEnum.ItemUseType),
                                                                            _pocket_data.Rarity,
                                                                            _pocket_data.Count,
                                                                            _pocket_data.Level,
                                                                            _pocket_data.CompositionCount,
                                                                            _is_anti_enemy,
                                                                            _pocket_data.IconBackground);

                // The name key is kept next to the localized text, so the raw key is still
                // available after localization.
                _pocket_item.NameKey = _pocket_data.Name;
                _pocket_item.Name = Localization.Get(_pocket_item.NameKey);

                // Entries for the same pocket fill its row front to back. With four entries for
                // pocket 4, the first three take slots 0 to 2, and the fourth finds no null slot,
                // so the loop ends without storing it.
                int _pocket_index = (int)_pocket_data.Pocket;

                for (int j = 0; j < _return_data.ChargeItems[_pocket_index].Length; ++j)
                {
                    if (_return_data.ChargeItems[_pocket_index][j] == null)
                    {
                        _return_data.ChargeItems[_pocket_index][j] = _pocket_item;
                        break;
                    }
                }
            }

            //配列の長さを変更
            for (int i = 0; i < 10; ++i)
            {
                // Slots are filled front to back, so any nulls sit at the end of the row and
                // trimming them keeps exactly the placed items.
                int _null_count = 0;

                for (int j = 0; j < _return_data.ChargeItems[i].Length; ++j)
                {
                    if (_return_data.ChargeItems[i][j] == null)
                    {
                        _null_count++;
                    }
                }

                // This is true only when the null count is above zero. A row with two items has
                // one null and is resized to length 2, and a pocket with no entries becomes an
                // empty array.
                if (_return_data.ChargeItems[i].Length > _return_data.ChargeItems[i].Length - _null_count)
                {
                    Array.Resize<cRewardItem>(ref _return_data.ChargeItems[i], _return_data.ChargeItems[i].Length - _null_count);
                }
            }

            // Both the lottery index and the only stoppable index come from the server's hit
            // pocket, so the roulette can stop only on the pocket the server chose.
            _return_data.LotteryIndex = (int)response.HitPocket ;
            _return_data.StoppableIndexes = new long[]{response.HitPocket};

            return _return_data;
        }

        /// <summary>
        /// Returns a default message when there is no data, including when conversion returned
        /// null. A non-empty server roulette name comes next. Otherwise it joins the hit pocket's
        /// items with newlines.
        /// </summary>
        public string getItemName()
        {
            if (RouletteData == null || RouletteResponse == null)
            {
                return Localization.Get("Message_ChargeRoulette_ItemGetDefault");
            }

            if (!String.IsNullOrEmpty(RouletteResponse.HitRouletteName))
            {
                return Localization.Get(RouletteResponse.HitRouletteName);
            }

            string _return_text = string.Empty;

            for (int i = 0; i < RouletteData.ChargeItems[(int)RouletteResponse.HitPocket].Length; ++i)
            {
                cRewardItem _item = RouletteData.ChargeItems[(int)RouletteResponse.HitPocket][i];

                string _text = _item.getName();

                // Gil puts the amount before the name, and other items add "×N" only when the
                // count is above 1. A pocket holding 500 Gil and three of one item gives "500"
                // plus the Gil name, then a newline, then the item name followed by "×3".
                if (_item.Type == eRewardType.Gil)
                {
                    _text = _item.Number + _text;
                }
                else if(_item.Number > 1)
                {
                    _text += "×" + _item.Number;
                }

                if (i == 0)
                {
                    _return_text = _text;
                }
                else
                {
                    _return_text += "\n" + _text;
                }
            }

            return _return_text;
        }


        /// <summary>
        /// Success is flagged even when conversion yields null, so readers still need to check
        /// RouletteData for null.
        /// </summary>
        void IEventListener.onRoulette(RouletteResponse response)
        {
            this.IsEnd = true;
            this.IsSuccess = true;

            this.RouletteResponse = response;

            this.RouletteData = convertRouletteResponse2RouletteData(response);
        }

        void IEventListener.onRouletteFailed(int errorCode)
        {
            this.IsEnd = true;
            this.IsSuccess = false;
            this.ErrorCode = errorCode;

            // Code 256 opens an OK-only message with no click handler and sets ReturnToMenu.
            // IsRetry stays false, so no retry follows.
            if (errorCode == 256)
            {
                string _message = Localization.Get("Error_ChargeRoulette_NotStart");
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), _message, MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
                this.ReturnToMenu = true;
            }
            else
            {
                // エラー時共通処理
                MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
                {
                    if (type == CommonErrorHelper.Type.Retry)
                    {
                        IsRetry = true;
                    }
                });
            }
        }


        //デバッグ用、データ設定
        public void debugSet(bool success)
        {
            this.IsEnd = true;
            this.IsSuccess = success;

            if (!this.IsSuccess)
            {
                // Random.Range with int bounds excludes the maximum, so one of five codes is
                // picked. It only assigns ErrorCode: no message box opens, and ReturnToMenu and
                // IsRetry keep their values.
                int _random = UnityEngine.Random.Range(0, 5);

                switch (_random)
                {
                    case 0:
                        ErrorCode = 39;
                        break;

                    case 1:
                        ErrorCode = 256;
                        break;

                    case 2:
                        ErrorCode = 257;
                        break;

                    case 3:
                        ErrorCode = 1;
                        break;

                    default:
                        ErrorCode = 225;
                        break;
                }
            }
        }
    }
}
