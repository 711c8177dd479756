/// <summary>
/// Weapon mods sharing the index values of Item's mod constants.
/// </summary>
public enum WeaponMod
{
    Vampire = Item.Hungry,
    OccultAttack = Item.Occult,
    SoulEater = Item.Hypnotic,
    Venomous = Item.Cursed
}
