/*
 * Models one owned item: a stack count, current durability, upgrade level and modifier flags
 * layered over a shared ItemTemplate. Each derived stat starts from the template's base number and
 * scales it by the upgrade level and the summed weights from the Mods helpers. Damage, defence,
 * price, absorption and repair cost also scale by the ratio of current to maximum durability. The
 * template is either passed in or fetched by ItemId from VirtualItemDB on first use, so items
 * built with the empty constructor need ItemId set before any stat is read. The set modifier's
 * adjective and the template name combine into the display name.
 */
using UnityEngine;

public class Item
{
    /// <summary>
    /// Indices into Mods; each names one modifier slot, and the Mods helpers below weight these
    /// slots to shift the derived stats.
    /// </summary>
    public const int Massive = 0;
    public const int Keen = 1;
    public const int Zealous = 2;
    public const int Hungry = 3;
    public const int Occult = 4;
    public const int Hypnotic = 5;
    public const int Cursed = 6;
    public const int Super = 7;
    public const int Ethereal = 8;
    public const int Superior = 9;

    public int ItemId;
    private ItemTemplate template;
    private int _quantity;
    /// <summary>
    /// Stays -1 until a template supplies a value; the template constructor copies the base
    /// durability, and the full constructor caps the given value at the computed maximum.
    /// </summary>
    public int CurrentDurability = -1;
    public bool isEquipped;
    private int _upgrade;

    /// <summary>
    /// One flag per modifier constant, 1 when set; SetMod writes at most one, but every Mods helper
    /// sums over all ten slots, so extra flags set directly on this public array also count.
    /// </summary>
    public int[] Mods = new int[10];
        
    public Item() { }
    /// <summary>
    /// Starts a single fresh item at the template's base durability, with no upgrade or modifier.
    /// </summary>
    public Item(ItemTemplate template) { this.template = template; ItemId = template.ItemID; _quantity = 1; CurrentDurability = template.Durability;  }
    public Item(ItemTemplate template, int durability, int upgrade, int quantity, int mod = -1) 
    { 
        // _upgrade and the modifier are set before the Min so that Durability, which depends on
        // both, gives the right cap; for example template durability 100, upgrade 5 and a
        // requested 200 yield a cap and value of 150.
        this.template = template; ItemId = template.ItemID; _quantity = quantity; _upgrade = upgrade; SetMod(mod); CurrentDurability = Mathf.Min(durability, Durability); 
    }

    /// <summary>
    /// Each Mods helper returns an adjustment summed from the set flags; with only Keen set this
    /// one gives 0.15, which the damage formulas add to the 1 + upgrade term.
    /// </summary>
    float ModsDmg()
    {
        return Mods[Massive] * 0.2f + Mods[Keen] * 0.15f - Mods[Zealous] * 0.2f - Mods[Hungry] * 0.2f - Mods[Occult] * 0.2f - Mods[Hypnotic] * 0.9f + Mods[Cursed] * 0.1f + Mods[Super] * 0.25f - Mods[Ethereal] * 0.5f + Mods[Superior] * 0.1f;
    }
    float ModsAttack()
    {
        return Mods[Massive] * 10 + Mods[Keen] * 2 - Mods[Zealous] * 10 + Mods[Hungry] * 10 - Mods[Occult] * 5 - Mods[Hypnotic] * 40 + Mods[Super] * 5 + Mods[Ethereal] * 10 + Mods[Superior] * 2;
    }
    float ModsDefence()
    {
        return Mods[Massive] * 5 - Mods[Keen] * 5 - Mods[Zealous] * 10 - Mods[Hungry] * 30 - Mods[Occult] * 5 + Mods[Super] * 5 - Mods[Ethereal] * 10 + Mods[Superior] * 2;
    }
    float ModsSPCost()
    {
        return Mods[Massive]*0.2f - Mods[Zealous]*0.1f - Mods[Hypnotic]*0.5f + Mods[Super]*0.2f - Mods[Ethereal]*0.5f - Mods[Superior]*0.1f;
    }
    float ModsCost()
    {
        return Mods[Massive] * 0.1f + Mods[Keen] * 0.2f + Mods[Zealous] * 0.2f + Mods[Hungry] * 0.3f + Mods[Occult] * 0.35f + Mods[Hypnotic] * 0.9f - Mods[Cursed] * 0.5f + Mods[Super] * 1 + Mods[Ethereal] * 0.1f + Mods[Superior] * 0.25f;
    }
    float ModsSpeed()
    {
        return -Mods[Massive] * 0.2f + Mods[Zealous] * 0.3f + Mods[Hungry] * 0.05f - Mods[Occult] * 0.05f - Mods[Hypnotic] * 0.5f + Mods[Cursed] * 0.55f - Mods[Super] * 0.1f + Mods[Ethereal] * 0.5f + Mods[Superior] * 0.05f;
    }
    float ModsWeight()
    {
        return Mods[Massive] * 0.2f - Mods[Keen] * 0.3f - Mods[Zealous] * 0.05f + Mods[Hungry] * 0.05f + Mods[Occult] * 0.05f - Mods[Hypnotic] * 0.5f  + Mods[Super] * 0.2f - Mods[Ethereal] * 0.5f;
    }
    float ModsDurability()
    {
        return Mods[Massive] * 0.2f - Mods[Keen] * 0.5f + Mods[Zealous] * 0.05f + Mods[Hungry] * 0.15f - Mods[Hypnotic] * 0.9f - Mods[Super] * 0.33f -Mods[Ethereal]*0.4f +Mods[Superior]*0.1f;
    }

