/// <summary>
/// Repeating box-area spawner that runs while Active is set (foot sparks and smoke that follow a
/// run state).
/// </summary>
public class Eff_BOXAreaRandomInstance_Repeat01 : Eff_BOXAreaRandomInstance_Repeat
{
    public bool Active
    {
        get { return Loop; }
        set { Loop = value; }
    }
}
