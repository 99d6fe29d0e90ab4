/*
 * Wraps one duel character: its scene object with character and bike children, battle parameters,
 * prefab union, slot count and per-element ratios, plus option data cached from the object's
 * children. Common.initializeScene creates the battlers and hands each its object through
 * setGameObject, which also refreshes the cached option data. playAnimationExtension plays a named
 * clip on both children where it exists, restarts sound-effect animation and forwards the name to
 * option models.
 */
using UnityEngine;
using System;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    public class cBattler
    {
        private GameObject m_GameObject;                                //デモに登場するプレイヤー、エネミー等の３Ｄオブジェクト
        private cBattlePlayerParam m_BattleParam;                       //プレイヤー、エネミー等のステータス（攻撃力、防御力など）
        private string m_Name;                                          //プレイヤー、エネミー等の名前
        private cDuelPrefabUnion m_Union;                               //プレイヤー、エネミー等の現在装着しているアイテムの管理番号
        private int m_SlotRealNumber = 1;                               //データによる所持スロット数
        /// <summary>
        /// One ratio per value of GameEnum.Element, indexed by the enum's integer value.
        /// </summary>
        private float[] m_ElementRatio = new float[System.Enum.GetValues(typeof(GameEnum.Element)).Length];      //属性の相性

        private mbDuelOptionData m_OptionData;                         //オプション情報


        public cBattler()
        {
        }

        public GameObject getGameObject()
        {
            return m_GameObject;
        }

        public GameObject getHumanObject()
        {
            if (m_GameObject == null)
            {
                return null;
            }

            //キャラ
            Transform human_transform = m_GameObject.transform.FindChild("character");
            if (human_transform != null)
            {
                return human_transform.gameObject;
            }

            return null;
        }

        public GameObject getBikeObject()
        {
            if (m_GameObject == null)
            {
                return null;
            }

            //バイク
            Transform bike_transform = m_GameObject.transform.FindChild("bike");
            if (bike_transform != null)
            {
                return bike_transform.gameObject;
            }

            return null;
        }

        public void setGameObject(GameObject game_object)
        {
            m_GameObject = game_object;
            // Option data is cached here, so a component added to the object later is not seen
            // until setGameObject is called again.
            initializeOption();
        }

        public void playAnimation(eDemoLabel label)
        {
            // The enum's name is used as the clip name.
            playAnimationExtension(label.ToString());
        }



        public void playAnimationExtension(string anime_name)
        {
            GameObject human_object = getHumanObject();
            bool human_flag = false;
            // A clip is played only when the child has an Animation component holding a clip of
            // that name; otherwise the miss is logged and the remaining steps still run.
            if (human_object != null && human_object.animation != null)
            {
                AnimationClip clip = human_object.animation.GetClip(anime_name);
                if (clip != null)
                {
                    human_object.animation.Play(anime_name);

                    human_flag = true;
                }
            }
            if (!human_flag)
            {
                Logger.info(anime_name + ": human not playable");
            }

            GameObject bike_object = getBikeObject();
            bool bike_flag = false;
            if (bike_object != null && bike_object.animation != null)
            {
                AnimationClip clip = bike_object.animation.GetClip(anime_name);
                if (clip != null)
                {
                    bike_object.animation.Play(anime_name);
                    bike_flag = true;
                }
            }
            if (!bike_flag)
            {
                Logger.info(anime_name + ": bike not playable");
            }

            //SE
            mbSePlayerManager manager = getGameObject().GetComponentInChildren<mbSePlayerManager>();
            if (manager != null)
            {
                manager.stopSeAnimation(string.Empty);
                manager.playSeAnimationExtension(anime_name);
            }

            mbDuelOptionModelUser optionModelUser = getGameObject().GetComponentInChildren<mbDuelOptionModelUser>();
            if (optionModelUser != null)
            {
                optionModelUser.startLabelExtension(anime_name);
            }
        }
        /// <summary>
        /// 属性相性値を出す
        /// </summary>
        /// <param name="element">属性属性</param>
        public float getElementRatio(GameEnum.Element element)
        {
            // An out-of-range element falls back to index 0, so a value of -1 returns the first
            // ratio.
            if ((int)element < 0 ||
                 (int)element >= System.Enum.GetValues(typeof(GameEnum.Element)).Length)
            {
                element = 0;
            }
            return m_ElementRatio[(int)element];
        }

        public cBattlePlayerParam BattleParam
        {
            get { return m_BattleParam; }
            set { m_BattleParam = value; }
        }

        public int getSlotRealNumber()
        {
            return m_SlotRealNumber;
        }

        public void setSlotRealNumber(int number)
        {
            m_SlotRealNumber = number;
        }

        public string getName()
        {
            return m_Name;
        }

        public void setUnion(cDuelPrefabUnion union)
        {
            m_Union = union;
        }

        public cDuelPrefabUnion getUnion()
        {
            return m_Union;
        }

        /// <summary>
        /// 状態をチェック
        /// </summary>
        public bool isNull()
        {
            // Counts as empty when any piece is missing: no union, a union that isValid rejects,
            // no object, or no character child.
            if (m_Union == null)
            {
                return true;
            }
            if (m_Union.isValid() == false)
            {
                return true;
            }
            if (m_GameObject == null)
            {
                return true;
            }
            if (getHumanObject() == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// VIP フラグ
        /// </summary>
        public bool isVip()
        {
            if (m_Union == null)
            {
                return false;
            }
            return m_Union.isVip();
        }


        public void destroy()
        {
            if (m_GameObject != null)
            {
                // Only the object and battle parameters are released; the union and the cached
                // option data reference remain.
                UnityEngine.Object.Destroy(m_GameObject);
                m_GameObject = null;
            }

            m_BattleParam = null;
        }

        private void initializeOption()
        {
            if (m_GameObject == null)
            {
                m_OptionData = null;
                return;
            }

            m_OptionData = m_GameObject.GetComponentInChildren<mbDuelOptionData>();
        }

        //逃げられるかどうかのフラグ
        public bool isSpecialEscape()
        {
            if (m_OptionData == null)
            {
                return false;
            }

            // Escape is enabled whenever getValue returns non-null for EnableEscapeScene, whatever
            // that value is.
            string param = m_OptionData.getValue(eDuelOption.EnableEscapeScene);
            return (param != null);
        }

        public void playFinishVoice()
        {
            if (m_OptionData == null)
            {
                return;
            }

            // Nothing plays when there is no option data or no finish voice clip.
            AudioClip clip = m_OptionData.getFinishVoice();
            if (clip != null)
            {
                cVoice.Play(clip);
            }
        }
    }
}
