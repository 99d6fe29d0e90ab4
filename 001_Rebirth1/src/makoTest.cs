/*
 * Test harness for the mako composition direction. It holds the parameters for one composition:
 * bike or weapon, element, item ID, compose rank, result rank and support. These are stepped by
 * keyboard in Update or by OnGUI buttons, and each wraps inside its own range. S, Return or the
 * start button pass them to the MakoComposeDirectionCreater on creater, replacing any previous
 * result.
 */
using Rebirth1.GM;
using UnityEngine;
using System.Collections;
using System.IO;
using Rebirth1.Model;

internal class makoTest : MonoBehaviour
{
	private const int WIN_W = 600;
	private const int WIN_H = 600;


	/// <summary>
	/// setTexts writes indices 0 to 5, so at least six labels are needed.
	/// </summary>
	[SerializeField] private GUIText[] texts;
	[SerializeField] private GameObject org;
	private GameObject obj;

	/// <summary>
	/// Selects which parameter the Left and Right keys edit; ENUM_MAX is the count that Up and Down
	/// wrap on. Support has no entry here and is changed only from OnGUI.
	/// </summary>
	private enum eMakoParams
	{
		ELEMENT,
		ID,
		COMPOSE_RANK,
		RESULT_RANK,

		ENUM_MAX,
	};

	private bool isBike = false;
	private int element = 0;
	private int composeRank = 1;
	private int rank = 6;
	private int bikeId = 1;
	private int weaponId = 1;
	private int support = -1;
	private int makoParam = 0;
	[SerializeField] private GameObject creater;



	/// <summary>
	/// Steps whichever ID isBike selects, wrapping within 1 to 255: 255 up becomes 1, and 1 down
	/// becomes 255.
	/// </summary>
	private void updateID( bool add )
	{
		if ( isBike )
		{
			if ( add ) bikeId++;
			else  bikeId--;
			
			if ( bikeId >= 256 ) bikeId = 1;
			if ( bikeId < 1 )   bikeId = 255 ;
		}
		else
		{
			if ( add ) weaponId++;
			else  weaponId--;
			if ( weaponId >= 256 ) weaponId = 1;
			if ( weaponId < 1 ) weaponId = 255 ;
		}
	}



	/// <summary>
	/// Result rank wraps within 1 to 6; for example, 6 up becomes 1.
	/// </summary>
	private void updateResultRank( bool add )
	{
		if ( add ) rank++;
		else rank--;
		
		if ( rank < 1 ) rank = 6;
		if ( rank > 6 ) rank = 1;
	}

	private void updateComposeRank( bool add )
	{
		if ( add ) composeRank++;
		else composeRank--;
		
		if ( composeRank < 1 ) composeRank = 5;
		if ( composeRank > 5 ) composeRank = 1;
	}

	/// <summary>
	/// Element wraps within 0 to 9 before being cast to GameEnum.Element.
	/// </summary>
	private void updateElement( bool add )
	{
		if ( add ) element++;
		else element--;
		
		if ( element < 0 ) element = 9;
		if ( element > 9 ) element = 0;
	}

	/// <summary>
	/// Support wraps within -1 to 2, where -1 makes create pass no ingredient.
	/// </summary>
	private void updateSupport( bool add )
	{
		if ( add ) support++;
		else support--;
		
		if( support > 2 ) support= -1;
		if( support < -1 ) support = 2;
	}

	/// <summary>
	/// Label order: 0 kind, 1 element, 2 ID as an eBike or eWeapon name, 3 compose rank, 4 result
	/// rank as a MakoCompositionRank name, 5 support.
	/// </summary>
	private void setTexts()
	{
		texts[0].text = isBike ? "Bike" : "Weapon";
		texts[1].text = ( (GameEnum.Element)element ).ToString();
		texts[2].text = isBike ? ( (eBike)bikeId ).ToString() : ( (eWeapon)weaponId ).ToString();
		texts[3].text = "rank : " + composeRank.ToString();
		texts[4].text = ( (GameEnum.MakoCompositionRank)rank ).ToString();
		texts[5].text = "support : " + support.ToString();
		for ( int i = 0 ; i < texts.Length ; ++i )
		{
			if ( i == makoParam + 1 )
			{

				texts[i].color = new Color( 1, 1, 0.5f, 1 );
			}
			else
			{
				texts[i].color = new Color( 1, 1, 0.5f, 1 );
			}
		}
	}

