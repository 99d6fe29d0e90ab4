/*
 * Keeps an ordered list of owned weapons in a fixed array, where m_Number is the count of filled
 * slots starting at index 0. Adding a weapon whose id has not been seen before marks it New and
 * raises NewSign, and removing one compacts the array so the order is kept.
 */
using UnityEngine;

namespace Rebirth1.GM
{
    public class   cWeaponBox
    {
        public  const int           BOX_MAX_SIZE = 1024;
        /// <summary>
        /// Logical capacity used by isFull and by the result of addWeapon, separate from the
        /// physical BOX_MAX_SIZE array.
        /// </summary>
        private       int           m_BoxSize    = 100;
        private       int           m_Number;
        /// <summary>
        /// Records which weapon ids have already been received, indexed by (int)eWeapon.
        /// </summary>
        private       bool[]        m_Gottens    = new bool[ 256 ];
        public        bool          NewSign;
        private       cWeapon[]     m_Box        = new cWeapon[ BOX_MAX_SIZE ];

        public cWeaponBox()
        {
            m_Gottens[ 1 ] = true;
        }

        public int    getBoxSize() { return m_BoxSize; }
        public cWeapon getWeapon(int index)
        {
            if (index < 0 || index >= m_Number) return null;
            return m_Box[index];
        }
        public int    getNumber()  { return m_Number;  }
        
        public bool   addWeapon( cWeapon weapon )
        {
            // A null weapon is ignored and reported as success.
            if( weapon == null ) return true;

            if( !m_Gottens[ (int)weapon.getID() ] ) {
                weapon.setFlag( eMateriaFlag.New,true );
                m_Gottens[ (int)weapon.getID() ] = true;
                NewSign = true;
            }

            // The weapon is stored even when this pushes the count past m_BoxSize; a false result
            // only reports that the count now exceeds it.
            m_Box[ m_Number++ ] = weapon;

            return  ( m_Number <= m_BoxSize );
        }

        public bool   removeWeapon( cWeapon weapon )
        {
            if( weapon == null ) return false;

            int  del = -1;
            for( int i=0;i < m_Number;i++ ) {
                if( m_Box[i] == weapon ) {
                    del = i;
                    break;
                }
            }
            if( del < 0 ) return false;

            // Shifts later entries left by one so the list stays contiguous and ordered, then
            // clears the freed last slot.
            for( int i = del+1; i < m_Number; i++ ) m_Box[ i-1 ] = m_Box[i];

            m_Box[ --m_Number ] = null;

            return true;
        }

        public bool   deleteWeapon( cWeapon weapon )
        {
            if( weapon == null ) return false;

            if( removeWeapon( weapon ) ) {
                return true;
            }

            return false;
        }

        public bool   isFull()
        {
            return( m_Number >= m_BoxSize );
        }
        public bool   checkHave( eWeapon id )
        {
            for( int i= 0;i < m_Number; i++ )
            {
                if( m_Box[ i ] == null ) continue;

                if( m_Box[ i ].getID() == id ) return true;
            }

            return false;
        }
    }
}
