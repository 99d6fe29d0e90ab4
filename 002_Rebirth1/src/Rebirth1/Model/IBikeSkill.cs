/*
 * Contract for a model exposing a settable string SkillDescription property.
 */
namespace Rebirth1.Model
{
    public interface IBikeSkill
    {
        string SkillDescription { get; set; }
    }
}
