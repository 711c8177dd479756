/// <summary>
/// Holds a version string and a nested struct of byte codes that identify equipment attributes.
/// </summary>
public static class Constants
{
    public const string Version = "v1.0.3.140717";

    public struct EquipmentMutations
    {
        /// <summary>
        /// Codes run from 0 to 12 with no gaps or repeats, one per attribute.
        /// </summary>
        public const byte Durability = 0;
        public const byte Weight = 1;
        public const byte PercentageOfProtection = 2;
        public const byte DamageAbsorption = 3;
        public const byte DefenceFactor = 4;
        public const byte SPCost = 5;
        public const byte MaxDmgFactor = 6;
        public const byte MinDmgFactor = 7;
        public const byte DmgFactor = 8;
        public const byte AttackFactor = 9;
        public const byte StrRequirements = 10;
        public const byte SpeedFactor = 11;
        public const byte ArmorPenetration = 12;
    }
}
