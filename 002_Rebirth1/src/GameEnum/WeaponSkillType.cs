/*
 * Weapon skill kinds are numbered from zero in declaration order, so inserting a member shifts all
 * later values.
 */
namespace GameEnum {
    public enum WeaponSkillType {
        /// <summary>
        /// None is zero, the default value of an unset field.
        /// </summary>
        None,
        BikeHandlingUp,
        BikeHpUp,
        BikeDefUp,
        BikeAccelUp,
        MateriaExpUp,
        BurstAtkUp,
        BreakAtkUp,
        FireMateriaAtkUp,
        FreezeMateriaAtkUp,
        ThunderMateriaAtkUp,
        EarthMateriaAtkUp,
        PoisonMateriaAtkUp,
        GravityMateriaAtkUp,
        WaterMateriaAtkUp,
        AirMateriaAtkUp,
        HolyMateriaAtkUp,
        NoneMateriaAtkUp,
        MateriaHealUp
    }
}
