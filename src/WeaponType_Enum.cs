/// <summary>
/// WeaponData.WeaponType values; the digits TT of a WPN01TTnn identifier carry the same number.
/// The shop equips one weapon per group: knives, pistols, and the long guns (3 to 6) together.
/// Type 7 is the consumables (grenade, aid kit, revive), which have no member here.
/// </summary>
public enum WeaponType_Enum
{
    Knife = 1,
    Pistols = 2,
    Shotguns = 3,
    SniperRifle = 4,
    Rifle = 5,
    MachineGun = 6,
    Katana = 8,
}