	void Update()
	{
		bool tmp = true;
		if ( Input.GetKeyDown( KeyCode.DownArrow ) )
		{
			makoParam++;
			if ( makoParam >= (int)eMakoParams.ENUM_MAX )
			{
				makoParam = 0;
			}
		}
		if ( Input.GetKeyDown( KeyCode.UpArrow ) )
		{
			makoParam--;
			if ( makoParam < 0 )
			{
				makoParam = (int)eMakoParams.ENUM_MAX - 1;
			}
		}
		if ( Input.GetKeyDown( KeyCode.B ) )
		{
			// XOR with true flips between bike and weapon.
			isBike ^= tmp;
		}

		if ( Input.GetKeyDown( KeyCode.LeftArrow ) || Input.GetKeyDown( KeyCode.RightArrow ) )
		{
			bool add = false;
			if ( Input.GetKeyDown( KeyCode.RightArrow ) )
			{
				add = true;
			}
			// makoParam 0 to 3 maps onto the update methods in enum order. Right adds and Left
			// subtracts.
			switch ( makoParam )
			{
				case (int)eMakoParams.ELEMENT:
					{
						updateElement( add );
					} break;
				case (int)eMakoParams.ID:
					{
						updateID( add );
					} break;
				case (int)eMakoParams.COMPOSE_RANK:
					{
						updateComposeRank( add );
					} break;
				case (int)eMakoParams.RESULT_RANK:
					{
						updateResultRank( add );
					} break;
			}
		}

		// Runs after the key edits, so those show on the same frame. Edits made in OnGUI show on
		// the next Update.
		setTexts();

		if ( Input.GetKeyDown( KeyCode.S ) || Input.GetKeyDown( KeyCode.Return ) )
		{
			create();
		}

	}

	/// <summary>
	/// Runs game time 50 times faster for three frames, then returns it to normal speed.
	/// </summary>
	IEnumerator cick()
	{
		Time.timeScale = 50.0f;
		yield return 0;
		yield return 0;
		yield return 0;
		Time.timeScale = 1.0f;
	}


	void OnGUI()
	{
		bool tmp = true;
		GUILayoutOption[] guiOpt = new GUILayoutOption[2];
		guiOpt[0] = GUILayout.Width( 90 );
		guiOpt[1] = GUILayout.Height( 90 );
		GUILayout.BeginHorizontal();
		{
			if ( GUILayout.Button( "start", guiOpt ) )
			{
				create();
			}
			// Skips only when the direction has not already been skipped.
			if ( GUILayout.Button( "skip", guiOpt ) )
			{
			    if( creater.GetComponent<MakoComposeDirectionCreater>().SkippedDirection() == false )
                {
				    creater.GetComponent<MakoComposeDirectionCreater>().SkipDirection();
                }
			}
			if ( GUILayout.Button( "end" , guiOpt ) )
			{
				creater.GetComponent<MakoComposeDirectionCreater>().Destroy();
			}
		}
		GUILayout.EndHorizontal();
		guiOpt[0] = GUILayout.Width( 150 );
		guiOpt[1] = GUILayout.Height( 50 );
		GUILayout.BeginHorizontal();
		{
			if ( GUILayout.Button( "change bike_weapon", guiOpt ) )
			{
				isBike ^= tmp;
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		{
			if ( GUILayout.Button( "element down", guiOpt ) )
			{
				updateElement( false );
			}
			if ( GUILayout.Button( "element up", guiOpt ) )
			{
				updateElement( true );
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		{
			if ( GUILayout.Button( "id down", guiOpt ) )
			{
				updateID( false );
			}
			if ( GUILayout.Button( "id up", guiOpt ) )
			{
				updateID( true );
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		{
			if ( GUILayout.Button( "composeRank down", guiOpt ) )
			{
				updateComposeRank( false );
			}
			if ( GUILayout.Button( "composeRank up", guiOpt ) )
			{
				updateComposeRank( true );
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		{
			if ( GUILayout.Button( "resultRank down", guiOpt ) )
			{
				updateResultRank( false );
			}
			if ( GUILayout.Button( "resultRank up", guiOpt ) )
			{
				updateResultRank( true );
			}
		}
		GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        {
            if (GUILayout.Button("support down", guiOpt))
            {
                updateSupport(false);
            }
            if (GUILayout.Button("support up", guiOpt))
            {
                updateSupport(true);
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// The previous result is destroyed before a new one is built.
    /// </summary>
    private void create()
    {
        if ( obj != null )
        {
            Destroy( obj );
        }

        Item dummyIng = null;
        if( support != -1)
        {
            // An ingredient item is built from support; for example, support 1 gives asset name
            // iIngredient0121 with rarity Sr.
            dummyIng = new Item(){
                ItemId = "",
                AssetName = "iIngredient012" + support.ToString(),
                Rarity = GameEnum.Rarity.Sr,
            };
        }

        // The ID is passed as text, taken from bikeId or weaponId according to isBike.
        obj = creater.GetComponent<MakoComposeDirectionCreater>().Create( isBike, (GameEnum.Element)element, isBike ? bikeId.ToString() : weaponId.ToString(), composeRank, dummyIng, (GameEnum.MakoCompositionRank)rank );
    }
}
