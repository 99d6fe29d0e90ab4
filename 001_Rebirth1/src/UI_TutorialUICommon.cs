/// <summary>
/// Menu contents for an OK, Yes and No dialog; setEnableButtonFilters chooses which of the
/// inherited filter objects stay active.
/// </summary>
public class UI_TutorialUICommon : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		OK,
		Yes,
		No,
	}

	/// <summary>
	/// filters is indexed by the enum value: OK 0, Yes 1, No 2. Passing Yes hides the OK and Yes
	/// filters and keeps No's; passing OK hides all three.
	/// </summary>
	public void setEnableButtonFilters( ButtonFilter enableButtonFilter )
	{
		switch( enableButtonFilter )
		{
			case ButtonFilter.Yes:
			case ButtonFilter.No:
				Enable = true;
				// OK
				filters[ ( int )ButtonFilter.OK ].SetActive( false );
				// Yes
				filters[ ( int )ButtonFilter.Yes ].SetActive( enableButtonFilter != ButtonFilter.Yes );
				// No
				filters[ ( int )ButtonFilter.No ].SetActive( enableButtonFilter != ButtonFilter.No );
				break;
			case ButtonFilter.OK:
				Enable = true;
				// OK
				filters[ ( int )ButtonFilter.OK ].SetActive( false );
				// Yes
				filters[ ( int )ButtonFilter.Yes ].SetActive( false );
				// No
				filters[ ( int )ButtonFilter.No ].SetActive( false );
				break;
			default:
				Enable = false;
				break;
		}
	}
}
