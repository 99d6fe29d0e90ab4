/*
 * Contract exposing EffectDescription as a settable long, not a string.
 */
namespace Rebirth1.Model
{
    public interface IMateriaSkill
    {
        long EffectDescription { get; set; }
    }
}
