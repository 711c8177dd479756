/*
 * Holds the shared per-type data that Item instances scale: localized names and descriptions,
 * classification enums, equip slots and base stats. The main constructor reads each field by key
 * from a MyUtils.PushString record, then derives PreviewName from the visual path and skin index.
 * The second constructor builds a minimal template in code. Name and Description look up the
 * current Localization.Language and fall back to "none". ItemBodypart maps slot names to shared
 * int arrays and back.
 */
using System;
using System.Collections.Generic;
public class ItemTemplate
{
    public string NameType;
    /// <summary>
    /// Keyed by language code, matched against Localization.Language when reading Name.
    /// </summary>
    private Dictionary<string, string> name = new Dictionary<string, string>();
    private Dictionary<string, string> description = new Dictionary<string, string>();
    public int ItemID;
    /// <summary>
    /// Field initializers are the defaults for templates from the short constructor; the record
    /// constructor overwrites each of them.
    /// </summary>
    public string VisualObjectPath = "none";
    public int[] Bodypart = new int[0];
    public ItemBasicType Type1 = ItemBasicType.None;
    public ItemAdvansedType Type2 = ItemAdvansedType.None;
    public ItemConsume StackType;
    public int Price;
    public int Weight;
    public int DamageAbsorption;
    public int MaxDmg = 60;
    public int MinDmg = 40;
    public int Attack = -5;
    public int Speed = 300;
    public int SPCost;
    public int Durability = -1;
    public int ArmorPenetration;
    public int Defence;
    public int SkinIndex;
    public string PreviewName = string.Empty;

    public ItemTemplate(MyUtils.PushString info)
    {
        ItemID = info.GetInt("itemid");
        string[] nameFields = info.GetStrings("name");
        // The name record is a flat list of language and text pairs, so it needs an even count; a
        // repeated language code makes Dictionary.Add throw.
        for (int a = 0; a < nameFields.Length; a += 2) name.Add(nameFields[a], nameFields[a + 1]);
        nameFields = info.GetStrings("description");
        // Descriptions are read only when at least one pair exists; otherwise the dictionary stays
        // empty and Description returns none.
        if (nameFields.Length > 1)
            for (int a = 0; a < nameFields.Length; a += 2) description.Add(nameFields[a], nameFields[a + 1]);
        VisualObjectPath = info.GetString("vop");
        // Enum names are matched ignoring case; a value that names no member makes Enum.Parse
        // throw.
        Type1 = (ItemBasicType)Enum.Parse(typeof(ItemBasicType), info.GetString("type1"), true);
        Type2 = (ItemAdvansedType)Enum.Parse(typeof(ItemAdvansedType), info.GetString("type2"), true);
        // Unknown slot names become the empty None array.
        Bodypart = ItemBodypart.Converter(info.GetString("bodypart"));
        StackType = (ItemConsume)Enum.Parse(typeof(ItemConsume), info.GetString("stackType"), true);
        Price = info.GetInt("price");
        Weight = info.GetInt("weight");
        Durability = info.GetInt("durability");
        SkinIndex = info.GetInt("skinindex");
        DamageAbsorption = info.GetInt("da");
        Defence = info.GetInt("def");
        Attack = info.GetInt("att");
        MinDmg = info.GetInt("mindmg");
        MaxDmg = info.GetInt("maxdmg");
        SPCost = info.GetInt("spcost");
        ArmorPenetration = info.GetInt("ap");
        Speed = info.GetInt("speed");
        NameType = info.GetString("nametype");

        // PreviewName drops a trailing R or L from paths longer than one character and appends the
        // skin index when it is positive; for example SwordR with skin 2 becomes Sword_2, and
        // Sword with skin 0 stays Sword.
        string vop = VisualObjectPath;
        if (vop.Length > 1)
        {
            //превью не должно содержать лишнего
            if (vop[vop.Length - 1] == 'R' || vop[vop.Length - 1] == 'L')
                vop = vop.Substring(0, vop.Length - 1);

        }
        if (SkinIndex > 0)
            vop = vop + "_" + SkinIndex;
        PreviewName = vop;
    }
    /// <summary>
    /// Code-built templates reuse one name for both en and ru and have no description, so
    /// Description returns none; all other stats keep their field defaults.
    /// </summary>
    public ItemTemplate(string name, int itemId, int[] bodypart, int price, int spCost, int durability, ItemTemplate.ItemBasicType type)
    {
        this.ItemID = itemId; this.Bodypart = bodypart; this.Price = price; this.SPCost = spCost; this.Type1 = type; this.Durability = durability;
        this.name.Add("en", name); this.name.Add("ru", name);
    }
    /// <summary>
    /// A language with no entry yields the literal none rather than null.
    /// </summary>
    public string Name { get { string newName; return name.TryGetValue(Localization.Language, out newName) ? newName : "none"; } }
    public string Description { get { string result; return description.TryGetValue(Localization.Language, out result) ? result : "none"; } }
    public enum ItemBasicType
    {
        None = -1,
        Weapon = 0,
        Shield = 1,
        Armor = 2,
        UsedItem = 3,
        Loot = 4,
        WeaponAndShield = 5,
    }
    public enum ItemAdvansedType
    {
        None = -1,
        ResetStats = 3,
        OneHandSword = 4,
        TwoHandSword = 5,
        Shield = 6,
        Armor = 7,
        ArmorLGlove = 8,
        ArmorRGlove = 9,
        ArmorLShoulder = 10,
        ArmorRShoulder = 11,
        ArmorLLeg = 12,
        ArmorRLeg = 13
    }

