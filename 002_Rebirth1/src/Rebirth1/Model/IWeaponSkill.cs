/*
 * Contract exposing two settable long values: Description and SkillValue.
 */
namespace Rebirth1.Model
{
    public interface IWeaponSkill
    {
        long Description { get; set; }
        long SkillValue { get; set; }
    }
}
