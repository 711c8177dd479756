/// <summary>
/// Constants are compiled into their callers, so changing a value means rebuilding those callers.
/// </summary>
public static class EquipEffect
{
    public const int Weapon = 1;
    public const int Armor = 5;
}