    public enum ItemConsume
    {
        Normal,
        Stackable,
    }

    /// <summary>
    /// Each slot name maps to one shared static array; LHand holds the single value 0, while LRHand
    /// and BodyAll cover two slots each.
    /// </summary>
    public struct ItemBodypart
    {
        static Dictionary<string, int> an;

        public static int[] None = new int[0];
        public static int[] LHand = new int[1];
        public static int[] RHand = new int[] { 1 };
        public static int[] Feet = new int[] { 2 };
        public static int[] Head = new int[] { 3 };
        public static int[] BodyUnderwear = new int[] { 4 };
        public static int[] Body = new int[] { 5 };
        public static int[] LShoulder = new int[] { 6 };
        public static int[] RShoulder = new int[] { 7 };
        public static int[] LForearm = new int[] { 8 };
        public static int[] RForearm = new int[] { 9 };
        public static int[] LegsUnderwear = new int[] { 10 };
        public static int[] LLeg = new int[] { 11 };
        public static int[] RLeg = new int[] { 12 };
        public static int[] LRHand = new int[] { 1, 0 };
        public static int[] BodyAll = new int[] { 4,5 };

        /// <summary>
        /// Compares by reference, so only the arrays handed out by these fields or Converter map
        /// back to their names; an equal but separate array returns None.
        /// </summary>
        public static string UnConverter(int[] parts)
        {
            if (parts==None)
                return "None";
            if (parts == LHand)
                return "LHand";
            if (parts == RHand)
                return "RHand";
            if (parts == Feet)
                return "Feet";
            if (parts == Head)
                return "Head";
            if (parts == BodyUnderwear)
                return "BodyUnderwear";
            if (parts == Body)
                return "Body";
            if (parts == LShoulder)
                return "LShoulder";
            if (parts == RShoulder)
                return "RShoulder";
            if (parts == LForearm)
                return "LForearm";
            if (parts == RForearm)
                return "RForearm";
            if (parts == LegsUnderwear)
                return "LegsUnderwear";
            if (parts == LLeg)
                return "LLeg";
            if (parts == RLeg)
                return "RLeg";
            if (parts == LRHand)
                return "LRHand";
            if (parts == BodyAll)
                return "BodyAll";
            return "None";
        }
        /// <summary>
        /// Matches exactly and case-sensitively, with any other string returning None; callers
        /// receive the shared instances, so changing an element changes it for every template using
        /// that slot.
        /// </summary>
        public static int[] Converter(string parts)
        {
            if (parts == "None")
                return None;
            if (parts == "LHand")
                return LHand;
            if (parts == "RHand")
                return RHand;
            if (parts == "Feet")
                return Feet;
            if (parts == "Head")
                return Head;
            if (parts == "BodyUnderwear")
                return BodyUnderwear;
            if (parts == "Body")
                return Body;
            if (parts == "LShoulder")
                return LShoulder;
            if (parts == "RShoulder")
                return RShoulder;
            if (parts == "LForearm")
                return LForearm;
            if (parts == "RForearm")
                return RForearm;
            if (parts == "LegsUnderwear")
                return LegsUnderwear;
            if (parts == "LLeg")
                return LLeg;
            if (parts == "RLeg")
                return RLeg;
            if (parts == "LRHand")
                return LRHand;
            if (parts == "BodyAll")
                return BodyAll;
            return None;
        }
    }
}
