/// <summary>
/// The paperdoll slots that the battle names.
/// </summary>
public static class EquipEffect
{
    public const int Weapon = 1;
    public const int Armor = 5;
}
