/// <summary>
/// Only declares ButtonFilter, naming nine common menu buttons from Back to Talk.
/// </summary>
public class UI_TutorialCommonMenu : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Back,
		GSRecover,
		Custom,
		Friend,
		Home,
		Mission,
		Others,
		Shop,
		Talk,
	}
}
