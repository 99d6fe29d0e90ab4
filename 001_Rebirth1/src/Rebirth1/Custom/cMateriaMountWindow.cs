/*
 * Shows a weapon's materia pits as one row of four slots inside a window, and lets the caller swap
 * materia in a working copy before writing it back. setWeapon copies the weapon's materia into
 * m_CandidateMaterias, finds the first empty usable pit and then builds the view. That order
 * matters because both searchEmptyPit and createView read the copy. setMateria changes the copy
 * and replaces one pit's visual in place, while the weapon itself stays unchanged until
 * storeMateriaPits writes every entry back. getMateriaIndex and getNextIndex let the caller locate
 * a materia or an empty pit in the copy.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;
using Utility = Rebirth1.Custom.Utility;

namespace Rebirth1.Custom
{
    public class cMateriaMountWindow
    {
        public const float  MateriaScale    = 0.65f;        //エディタ画面の ののインベントリ内での大きさになるよう調整

        private GameObject      m_Parent;
        
        private GameObject[]    m_Pits;
        /// <summary>
        /// Per-pit lock sprite, materia icon or empty "dummy_materia" object. After createView
        /// every pit has a non-null entry, which setMateria depends on.
        /// </summary>
        private GameObject[]    m_Materias;
        private GameObject[]    m_Ratios;
        /// <summary>
        /// Pit number labels "1" to "4", drawn above each slot.
        /// </summary>
        private GameObject[]    m_Indexes;

        private GameObject      m_1stLink;
        private GameObject      m_2ndLink;

        private GameObject      m_Window;

        private cWeapon             m_Weapon;

        /// <summary>
        /// First empty usable pit found by searchEmptyPit, or -1 when every usable pit holds
        /// materia; setMateria does not update it.
        /// </summary>
        private int                 m_NextIndex;
        /// <summary>
        /// Working copy of the weapon's materia, one entry per pit up to the max count; null until
        /// setWeapon runs with a weapon.
        /// </summary>
        private cMateria[]          m_CandidateMaterias;



        public cMateriaMountWindow()
        {
        }

        /// <summary>
        /// loadMateriaPits must run before searchEmptyPit and createView, since both index
        /// m_CandidateMaterias without checking it for null.
        /// </summary>
        public void setWeapon( cWeapon weapon )
        {
            m_Weapon    = weapon;
            loadMateriaPits();
            searchEmptyPit();
            createView();
        }


        public void createView()
        {
            destroyView();
            if( m_Weapon == null )
            {
                return;
            }

            m_Parent    = new GameObject( "cMateriaMountWindow" );
            cLayout.SetPosition( m_Parent.transform, eLayout.LEFT, 0, 0, 0 );

            //ウィンドウ
            m_Window    = cCommonWindow.GenerateObj( 468.8f, 138.1f, eOriginIs.LEFT_TOP );
            // The window goes at z 10, a separate depth from the slots (z 0) and the icons (z -1).
            Utility.set2D( m_Window, eLayout.LEFT, new Vector3( 0, 0, 10.0f ), Vector3.one, m_Parent );

            //箱
            //mt_slot1 70.68x75.81
            //mt_slot2 35.34x32.39
            int maxPitNumber        = m_Weapon.getMaxPitNumber();
            int availablePitNumber  = m_Weapon.getAvailablePitNumber();
            // The positions table below has four entries, so a max pit count above four makes
            // pitPositions[i] throw.
            m_Pits          = new GameObject[ maxPitNumber ];
            m_Materias      = new GameObject[ maxPitNumber ];
            m_Ratios        = new GameObject[ maxPitNumber ];
            m_Indexes       = new GameObject[ maxPitNumber ];

            //箱の左上座標
            Vector3[]   pitPositions= new Vector3[]
            {
                new Vector3( 16.00f, 24.00f, -1),
                new Vector3( 136.90f, 24.00f, -1),
                new Vector3( 257.80f, 24.00f, -1),
                new Vector3( 378.70f, 24.00f, -1),
            };
            // This text object is shared by the pit numbers and the ratio labels, so both use font
            // size 22.
            cTextObj    ratioTextObj    = new cTextObj( new cTextObjParam(){ fontSize=22 } );

            for( int i=0; i<maxPitNumber; i++ )
            {
                m_Pits[i]   = cChaseDuelAtlas.instance.GenerateObj( "mt_slot1", eOriginIs.LEFT_TOP, 0, 0, false );

                Utility.set2D( m_Pits[i], eLayout.LEFT, pitPositions[i]+new Vector3(0,0,1), Vector3.one*MateriaScale, m_Parent );

                //箱位置 9x18
                m_Indexes[i]    = ratioTextObj.GenerateObj( (i+1).ToString(), eOriginIs.CENTER_TOP );
                Utility.set2D( m_Indexes[i], eLayout.LEFT, pitPositions[i] + new Vector3( 37.05f, -18.00f, 0 ), Vector3.one, m_Parent );


                if( i >= availablePitNumber )
                {
                    //使用できない箱
                    m_Materias[i]   = cChaseDuelAtlas.instance.GenerateObj( "mt_lock", eOriginIs.LEFT_TOP, 0, 0, false );
                }
                else    //使用できるマテリア箱
                {
                    cMateria matria = m_CandidateMaterias[i];
                    if( matria != null )
                    {
                        //マテリア生成
                        m_Materias[i]   = cIconManager.GenerateObj( matria.getID(), eOriginIs.LEFT_TOP );
                    }
                    else
                    {
                        // An empty placeholder is used instead of null, so setMateria can later
                        // read its position and scale and replace it.
                        m_Materias[i] = new GameObject("dummy_materia");
                    }
                }

                //マテリア位置
                Utility.set2D( m_Materias[i], eLayout.LEFT, pitPositions[i], Vector3.one*MateriaScale, m_Parent );
                //マテリアによる攻撃率
                float ratio = m_Weapon.getMateriaRatio( i );
                if( ratio > 0 )
                {
                    //マテリア攻撃率テキス(xx%)作成
                    string  text    = ((int)(ratio*100.0f)).ToString() + "%";
                    m_Ratios[i] = ratioTextObj.GenerateObj( text, eOriginIs.CENTER_TOP );
                    //矢文字位置 11.5x26.5
                    Utility.set2D(
                        m_Ratios[i],
                        eLayout.LEFT,
                        pitPositions[i] + new Vector3( 37.05f, 78.10f, 0 ),
                        Vector3.one,
                        m_Parent );
                }
            }

            // Connection kinds not listed here draw no link.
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
            Vector3 firstLinkPosition   = new Vector3( pitPositions[0].x+58.499996f, 24.00f, 0);
            Vector3 secondLinkPosition  = new Vector3( pitPositions[2].x+58.499996f, 24.00f, 0 );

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
        /// Null-checked throughout, so it may run before the first createView. It leaves
        /// m_CandidateMaterias and m_NextIndex untouched, so a following createView shows the same
        /// working copy.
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
            if( m_Indexes != null )
            {
                for( int i=0; i<m_Indexes.Length; i++ )
                {
                    Utility.destroy( ref m_Indexes[i] );
                }
                m_Indexes   = null;
            }

            Utility.destroy( ref m_1stLink );
            Utility.destroy( ref m_2ndLink );

            Utility.destroy( ref m_Window );
            Utility.destroy( ref m_Parent );
        }
        public GameObject getGameObject()
        {
            return m_Parent;
        }


        // cWeaponのマテリアを退避しておいてそれを使い回す
        private void loadMateriaPits()
        {
            if( m_Weapon == null )
            {
                return;
            }
            // The copy covers every pit up to the max, locked ones included.
            int max = m_Weapon.getMaxPitNumber();
            m_CandidateMaterias = new cMateria[ max ];
            for( int i = 0; i < max; ++i )
            {
                m_CandidateMaterias[ i ] = m_Weapon.getMateria( i );
            }
        }
        // cWeaponにマテリアを返却する
        public void storeMateriaPits()
        {
            if( m_Weapon == null )
            {
                return;
            }
            // Writes back all max entries in pit order; entries set to null through setMateria are
            // written back as null too.
            int max = m_Weapon.getMaxPitNumber();
            for( int i = 0; i < max; ++i )
            {
                m_Weapon.setMateria( m_CandidateMaterias[ i ], i );
            }
        }
        public int getNextIndex()
        {
            return m_NextIndex;
        }
        /// <summary>
        /// Scans only the usable pits. For example, with 3 available and a copy of [A, null, B],
        /// the result is 1; with [A, B, C], it is -1.
        /// </summary>
        public void searchEmptyPit()
        {
            if( m_Weapon == null )
            {
                return;
            }
            int avail = m_Weapon.getAvailablePitNumber();
            for( int i = 0; i < avail; ++i )
            {
                if( m_CandidateMaterias[ i ] == null )
                {
                    m_NextIndex = i;
                    return;
                }
            }
            m_NextIndex = -1;
        }
        public int getMateriaIndex( cMateria materia )
        {
            if( materia == null )
            {
                return -1;
            }
            // Scans all pits, locked ones included, and returns the first match.
            for( int i = 0; i < m_CandidateMaterias.Length; ++i )
            {
                // cMateria defines no == operator, so this is an identity comparison: a different
                // object that compares equal does not match.
                if( m_CandidateMaterias[ i ] == materia )
                {
                    return i;
                }
            }
            return -1;
        }
        // nullをセットした場合はダミーのゲームオブジェクトとして
        // 登録される
        public void setMateria( cMateria materia, int index )
        {
            // The bounds are the max pit count, so a locked pit's index is accepted too.
            // createView must have run for the current weapon, because m_Materias[index] is
            // dereferenced below.
            if( index < 0 || index >= m_CandidateMaterias.Length )
            {
                return;
            }
            m_CandidateMaterias[ index ] = materia;

            // 見た目を追加する
            Vector3 pos = m_Materias[ index ].transform.position;
            Vector3 scale = m_Materias[ index ].transform.localScale;
            Utility.destroy( ref m_Materias[ index ] );
            if( materia == null )
            {
                m_Materias[ index ] = new GameObject( "dummy_materia" );
            }
            else
            {
                m_Materias[ index ] = cIconManager.GenerateObj( materia.getID(), eOriginIs.LEFT_TOP );
            }
            m_Materias[ index ].transform.position = pos;
            // Assigning transform.parent keeps the world position, so the saved position holds.
            // Local scale is restored after parenting because parenting recomputes it from the
            // world scale.
            m_Materias[ index ].transform.parent = m_Parent.transform;
            m_Materias[ index ].transform.localScale = scale;
        }


    }
}
