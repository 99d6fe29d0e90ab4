/// <summary>
/// ButtonFilter lists three values, Strengthen, Evolve and Favorite, numbered zero to two.
/// </summary>
public class UI_TutorialCustom_Materia_Selected : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Strengthen,
        Evolve,
		Favorite,
	}
}
