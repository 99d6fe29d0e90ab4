/// <summary>
/// Declares ButtonFilter with three values: GiftBox, InformationList and EventBanner.
/// </summary>
public class UI_TutorialHome : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		GiftBox,
		InformationList,
		EventBanner,
	}
}
