/*
 * Gives read access to the static weapon recipe table, where each row names a product weapon, a
 * recipe type, a price and up to five ingredient-and-count pairs. deserialize loads the table once
 * from a Unity Resources asset, and it is indexed by (int)eWeaponRecipe. Instance getters use the
 * id passed to the constructor, and static getters take the id directly. getIngredient and
 * getNumber turn the numbered fields into index-based lookups, getIngredientNumber counts the used
 * pairs, and searchRecipe finds a recipe by product and type.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.GM {
    public class   cWeaponRecipeDB
    {
        /// <summary>
        /// One recipe row; each Ingredient field belongs with the Number field of the same suffix,
        /// and an unused pair holds eIngredient.None so that getIngredientNumber stops there.
        /// </summary>
        [System.Serializable]
        public class cWeaponRecipeData
        {
            /// <summary>
            /// Product, Type and the Ingredient fields are stored as ints, and the getters cast
            /// them to their enums without range checks.
            /// </summary>
            public int Product;
            public int Type;
            public int Price;
            public int Ingredient01;
            public short Number01;
            public int Ingredient02;
            public short Number02;
            public int Ingredient03;
            public short Number03;
            public int Ingredient04;
            public short Number04;
            public int Ingredient05;
            public short Number05;
        }

        /// <summary>
        /// Null until deserialize runs; every getter indexes it directly.
        /// </summary>
        private static cWeaponRecipeData[] s_Data;

        /// <summary>
        /// Number of ingredient pairs per row, matching the five numbered field pairs.
        /// </summary>
        public  const int    INGREDIENT_MAX   = 5;
        public  const string SERIALIZE_PATH   = "Assets/Resources/GameMaster/WeaponRecipe.bytes";
        public  const string DESERIALIZE_PATH = "GameMaster/WeaponRecipe";

        public      eWeaponRecipe  m_ID;

        public cWeaponRecipeDB( eWeaponRecipe id )
        {
            m_ID      = id;
        }

        /// <summary>
        /// The instance getters read the row at m_ID; the static ones further down take the recipe
        /// id as a parameter.
        /// </summary>
        public eWeapon       getProduct() { return (eWeapon)s_Data[ (int)m_ID ].Product; }
        public eRecipeType     getType()  { return (eRecipeType)s_Data[ (int)m_ID ].Type; }
        public int           getPrice()   { return s_Data[ (int)m_ID ].Price; }
        public eIngredient   getIngredient01() { return (eIngredient)s_Data[ (int)m_ID ].Ingredient01; }
        public short         getNumber01()     { return s_Data[ (int)m_ID ].Number01; }
        public eIngredient getIngredient02()
        {
            return (eIngredient)s_Data[ (int)m_ID ].Ingredient02;
        }
        public short getNumber02()
        {
            return s_Data[ (int)m_ID ].Number02;
        }
        public eIngredient getIngredient03()
        {
            return (eIngredient)s_Data[ (int)m_ID ].Ingredient03;
        }
        public short getNumber03()
        {
            return s_Data[ (int)m_ID ].Number03;
        }
        public eIngredient getIngredient04()
        {
            return (eIngredient)s_Data[ (int)m_ID ].Ingredient04;
        }
        public short getNumber04()
        {
            return s_Data[ (int)m_ID ].Number04;
        }
        public eIngredient getIngredient05()
        {
            return (eIngredient)s_Data[ (int)m_ID ].Ingredient05;
        }
        public short getNumber05()
        {
            return s_Data[ (int)m_ID ].Number05;
        }

        // ★static
        public static eWeapon       getProduct( eWeaponRecipe id ) { return (eWeapon)s_Data[ (int)id ].Product; }
        public static eRecipeType     getType( eWeaponRecipe id )  { return (eRecipeType)s_Data[ (int)id ].Type; }
        public static int           getPrice( eWeaponRecipe id )   { return s_Data[ (int)id ].Price; }
        public static eIngredient   getIngredient01( eWeaponRecipe id ) { return (eIngredient)s_Data[ (int)id ].Ingredient01; }
        public static short         getNumber01( eWeaponRecipe id )     { return s_Data[ (int)id ].Number01; }
        public static eIngredient getIngredient02( eWeaponRecipe id	)
        {
            return (eIngredient)s_Data[ (int)id ].Ingredient02;
        }
        public static short getNumber02( eWeaponRecipe id	)
        {
            return s_Data[ (int)id ].Number02;
        }
        public static eIngredient getIngredient03( eWeaponRecipe id	)
        {
            return (eIngredient)s_Data[ (int)id ].Ingredient03;
        }
        public static short getNumber03(eWeaponRecipe id	)
        {
            return s_Data[ (int)id ].Number03;
        }
        public static eIngredient getIngredient04( eWeaponRecipe id	)
        {
            return (eIngredient)s_Data[ (int)id ].Ingredient04;
        }
        public static short getNumber04( eWeaponRecipe id	)
        {
            return s_Data[ (int)id ].Number04;
        }
        public static eIngredient getIngredient05( eWeaponRecipe id	)
        {
            return (eIngredient)s_Data[ (int)id ].Ingredient05;
        }
        public static short getNumber05( eWeaponRecipe id	)
        {
            return s_Data[ (int)id ].Number05;
        }
        public eWeaponRecipe getID()
        {
            return m_ID;
        }


        // 素材種類数の取得
        public static int getIngredientNumber(eWeaponRecipe id)
        {
            // Counts the ingredients up to the first None; i is declared outside the loop so that
            // its final value is the count. Ingredients A, B, None, D give 2, and a row with all
            // five set gives 5.
            int i;
            for( i = 0; i < INGREDIENT_MAX; i++ ) {
                if( getIngredient( id,i ) == eIngredient.None ) break;
            }

            return i;
        }

        // 素材の取得
        public  static  eIngredient  getIngredient( eWeaponRecipe id,int index )
        {
            // Indices 0 to 4 map to Ingredient01 through Ingredient05; any other index logs an
            // error and returns None, which also ends the count in getIngredientNumber.
            switch( index ) {
            case 0:     return getIngredient01( id );
            case 1:     return getIngredient02( id );
            case 2:     return getIngredient03( id );
            case 3:     return getIngredient04( id );
            case 4:     return getIngredient05( id );
            }

            Logger.error( "index is invalid( " + index + ")" );

            return eIngredient.None;
        }

        // 素材所持数の取得
        public  static  int  getNumber( eWeaponRecipe id,int index )
        {
            // Uses the same mapping for counts; an invalid index logs an error and returns 0.
            switch( index ) {
            case 0:     return getNumber01( id );
            case 1:     return getNumber02( id );
            case 2:     return getNumber03( id );
            case 3:     return getNumber04( id );
            case 4:     return getNumber05( id );
            }

            Logger.error( "index is invalid( " + index + ")" );

            return 0;
        }

        public  static  eWeaponRecipe   searchRecipe( eWeapon weapon,eRecipeType type )
        {

            // None for either argument returns no recipe without scanning.
            if( weapon == eWeapon.None || type  == eRecipeType.None ) return eWeaponRecipe.None;

            // Scans recipe ids 1 through 28 in order and returns the first one whose type and
            // product both match, or None when no recipe matches.
            for( int i=1;i < 29;i++ ) {
                eWeaponRecipe  recipeID = (eWeaponRecipe)i;
                if( getType( recipeID ) != type )     continue;
                if( getProduct( recipeID ) == weapon ) return recipeID;
            }

            return eWeaponRecipe.None;
        }


        public static void  deserialize()
        {
            // Loads the asset as a TextAsset and casts the deserialized object to
            // cWeaponRecipeData[]; if the result is not of that type, the as cast leaves s_Data
            // null.
            UnityEngine.TextAsset txt = UnityEngine.Resources.Load ( DESERIALIZE_PATH ) as TextAsset;
            s_Data = cSerializeUtil.Load( txt.bytes,false ) as cWeaponRecipeData[];
        }
    }
}
