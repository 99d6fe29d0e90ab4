/*
 * Holds up to five materia in a fixed array and adds up their HP. addMateria and removeMateria
 * keep the filled entries packed at the front, and m_Number counts them; isFull, isIn and the
 * removal search read only that count. setMateria writes any of the five slots directly and leaves
 * m_Number unchanged. getHpSum and getMateria look at all five slots.
 */
namespace Rebirth1.GM
{
    public class cMateriaDeck
    {
        public const int MATERIA_NUMBER = 5;
        /// <summary>
        /// Counts the packed entries starting at slot 0; only addMateria, removeMateria and
        /// removeAll change it.
        /// </summary>
        private int m_Number;   // 格納数
        private cMateria[] m_Array = new cMateria[MATERIA_NUMBER];

        public cMateriaDeck()
        {
        }

        //------------------------------------
        // データの取得
        //------------------------------------

        // HP計算
        public long getHpSum()
        {
            // The total is a long. Empty slots are skipped, so an empty deck returns 0.
            long hp_sum = 0;
            for (int i = 0; i < MATERIA_NUMBER; i++)
            {
                cMateria materia = getMateria(i);
                if (materia != null)
                {
                    hp_sum += materia.getHp();
                }
            }
            return hp_sum;
        }


        //------------------------------------
        // 個別データ取得
        //------------------------------------
        public cMateria getMateria(int index)
        {
            // An out-of-range index gives null rather than throwing, so a bad index looks the same
            // as an empty slot.
            if (index < 0) return null;
            if (index >= MATERIA_NUMBER) return null;
            return m_Array[index];
        }


        //------------------------------------
        // データのセット
        //------------------------------------

        // 個別に入れ替える
        public bool setMateria(int index, cMateria materia)
        {
            if (index < 0)
            {
                return false;
            }
            if (index >= MATERIA_NUMBER)
            {
                return false;
            }
            m_Array[index] = materia;
            return true;
        }

        // 満杯かどうかを取得
        public bool isFull()
        {
            return (m_Number == MATERIA_NUMBER);
        }

        // マテリアを追加
        public bool addMateria(cMateria materia)
        {
            if (materia == null) return false;
            if (m_Number >= MATERIA_NUMBER)
            {
                return false;
            }
            // Stores the materia in the first free packed slot and then bumps the count: with
            // three held, the new one goes to slot 3 and m_Number becomes 4.
            m_Array[m_Number++] = materia;
            // フラグの整理
            materia.setFlag(eMateriaFlag.New, false);
            materia.setFlag(eMateriaFlag.Equip, true);
            return true;
        }

        // マテリアを外す
        public bool removeMateria(cMateria materia)
        {
            if (materia == null) return false;
            int search = -1;
            for (int i = 0; i < m_Number; i++)
            {
                if (m_Array[i] == materia)
                {
                    search = i;
                    break;
                }
            }
            // 見つからないので、除去する必要なし
            if (search < 0)
            {
                return false;
            }
            // 空洞を詰める
            for (int i = (search + 1); i < m_Number; i++)
            {
                m_Array[i - 1] = m_Array[i];
            }
            m_Array[--m_Number] = null;
            return true;
        }

        // すべてをリセットする
        public void removeAll()
        {
            // Clears all five slots, not just the first m_Number, so entries placed by setMateria
            // are dropped too.
            for (int i = 0; i < MATERIA_NUMBER; i++)
            {
                m_Array[i] = null;
            }
            m_Number = 0;
        }

        // 所持しているかどうか
        public bool isIn(cMateria materia)
        {
            if (materia == null) return false;
            // Only the packed range is searched.
            for (int i = 0; i < m_Number; i++)
            {
                if (m_Array[i] == materia)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
