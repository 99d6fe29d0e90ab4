/*
 * Builds a small 2×2 display of a weapon's materia pits from atlas sprites and icons, all parented
 * under one root GameObject. setWeapon stores the weapon and rebuilds through createView, which
 * always calls destroyView first, so it can be called repeatedly. Each pit gets a slot sprite,
 * then a lock sprite, the equipped materia's icon or nothing, plus an optional percentage label.
 * Link sprites between pit pairs follow the weapon's connection kind. getGameObject exposes the
 * root so callers can place it, and it stays null until a weapon is set.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;
using Utility = Rebirth1.Custom.Utility;

namespace Rebirth1.Custom
{
    public class cMateriaMount
    {
        public const float MateriaScale = 0.38f;        //エディタ画面の のの実際の見た目に近づくように調整
        private GameObject m_Parent;
        /// <summary>
        /// Slot sprites indexed by pit, reallocated to the weapon's max pit count on each rebuild.
        /// </summary>
        private GameObject[] m_Pits;
        /// <summary>
        /// Per-pit lock sprite or materia icon; stays null for an available pit that holds no
        /// materia.
        /// </summary>
        private GameObject[] m_Materias;
        /// <summary>
        /// Per-pit ratio labels; null where the weapon reports a ratio of zero or less.
        /// </summary>
        private GameObject[] m_Ratios;
        /// <summary>
        /// Link sprite between pits 0 and 1; null unless the connection kind asks for it.
        /// </summary>
        private GameObject m_1stLink;
        /// <summary>
        /// Link sprite between pits 2 and 3; null unless the connection kind asks for it.
        /// </summary>
        private GameObject m_2ndLink;

        private cWeapon m_Weapon;


        public cMateriaMount()
        {
        }

        public void setWeapon( cWeapon weapon )
        {
            m_Weapon = weapon;
            createView();
        }


        /// <summary>
        /// Rebuilds everything from m_Weapon; with no weapon it only clears the old view, so
        /// getGameObject then returns null.
        /// </summary>
        public void createView()
        {
            destroyView();
            if ( m_Weapon == null )
            {
                return;
            }

            m_Parent    = new GameObject( "cMateriaMount" );
            cLayout.SetPosition( m_Parent.transform, eLayout.LEFT, 0, 0, 0 );

            //箱
            //mt_slot1 70.68x75.81
            //mt_slot2 35.34x32.39
            int maxPitNumber        = m_Weapon.getMaxPitNumber();
            int availablePitNumber  = m_Weapon.getAvailablePitNumber();
            // The loop indexes pitPositions by pit number, so getMaxPitNumber must not exceed its
            // four entries or pitPositions[i] throws IndexOutOfRangeException.
            m_Pits      = new GameObject[ maxPitNumber ];
            m_Materias  = new GameObject[ maxPitNumber ];
            m_Ratios    = new GameObject[ maxPitNumber ];

            //箱の左上座標
            Vector3[]   pitPositions = new Vector3[]
            {
                new Vector3( 0.0f, 0.0f, -1),
                new Vector3( 70.68f, 0.0f, -1),
                new Vector3( 0.0f, 75.81f, -1),
                new Vector3( 70.68f, 75.81f, -1),
            };
            cTextObj    ratioTextObj    = new cTextObj( new cTextObjParam(){ fontSize=18 } );

            for( int i=0; i<maxPitNumber; i++ )
            {
                m_Pits[i]   = cChaseDuelAtlas.instance.GenerateObj( "mt_slot1", eOriginIs.LEFT_TOP, 0, 0, false );

                // The slot is offset one unit along z from the icon placed at the same corner, so
                // the slot and the icon don't share a depth.
                Utility.set2D( m_Pits[i], eLayout.LEFT, pitPositions[i]+new Vector3(0,0,1), Vector3.one*MateriaScale, m_Parent );

                // Pits from availablePitNumber up to the max are locked; for example, max 4 with 2
                // available locks pits 2 and 3.
                if( i >= availablePitNumber )
                {
                    //使用できない箱
                    m_Materias[i]   = cChaseDuelAtlas.instance.GenerateObj( "mt_lock", eOriginIs.LEFT_TOP, 0, 0, false );
                    Utility.set2D( m_Materias[i], eLayout.LEFT, pitPositions[i], Vector3.one*MateriaScale, m_Parent );
                }
                else    //使用できるマテリア箱
                {
                    //マテリア取得
                    cMateria materia    = m_Weapon.getMateria( i );
                    if( materia != null )
                    {
                        //マテリア生成
                        m_Materias[i]   = cIconManager.GenerateObj( materia.getID(), eOriginIs.LEFT_TOP );
                        Utility.set2D( m_Materias[i], eLayout.LEFT, pitPositions[i], Vector3.one*MateriaScale, m_Parent );
                    }
                }
                //マテリアによる攻撃率
                float ratio = m_Weapon.getMateriaRatio( i );
                if( ratio > 0 )
                {
                    //マテリア攻撃率テキス(xx%)作成
                    string  text    = ((int)(ratio*100.0f)).ToString() + "%";
                    m_Ratios[i] = ratioTextObj.GenerateObj( text, eOriginIs.CENTER_TOP );
                    Utility.set2D(
                        m_Ratios[i],
                        eLayout.LEFT,
                        pitPositions[i] + new Vector3( 21.66f, 47.32f, 0 ),
                        Vector3.one,
                        m_Parent );
                }
            }

            // Connection kinds not listed here leave both links null, so no link is drawn.
            switch( m_Weapon.getConnect() )
            {
            case eMateriaConnect.OnePairA:  //0-->1
                m_1stLink = cChaseDuelAtlas.instance.GenerateObj( "mt_slot2", eOriginIs.LEFT_TOP, 0, 0, false );
                break;

            case eMateriaConnect.OnePairB:  //2-->3
                m_2ndLink = cChaseDuelAtlas.instance.GenerateObj( "mt_slot2", eOriginIs.LEFT_TOP, 0, 0, false );
                break;

            case eMateriaConnect.TwoPairs:  //0-->1 and 2-->3
                m_1stLink = cChaseDuelAtlas.instance.GenerateObj( "mt_slot2", eOriginIs.LEFT_TOP, 0, 0, false );
                m_2ndLink = cChaseDuelAtlas.instance.GenerateObj( "mt_slot2", eOriginIs.LEFT_TOP, 0, 0, false );
                break;
            }

            //LINK位置決定
            //連続していないマテリアはLINKを表示しない
            Vector3 firstLinkPosition=new Vector3( pitPositions[0].x+34.20f, 0, 0);
            // Both links sit 34.20 right of the left column; the second one moves down to the row
            // of pits 2 and 3.
            Vector3 secondLinkPosition=new Vector3( pitPositions[0].x+34.20f, pitPositions[2].y, 0 );

            if( m_1stLink != null )
            {
                Utility.set2D( m_1stLink, eLayout.LEFT, firstLinkPosition, Vector3.one*MateriaScale, m_Parent );
            }
            if( m_2ndLink != null )
            {
                Utility.set2D( m_2ndLink, eLayout.LEFT, secondLinkPosition, Vector3.one*MateriaScale, m_Parent );
            }
        }


        /// <summary>
        /// Each array is null-checked, so calling this before any createView, or twice in a row,
        /// does nothing extra. The arrays are dropped so the next createView sizes them afresh.
        /// </summary>
        public void destroyView()
        {
            if( m_Pits != null )
            {
                for( int i=0; i<m_Pits.Length; i++ )
                {
                    Utility.destroy( ref m_Pits[i] );
                }
                m_Pits  = null;
            }

            if( m_Materias != null )
            {
                for( int i=0; i<m_Materias.Length; i++ )
                {
                    Utility.destroy( ref m_Materias[i] );
                }
                m_Materias  = null;
            }
            if( m_Ratios != null )
            {
                for( int i=0; i<m_Ratios.Length; i++ )
                {
                    Utility.destroy( ref m_Ratios[i] );
                }
                m_Ratios    = null;
            }

            Utility.destroy( ref m_1stLink );
            Utility.destroy( ref m_2ndLink );
            Utility.destroy( ref m_Parent );
        }
        public GameObject getGameObject()
        {
            return m_Parent;
        }


    }
}
