/// <summary>
/// The weapon mods that the battle reads, as indices into Item.Mods.
/// </summary>
public enum WeaponMod
{
    Vampire = Item.Hungry,
    OccultAttack = Item.Occult,
    SoulEater = Item.Hypnotic,
    Venomous = Item.Cursed
}
