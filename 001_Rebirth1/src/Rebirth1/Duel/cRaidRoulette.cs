/*
 * Coroutine that claims the reward for the selected running raid and then moves to the roulette
 * scene. It sends the request, waits one frame at a time for the listener, and repeats while the
 * listener asks for a retry. After the loop it stops on cancel, requests the title scene on any
 * other failure, or sets up roulette data and icons. It then changes to the Roulette scene with
 * the main menu as the next scene and raid history as the return menu.
 */
using System;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Network;
using Rebirth1.Sys;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = System.Random;

namespace Rebirth1.Duel
{
    public class cRaidRoulette
    {
        public static IEnumerator Sequence()
        {
            string raid_id = UniqueComponent<gv>.Instance.SelectedRunningRaidData.UserRaidId;

            cRaidRewardListener listener = null;
            bool retry = true;
            while (retry)
            {
                UniqueComponent<NowLoading>.Instance.show();

                // A fresh listener for each attempt keeps flags from a failed attempt from
                // carrying over.
                listener = new cRaidRewardListener();
            
                RequestHelper.addRaidReward(listener, raid_id);
                while (!listener.IsEnd)
                {
                    yield return null;
                }

                if (!listener.IsSuccess)
                {
                    UniqueComponent<NowLoading>.Instance.hide();

                    // After a failure it waits until the message box is no longer active, so the
                    // retry flag is read only after the error dialog closes.
                    if (UniqueComponent<MessageBox>.Instance != null)
                    {
                        while (UniqueComponent<MessageBox>.Instance.isActiveAndEnabled)
                        {
                            yield return null;
                        }
                    }
                }
                // A success leaves IsRetry false, so the loop ends.
                retry = listener.IsRetry;
            }

            //エラー時キャンセル
            if (listener.IsCancel)
            {
                yield break;
            }

            // Failure stops here after the title scene change is requested.
            if (!listener.IsSuccess)
            {
                Logger.error("addRaidReward error! " + listener.ErrorCode);

                MenuHelper.changeSceneTitle();
                yield break;
            }

            cMissionStartBridge.setUICommonCameraDepth();

            // ルーレット画面の準備
            mbRouletteManager.RouletteData = listener.RouletteData;

            // アイコン取得
            mbRouletteManager.loadIcons();
            // Waits for icon loading to finish before the fade and scene change.
            while (cIconManager.IsLoading())
            {
                yield return null;
            }

            string next_scene = "CCS_MainMenu";
            mbRouletteManager.NextScene = next_scene;

            cScreen.FadeSet(1.0f);
            // Sets the menu to return to, then changes to the Roulette scene.
            UniqueComponent<gv>.Instance.ReturnMenu = "Menu_Mission_RaidHistory";
            cSceneManager.ChangeScene("Roulette", false, false);
        }
    }
}
