/*
 * Holds per-enemy damage multipliers granted by equipment and looks them up by boss or chase-enemy
 * id. The static getItems overloads turn weapon or bike model entries into cItem records: each
 * asset name is resolved through cIconManager.GetIconId, only BOSS and ENEMY icons are kept, and
 * each percentage is divided by 100. The main constructor accepts the items only while server time
 * lies inside [start, end], otherwise the set is empty. When nothing matches, a lookup returns the
 * neutral multiplier 1.0.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Sys;

namespace Rebirth1.GM
{
    /// <summary>
    /// Equip効果で使用する、アンチエネミーをまとめたクラス.
    /// </summary>
    public class cAntiEnemies
    {
        public cAntiEnemies()
        {
            // Starting from an empty array lets getAntiValue loop without a null check.
            setEmpty();
        }

        public cAntiEnemies(cItem[] _items, DateTime start, DateTime end)
        {
            // The window uses server time from the gv singleton and includes both ends, so now ==
            // end still counts.
            DateTime now = UniqueComponent<gv>.Instance.Now.ServerTime;
            if (start <= now && end >= now)
            {
                // ここでフィルタ
                items = _items;
            }
            else
            {
                setEmpty();
            }
        }

        /// <summary>
        /// The private setter means only the constructors replace the item set.
        /// </summary>
        public cItem[] items
        {
            get;
            private set;
        }

        public float getAntiValue(eDuelBoss boss)
        {
            // Boss ids and chase-enemy ids share one int range; the isBoss flag keeps them apart,
            // so boss 3 and enemy 3 are different entries.
            return getAntiValue(true, (int)boss);
        }

        public float getAntiValue(eChaseEnemy enemy)
        {
            return getAntiValue(false, (int)enemy);
        }

        public float getAntiValue(bool isBoss, int id)
        {
            // A linear scan where the first match wins, so later duplicates for the same id are
            // ignored; with no match, or no items, the result is 1.0.
            for (int i = 0; i < items.Length; ++i)
            {
                cItem item = items[i];
                if ( (item.isBoss == isBoss) && (item.id == id) )
                {
                    return item.value;
                }
            }
            return 1.0f;
        }

        private void setEmpty()
        {
            items = new cItem[0];
        }

        public static cItem[] getItems(List<Rebirth1.Model.Weapon.AntiEnemy> antiEnemy)
        {
            // A null list yields an empty array rather than null.
            if (antiEnemy == null)
            {
                return new cItem[0];
            }
            List<cItem> items = new List<cItem>();
            for (int i = 0; i < antiEnemy.Count; ++i)
            {
                Rebirth1.Model.Weapon.AntiEnemy modelItem = antiEnemy[i];

                eIcon type;
                int id;
                // Names that GetIconId cannot resolve, or that resolve to other icon types, are
                // dropped silently.
                if (cIconManager.GetIconId(modelItem.AntiEnemyAssetName, out type, out id))
                {
                    switch (type)
                    {
                        case eIcon.BOSS:
                        case eIcon.ENEMY:
                            {
                                cItem item = new cItem();
                                // Converts a percentage to a multiplier, e.g. an AntiEnemyValue of
                                // 150 becomes 1.5f.
                                item.value = (float)modelItem.AntiEnemyValue / 100.0f;
                                item.isBoss = (type == eIcon.BOSS);
                                item.id = id;
                                items.Add(item);
                            }
                            break;
                    }
                }
            }

            return items.ToArray();
        }

        public static cItem[] getItems(List<Rebirth1.Model.Bike.AntiEnemy> antiEnemy)
        {
            // Same conversion as the weapon overload, applied to the bike model's entry type.
            if (antiEnemy == null)
            {
                return new cItem[0];
            }
            List<cItem> items = new List<cItem>();
            for (int i = 0; i < antiEnemy.Count; ++i)
            {
                Rebirth1.Model.Bike.AntiEnemy modelItem = antiEnemy[i];

                eIcon type;
                int id;
                if (cIconManager.GetIconId(modelItem.AntiEnemyAssetName, out type, out id))
                {
                    switch (type)
                    {
                        case eIcon.BOSS:
                        case eIcon.ENEMY:
                            {
                                cItem item = new cItem();
                                item.value = (float)modelItem.AntiEnemyValue / 100.0f;
                                item.isBoss = (type == eIcon.BOSS);
                                item.id = id;
                                items.Add(item);
                            }
                            break;
                    }
                }
            }

            return items.ToArray();
        }
        
        /// <summary>
        /// アンチエネミー値のためのアイテムデータ.
        /// </summary>
        public class cItem
        {
            public cItem()
            {
            }

            public bool isBoss
            {
                get;
                set;
            }

            public int id
            {
                get;
                set;
            }

            public float value
            {
                get;
                set;
            }
        }
    }
}