    /// <summary>
    /// Returns the lowest set slot, or -1 when no modifier is set.
    /// </summary>
    public int GetMod()
    {
        for (int a = 0; a < Mods.Length; a++)
            if (Mods[a] == 1)
                return a;
        return -1;
    }
    void SetMod(int index)
    {
        // Out-of-range indices, including the default -1, leave every slot clear.
        if (index >= 0 && index < Mods.Length)
        {
            // Keen is refused for item IDs 31 and 33, Hypnotic is allowed only for 32 and 33, and
            // Super only for 31; a refused modifier leaves the item with none.
            if (Template.ItemID == 31 || Template.ItemID == 33) // if its arrow or throwingitem
            {
                if (index == Keen)
                    return;
            }
            if (index == Hypnotic && Template.ItemID != 32 && Template.ItemID != 33) // if its not bow or throwing item
                return;
            if (index == Super && Template.ItemID != 31) // if its not arrows
                return;
            Mods[index] = 1;
        }
    }
    /// <summary>
    /// Picks the adjective for the first set slot; in Russian it is inflected by the template's
    /// NameType of he, she or they, and any other NameType breaks out of the switch so the loop
    /// moves on to later set slots, ending with an empty string if none match.
    /// </summary>
    string ModsPrefix()
    {

        for (int a = 0; a < Mods.Length; a++)
            if (Mods[a] == 1)
                switch (a)
                {
                    case Massive:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Массивный";
                            if (Template.NameType == "she")
                                return "Массивная";
                            if (Template.NameType == "they")
                                return "Массивные";
                        }
                        else
                            return "Massive";
                        break;
                    case Keen:
                        if (Localization.Language == "ru")
                        {
                            if(Template.NameType=="he")
                                return "Острый";
                            if (Template.NameType == "she")
                                return "Острая";
                            if (Template.NameType == "they")
                                return "Острые";
                        }
                        else
                            return "Keen";
                        break;
                    case Zealous:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Рьяный";
                            if (Template.NameType == "she")
                                return "Рьяная";
                            if (Template.NameType == "they")
                                return "Рьяные";
                        }
                        else
                            return "Zealous";
                        break;
                    case Hungry:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Жаждущий";
                            if (Template.NameType == "she")
                                return "Жаждущая";
                            if (Template.NameType == "they")
                                return "Жаждущие";
                        }
                        else
                            return "Hungry";
                        break;
                    case Occult:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Тёмный";
                            if (Template.NameType == "she")
                                return "Тёмная";
                            if (Template.NameType == "they")
                                return "Тёмные";
                        }
                        else
                            return "Occult";
                        break;
                    case Hypnotic:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Гипнотический";
                            if (Template.NameType == "she")
                                return "Гипнотическая";
                            if (Template.NameType == "they")
                                return "Гипнотические";
                        }
                        else
                            return "Hypnotic";
                        break;
                    case Cursed:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Проклятый";
                            if (Template.NameType == "she")
                                return "Проклятая";
                            if (Template.NameType == "they")
                                return "Проклятые";
                        }
                        else
                            return "Cursed";
                        break;
                    case Super:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Превосходный";
                            if (Template.NameType == "she")
                                return "Превосходная";
                            if (Template.NameType == "they")
                                return "Превосходные";
                        }
                        else
                            return "Super";
                        break;
                    case Ethereal:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Невесомый";
                            if (Template.NameType == "she")
                                return "Невесомая";
                            if (Template.NameType == "they")
                                return "Невесомые";
                        }
                        else
                            return "Ethereal";
                        break;
                    case Superior:
                        if (Localization.Language == "ru")
                        {
                            if (Template.NameType == "he")
                                return "Превосходный";
                            if (Template.NameType == "she")
                                return "Превосходная";
                            if (Template.NameType == "they")
                                return "Превосходные";
                        }
                        else
                            return "Superior";
                        break;
                }
        return string.Empty;
    }

    /// <summary>
    /// Adds or subtracts durability and clamps the result, checking the lower bound of 0 before the
    /// upper bound of the computed Durability.
    /// </summary>
    public void AddDurability(int value) 
    {
        CurrentDurability += value; 
        if (CurrentDurability < 0) CurrentDurability = 0; 
        else if (CurrentDurability > Durability) CurrentDurability = Durability;
    }
    /// <summary>
    /// Quantity never drops below zero; removing more than is held leaves 0.
    /// </summary>
    public void AddQuantity(int value) { _quantity = Mathf.Max(0, _quantity + value); }
    public int Quantity { get { return _quantity; } }
    public int Upgrade { get { return _upgrade; } }

    /// <summary>
    /// Each call raises the level by one, holding it at 15 once reached.
    /// </summary>
    public void UpgradeUp() { _upgrade++; if (_upgrade > 15) _upgrade = 15; }

    /// <summary>
    /// Orders the two ends so the smaller always prints first, even when the template's MinDmg
    /// exceeds MaxDmg.
    /// </summary>
    public string DamageToString() 
    { 
        // Example: MinDmg 40, upgrade 3, Keen and full durability give 40 * 1 * (1 + 0.099 + 0.15)
        // = 49.96, truncated to 49.
        int min = (int)(Template.MinDmg * BadDurabilityFactor() * (1+_upgrade*0.033f+ModsDmg())); 
        int max = (int)(Template.MaxDmg * BadDurabilityFactor() * (1 + _upgrade * 0.033f + ModsDmg()));
        if (max > min) return min + " - " + max;
        return max + " - " + min;
    }
    public int DamageMin { get { return (int)(Template.MinDmg * BadDurabilityFactor() * (1 + _upgrade * 0.033f + ModsDmg())); } }
    public int DamageMax { get { return (int)(Template.MaxDmg * BadDurabilityFactor() * (1 + _upgrade * 0.033f + ModsDmg())); } }
    public float AverageDamage() { return (Template.MinDmg + Template.MaxDmg)* BadDurabilityFactor() * 0.5f * (1 + _upgrade * 0.033f + ModsDmg()); }
    /// <summary>
    /// Adds 0.1 to the durability ratio and caps it at 1, so damage and defence only start to fall
    /// once durability drops below 90 percent; at 30 of 100 the factor is 0.4.
    /// </summary>
    public float BadDurabilityFactor() { return Mathf.Min(1, CurrentDurabilityFactor() + 0.1f); }
    /// <summary>
    /// A non-positive maximum, as with the default template durability of -1, counts as full
    /// condition.
    /// </summary>
    public float CurrentDurabilityFactor() { return Durability > 0 ? (float)CurrentDurability / Durability : 1; }

    /// <summary>
    /// Every upgrade level adds one flat point of attack, whatever the item type.
    /// </summary>
    public int Attack() { return (int)(Template.Attack + _upgrade+ModsAttack()); }
    /// <summary>
    /// The upgrade level adds to defence only for non-weapon items.
    /// </summary>
    public int Defence() { return (int)(Template.Defence * BadDurabilityFactor() + (Template.Type1 != ItemTemplate.ItemBasicType.Weapon ? _upgrade : 0) + ModsDefence()); }
    /// <summary>
    /// Scales the template value by 1 plus the modifier sum; Hypnotic alone halves it.
    /// </summary>
    public int SPCost() { return (int)(Template.SPCost * (1+ModsSPCost())); }

    /// <summary>
    /// Возвращает стоимость предмета
    /// </summary>
    /// <value>Цена предмета</value>
    public int Price { get { return (int)(Template.Price * (1 + _upgrade / 5f + ModsCost()) * (Durability > 0 ? CurrentDurabilityFactor() : 1)); } }
    /// <summary>
    /// Возвращает время подготовки предмета до атаки
    /// </summary>
    /// <value>Время подготовки предмета до атаки (нарастающее)</value>
    public float Speed { get { return (500f / Template.Speed)*Mathf.Max(0.35f, (1+ModsSpeed())); } }
    /// <summary>
    /// Возвращает количество поглащаемого урона
    /// </summary>
    /// <value>Количество поглащаемого урона</value>
    public int DamageAbsorption { get { return (int)(Template.DamageAbsorption * CurrentDurabilityFactor() * (1 + _upgrade*0.01f) + _upgrade); } }
    public int[] Bodypart { get { return Template.Bodypart; } }
    public ItemTemplate.ItemBasicType Type1 { get { return Template.Type1; } }
    public ItemTemplate.ItemAdvansedType Type2 { get { return Template.Type2; } }
    /// <summary>
    /// The +N suffix appears only for upgraded items whose basic type is not UsedItem.
    /// </summary>
    public string Name { get { return ModsPrefix()+" "+Template.Name + (Template.Type1!=ItemTemplate.ItemBasicType.UsedItem ? (_upgrade>0? " +"+_upgrade : string.Empty) : string.Empty); } }
    public string Description { get { return Template.Description; } }
    public string VisualObjectPath { get { return Template.VisualObjectPath; } }
    /// <summary>
    /// Grows with missing durability: price 100 with no modifiers at 60 percent condition gives 100
    /// * (1.25 - 0.75) = 50, plus 1 makes 51; at full condition only the fixed 1 remains.
    /// </summary>
    public int RepairCost { get { return (int)(Template.Price * (1 + ModsCost()) * (1.25f - CurrentDurabilityFactor() * 1.25f))+1; } }
    /// <summary>
    /// Averages the upgraded, modified base price, which ignores condition, with the current repair
    /// cost.
    /// </summary>
    public int UpgradeCost { get { return (int)((Template.Price * (1 + _upgrade / 5f + ModsCost()) + RepairCost) / 2) ; } }
    public int ArmorPenetration { get { return Template.ArmorPenetration; } }
    public int Weight { get { return (int)(Template.Weight*(1+ModsWeight())); } }
    /// <summary>
    /// Maximum durability grows by 10 percent per upgrade level plus the modifier adjustment; a
    /// negative template value stays negative, which CurrentDurabilityFactor treats as full
    /// condition.
    /// </summary>
    public int Durability { get { return (int)(Template.Durability *(1 + _upgrade / 10f + ModsDurability())); } }
    public ItemTemplate Template
    {
        get
        {
            // Items built with the empty constructor carry only ItemId, so the template is looked
            // up on first access and kept afterwards.
            if (template == null)
                template = VirtualItemDB.GetItem(ItemId);
            return template;
        }
    }
}
