/*
 * Mob holds one combatant's stats, equipment, timed effects and limb damage, and works out battle
 * values from them: attack, damage, defence, absorption, action times and energy regeneration.
 * Each of those values combines the stats with the equipped items in the inventory slots, the
 * owned perks, the damaged-limb counters and the active effects, so changing any of these shifts
 * several formulas at once. For the player, Save packs name, stats, gold, constitution, inventory,
 * equipped indices, perks and portal data into one string under the key "slot" plus
 * StartGame.Slot. Load and SpecialLoad unpack that same layout and then refresh the lobby doll and
 * body model. Perks keeps a per-mob mask over a static perk table and draws a purchase list whose
 * prices rise by a factor of 1.4 for each perk already owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mob
{
    #region Nested classes and enumerations

    /// <summary>
    /// Title is -1, so None becomes 0 and the later members count up from there; the Gold setter
    /// only autosaves while the status is InTown.
    /// </summary>
    public enum BasicStatus
    {
        Title = -1,
        None,
        InTown,
        MiniLobby,
        OnLocation,
        CreateChar,
        AfterBattle,
        Credits
    }

    /// <summary>
    /// Each member aliases one of the effect index constants below, so a cast to int gives a valid
    /// index into Effects.
    /// </summary>
    public enum Effect
    {
        HpRegen = HealEffect,
        TimeAdd = SpeedEffect,
        DefenceAdd = DefenceEffect,
        MeleeAdd = AccuracyEffect,
        Poison = BleedingEffect
    }

    #endregion

    #region Constants

    /// <summary>
    /// Body part indices: they index DamagedLimbs (six entries) and are the case labels in
    /// GetDefence and GetAbsorb; GetAverageDefence relies on them covering 0 to 5.
    /// </summary>
    internal const byte LeftHand = 0;
    internal const byte Head = 1;
    internal const byte Body = 2;
    internal const byte RightHand = 3;
    internal const byte RightLeg = 4;
    internal const byte LeftLeg = 5;

    /// <summary>
    /// Effect indices into the five-entry Effects array; each entry is a remaining duration that
    /// Detoxication counts down.
    /// </summary>
    internal const byte HealEffect = 0;
    internal const byte SpeedEffect = 1;
    internal const byte DefenceEffect = 2;
    internal const byte AccuracyEffect = 3;
    internal const byte BleedingEffect = 4;

    #endregion

    #region AI params

    public bool AiSmartRun;

    public bool AiDefender;

    public bool AiStranger;

    public bool Ai50Run;

    public bool AiOnlyRun;

    public bool AiNoMove;

    public bool AiDrinkArmor;

    public bool AiDrinkLife;

    public bool AiDrinkSpeed;

    public bool AiDrinkAccuracy;

    public bool AiSoulDestruction;

    public bool AiControlImmune;

    public int[] AiAttackBodyPart;

    #endregion

    #region Stats

    /// <summary>
    /// Количество жизней
    /// </summary>
    public int Life;

    /// <summary>
    /// Выносливость
    /// </summary>
    public int Endurance;

    /// <summary>
    /// Сила
    /// </summary>
    public int Strength;

    /// <summary>
    /// Скорость
    /// </summary>
    public int Speed;

    #endregion

    #region Common variables

    public Perks SelfPerks;
    public bool YouTurn;
    public int Type;
    public int SkinType;
    /// <summary>
    /// ID вещей для дропа
    /// </summary>
    public int[] ItemsToDropIDs;

    /// <summary>
    /// Checked by the Gold setter; when true, gold changes never trigger a save.
    /// </summary>
    internal bool AI;
    public int id;
    public float CurrentTime;
    public bool DefensiveStance;
    /// <summary>
    /// Backing field for Gold. GiveEquip and the load methods write it directly, which skips the
    /// setter's autosave.
    /// </summary>
    private int gold;
    /// <summary>
    /// Seven scale factors that start at 1. They are saved multiplied by 1000 and are handed to the
    /// lobby body model as its Scales after a load.
    /// </summary>
    public float[] Constitution = { 1f, 1f, 1f, 1f, 1f, 1f, 1f };
    /// <summary>
    /// Per-limb counters indexed by the body part constants. Any value above 0 counts as damaged in
    /// the attack, defence and move formulas, and RegenLimbs leaves values of 10000 or more
    /// untouched.
    /// </summary>
    public int[] DamagedLimbs = new int[6];
    /// <summary>
    /// Remaining duration per effect index; any value above 0 means the effect is active.
    /// </summary>
    public int[] Effects = new int[5];
    public BasicStatus Status = BasicStatus.Title;
    public string Name = string.Empty;
    public bool IsPlayer = true;
    public int DropChanse = 10;
    /// <summary>
    /// Room names are stored lower-cased, so membership checks ignore case.
    /// </summary>
    private readonly List<string> tempVisitedRooms = new List<string>();

    #endregion

    #region Battle

    /// <summary>
    /// Saved as an int multiplied by 100, so only two decimal places survive a save and load.
    /// </summary>
    public float ShopExp = 5;

    // здоровье
    public int HP = 500;

    // энергия
    public float SP = 500;

    // коэффициент убегания
    public float FleeFactor = 1;

    // Инвентарь
    public Inventory SelfInventory = new Inventory();

    #endregion

    /// <summary>
    /// Perks keeps a reference to this Mob so its purchase dialog can read and spend Gold.
    /// </summary>
    public Mob()
    {
        SelfPerks = new Perks(this);
    }

    public void ClearVisitedRooms()
    {
        tempVisitedRooms.Clear();
    }

    /// <summary>
    /// Skips names that are already stored, whatever their case, so the list holds no duplicates.
    /// </summary>
    public void AddVisitedRoom(string roomName)
    {
        if (!RoomIsVisited(roomName.ToLower()))
        {
            tempVisitedRooms.Add(roomName.ToLower());
        }
    }

    public bool RoomIsVisited(string roomName)
    {
        return tempVisitedRooms.Contains(roomName.ToLower());
    }

    /// <summary>
    /// Chaos mode adds 500 gold straight to the field, so no autosave is scheduled here.
    /// </summary>
    public void GiveEquip()
    {
        if (Portals.Chaos)
        {
            gold += 500;
        }

        // Adds five starter items by database id, with id 100 added three times.
        SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(0)));
        SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(100)));
        SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(100)));
        SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(100)));
        SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(5)));
        // Equips every item now in the inventory, including any that were there before this call.
        foreach (Item item in SelfInventory.Items)
        {
            SelfInventory.EquipItem(item);
        }

        // Pushes the equipped item ids to the lobby doll so the model matches the new equipment.
        Lobby.self.Doll.Set(SelfInventory.GetEquppedIDMass());
    }

    /// <summary>
    /// Сохранение всего игрока
    /// </summary>
    public void Save()
    {
        // Constitution is stored as an int in thousandths, for example 1.5 becomes 1500; the
        // loaders multiply by 0.001 to reverse this.
        int[] constitutions = new int[Constitution.Length];
        for (int i = 0; i < Constitution.Length; i++)
        {
            constitutions[i] = (int)(Constitution[i] * 1000);
        }

        //1 массив (собственно предметы)
        int[] items = new int[SelfInventory.Items.Count * 5];
        // Records inventory indices rather than item ids, so Load can re-equip the exact stacks at
        // those positions.
        List<int> equpped = new List<int>();
        for (int i = 0; i < SelfInventory.Items.Count; i++)
        {
            // Each item takes five consecutive ints in the order id, durability, upgrade,
            // quantity, modifier; the loaders read back in the same stride and order.
            items[i * 5] = SelfInventory.Items[i].ItemId;
            items[i * 5 + 1] = SelfInventory.Items[i].CurrentDurability;
            items[i * 5 + 2] = SelfInventory.Items[i].Upgrade;
            items[i * 5 + 3] = SelfInventory.Items[i].Quantity;
            items[i * 5 + 4] = SelfInventory.Items[i].GetMod();
            // Compares references, so an item counts as equipped only if this very object sits in
            // a paperdoll slot.
            for (int j = 0; j < SelfInventory.Paperdoll.Length; j++)
            {
                if (SelfInventory.Items[i] == SelfInventory.Paperdoll[j])
                {
                    equpped.Add(i);
                }
            }
        }

        //2 массив (полученные способности)
        int[] perks = new int[SelfPerks.AvailablePerksMask.Length];
        // Owned perks are written as 1 and all others stay 0, one entry per PerksDB position.
        for (int i = 0; i < SelfPerks.AvailablePerksMask.Length; i++)
        {
            if (SelfPerks.AvailablePerksMask[i])
            {
                perks[i] = 1;
            }
        }

        // All fields are joined into a single string under the alias keys. ShopExp is stored times
        // 100 and the game mode as 1 for Chaos, otherwise 0.
        Saving.SetString(
            "slot" + StartGame.Slot,
            MyUtils.PushString.SetString(MyUtils.Alias.Name, Name) +
            MyUtils.PushString.PackIntMass(MyUtils.Alias.Stats,
                new[] { Life, Endurance, Strength, Speed }) +
            MyUtils.PushString.SetString(MyUtils.Alias.Gold, gold.ToString()) +
            MyUtils.PushString.PackIntMass(MyUtils.Alias.Constitution, constitutions) +
            MyUtils.PushString.PackIntMass(MyUtils.Alias.Inventory, items) +
            MyUtils.PushString.PackIntMass(MyUtils.Alias.Doll, equpped.ToArray()) +
            MyUtils.PushString.PackIntMass(MyUtils.Alias.Perks, perks) +
            MyUtils.PushString.PackIntMass(MyUtils.Alias.Portals,
                Portals.GetFoundPortals()) +
            MyUtils.PushString.PackInt(MyUtils.Alias.ShopExp, (int)(ShopExp * 100)) +
            MyUtils.PushString.PackInt(MyUtils.Alias.GameMode, Portals.Chaos ? 1 : 0) +
            MyUtils.PushString.PackInt(MyUtils.Alias.PortalLvl, Portals.Lvl));
    }

    /// <summary>
    /// Applies the same save layout as Load, but from a PushString supplied by the caller, and it
    /// does not call Portals.LoadDays or Portals.LoadOpenMap first.
    /// </summary>
    public void SpecialLoad(MyUtils.PushString info)
    {
        if (info.Text != null)
        {
            if (info.ContainKeyNew(MyUtils.Alias.Name))
            {
                Name = info.GetStringNew(MyUtils.Alias.Name);
            }
            if (info.ContainKeyNew(MyUtils.Alias.Gold))
            {
                // If the text does not parse, TryParse sets gold to 0.
                int.TryParse(info.GetStringNew(MyUtils.Alias.Gold), out gold);
            }
            if (info.ContainKeyNew(MyUtils.Alias.Stats))
            {
                int[] stats = info.UnpackIntMass(MyUtils.Alias.Stats);
                // Stats are applied only when exactly four values are present, in the order Life,
                // Endurance, Strength, Speed; any other length leaves the current stats as they
                // are.
                if (stats.Length == 4)
                {
                    Life = stats[0];
                    Endurance = stats[1];
                    Strength = stats[2];
                    Speed = stats[3];
                }
            }
            if (info.ContainKeyNew(MyUtils.Alias.Constitution))
            {
                int[] constitutionStats = info.UnpackIntMass(MyUtils.Alias.Constitution);
                // A constitution array of any length other than seven is ignored as a whole.
                if (constitutionStats.Length == Constitution.Length)
                {
                    for (int i = 0; i < Constitution.Length; i++)
                    {
                        // Reverses the thousandths encoding, for example 1500 becomes 1.5.
                        Constitution[i] = constitutionStats[i] * 0.001f;
                    }
                }
            }
            //1-й - предметы, 9й - одетые
            if (info.ContainKeyNew(MyUtils.Alias.Inventory) && info.ContainKeyNew(MyUtils.Alias.Doll))
            {
                // Both Inventory and Doll keys must be present. The inventory is replaced only
                // when the item array length is a multiple of five.
                int[] items = info.UnpackIntMass(MyUtils.Alias.Inventory);
                int[] equpped = info.UnpackIntMass(MyUtils.Alias.Doll);
                //формат: id, прочность, улучшение, количество, модификатор
                if (items.Length % 5 == 0)
                {
                    // A fresh Inventory replaces the old one, so items from before the load are
                    // dropped.
                    SelfInventory = new Inventory();
                    for (int i = 0; i < items.Length; i += 5)
                    {
                        Item item = new Item(
                            VirtualItemDB.GetItem(items[i]),
                            items[i + 1],
                            items[i + 2],
                            items[i + 3],
                            items[i + 4]);
                        SelfInventory.Items.Add(item);
                        for (int j = 0; j < equpped.Length; j++)
                        {
                            // i / 5 is the item's position in the saved list, which is what Save
                            // recorded in the Doll array.
                            if (i / 5 == equpped[j])
                            {
                                SelfInventory.EquipItem(item);
                                break;
                            }
                        }
                    }
                }
            }

            if (info.ContainKeyNew(MyUtils.Alias.Perks))
            {
                int[] perks = info.UnpackIntMass(MyUtils.Alias.Perks);
                // Perks are only ever set to true here, so perks already owned before the load
                // stay owned; an array longer than the mask is ignored.
                if (perks.Length <= SelfPerks.AvailablePerksMask.Length)
                {
                    for (int i = 0; i < perks.Length; i++)
                    {
                        if (perks[i] == 1)
                        {
                            SelfPerks.AvailablePerksMask[i] = true;
                        }
                    }
                }
            }

            if (info.ContainKeyNew(MyUtils.Alias.Portals))
            {
                Portals.SetFoundPortals(info.UnpackIntMass(MyUtils.Alias.Portals));
            }
        }

        if (info.ContainKeyNew(MyUtils.Alias.ShopExp))
        {
            // A missing value falls back to 900, which the next line turns into 9.
            ShopExp = info.UnpackInt(MyUtils.Alias.ShopExp) ?? 900;
            ShopExp *= 0.01f;
        }

        if (info.ContainKeyNew(MyUtils.Alias.GameMode))
        {
            int foundchaos = info.UnpackInt(MyUtils.Alias.GameMode) ?? 0;
            // Only the value 1 turns on Chaos; any other value turns it off.
            Portals.Chaos = foundchaos == 1;
        }

        if (info.ContainKeyNew(MyUtils.Alias.PortalLvl))
        {
            Portals.Lvl = info.UnpackInt(MyUtils.Alias.PortalLvl) ?? 0;
        }

        // The doll and body model are refreshed even when the text was null, using the current
        // inventory and Constitution.
        Lobby.self.Doll.Set(SelfInventory.GetEquppedIDMass());

        // The body model is un-baked, given the Constitution scales, and then flagged to bake
        // again, in that order.
        Lobby.self.bodyCustom.UnBake();
        Lobby.self.bodyCustom.Scales = Constitution;
        Lobby.self.bodyCustom.StartBake = true;
    }

    /// <summary>
    /// Загрузка всего игрока, его перегрузка модели
    /// </summary>
    public void Load()
    {
        // Portal days and the open map are loaded before the slot string is read.
        Portals.LoadDays();
        Portals.LoadOpenMap();

        // An absent slot yields an empty string. The null check below is on the parsed text, and
        // the ShopExp, GameMode and PortalLvl keys are read outside it.
        MyUtils.PushString info = new MyUtils.PushString(Saving.GetString("slot" + StartGame.Slot, string.Empty));
        if (info.Text != null)
        {
            if (info.ContainKeyNew(MyUtils.Alias.Name))
            {
                Name = info.GetStringNew(MyUtils.Alias.Name);
            }
            if (info.ContainKeyNew(MyUtils.Alias.Gold))
            {
                int.TryParse(info.GetStringNew(MyUtils.Alias.Gold), out gold);
            }
            if (info.ContainKeyNew(MyUtils.Alias.Stats))
            {
                int[] stats = info.UnpackIntMass(MyUtils.Alias.Stats);
                if (stats.Length == 4)
                {
                    Life = stats[0];
                    Endurance = stats[1];
                    Strength = stats[2];
                    Speed = stats[3];
                }
            }
            if (info.ContainKeyNew(MyUtils.Alias.Constitution))
            {
                int[] constitutionStats = info.UnpackIntMass(MyUtils.Alias.Constitution);
                if (constitutionStats.Length == Constitution.Length)
                {
                    for (int i = 0; i < Constitution.Length; i++)
                    {
                        Constitution[i] = constitutionStats[i] * 0.001f;
                    }
                }
            }
            //1-й - предметы, 9й - одетые
            if (info.ContainKeyNew(MyUtils.Alias.Inventory) && info.ContainKeyNew(MyUtils.Alias.Doll))
            {
                int[] items = info.UnpackIntMass(MyUtils.Alias.Inventory);
                int[] equpped = info.UnpackIntMass(MyUtils.Alias.Doll);
                //формат: id, прочность, улучшение, количество, модификатор
                if (items.Length % 5 == 0)
                {
                    SelfInventory = new Inventory();
                    for (int i = 0; i < items.Length; i += 5)
                    {
                        Item item = new Item(
                            VirtualItemDB.GetItem(items[i]),
                            items[i + 1],
                            items[i + 2],
                            items[i + 3],
                            items[i + 4]);
                        SelfInventory.Items.Add(item);
                        for (int j = 0; j < equpped.Length; j++)
                        {
                            if (i / 5 == equpped[j])
                            {
                                SelfInventory.EquipItem(item);
                                break;
                            }
                        }
                    }
                }
            }

            if (info.ContainKeyNew(MyUtils.Alias.Perks))
            {
                int[] perks = info.UnpackIntMass(MyUtils.Alias.Perks);
                if (perks.Length <= SelfPerks.AvailablePerksMask.Length)
                {
                    for (int i = 0; i < perks.Length; i++)
                    {
                        if (perks[i] == 1)
                        {
                            SelfPerks.AvailablePerksMask[i] = true;
                        }
                    }
                }
            }

            if (info.ContainKeyNew(MyUtils.Alias.Portals))
            {
                Portals.SetFoundPortals(info.UnpackIntMass(MyUtils.Alias.Portals));
            }
        }

        if (info.ContainKeyNew(MyUtils.Alias.ShopExp))
        {
            ShopExp = info.UnpackInt(MyUtils.Alias.ShopExp) ?? 900;
            ShopExp *= 0.01f;
        }

        if (info.ContainKeyNew(MyUtils.Alias.GameMode))
        {
            int foundchaos = info.UnpackInt(MyUtils.Alias.GameMode) ?? 0;
            Portals.Chaos = foundchaos == 1;
        }

        if (info.ContainKeyNew(MyUtils.Alias.PortalLvl))
        {
            Portals.Lvl = info.UnpackInt(MyUtils.Alias.PortalLvl) ?? 0;
        }

        // Same doll and body refresh as in SpecialLoad.
        Lobby.self.Doll.Set(SelfInventory.GetEquppedIDMass());
        Lobby.self.bodyCustom.UnBake();
        Lobby.self.bodyCustom.Scales = Constitution;
        Lobby.self.bodyCustom.StartBake = true;
    }

    /// <summary>
    /// Атака
    /// </summary>
    internal int Attack
    {
        get
        {
            // Multiplicative penalty. For example, a two-handed sword with both hands and one leg
            // damaged gives 0.7 × 0.8 × 0.85 = 0.476, before DeadlyFactor is applied.
            float penalty = 1;
            Item weapon = SelfInventory.GetEquppedItem(1);
            penalty *= DeadlyFactor;
            // Hand damage matters only for one- or two-handed swords; other weapon types take no
            // hand penalty.
            if (weapon.Type2 == ItemTemplate.ItemAdvansedType.OneHandSword)
            {
                if (DamagedLimbs[RightHand] > 0)
                {
                    penalty *= 0.5f;
                }
            }
            else if (weapon.Type2 == ItemTemplate.ItemAdvansedType.TwoHandSword)
            {
                if (DamagedLimbs[RightHand] > 0)
                {
                    penalty *= 0.7f;
                }
                if (DamagedLimbs[LeftHand] > 0)
                {
                    penalty *= 0.8f;
                }
            }
            if (DamagedLimbs[LeftLeg] > 0)
            {
                penalty *= 0.85f;
            }
            if (DamagedLimbs[RightLeg] > 0)
            {
                penalty *= 0.85f;
            }
            // (BaseAttack plus weapon attack) times the penalty, doubled while the accuracy effect
            // is active and times 1.1 with StrongHand.
            return (int)((BaseAttack + weapon.Attack()) * penalty * (1 + (Effects[AccuracyEffect] > 0 ? 1 : 0)) * (SelfPerks.StrongHand ? 1.1f : 1f));
        }
    }

    internal string DamageToString()
    {
        Item weapon = SelfInventory.GetEquppedItem(1);
        // The lower bound includes the StrongHand bonus but the upper bound does not, matching the
        // random range used in Damage. Retribution is not shown. With Strength 5 the factor is
        // 1.5.
        return (int)(weapon.DamageMin * (1 + Strength / 10f) * (SelfPerks.StrongHand ? 1.1f : 1f)) + " - " +
               (int)(weapon.DamageMax * (1 + Strength / 10f));
    }

    /// <summary>
    /// Урон
    /// </summary>
    internal int Damage
    {
        get
        {
            Item weapon = SelfInventory.GetEquppedItem(1);
            // While the accuracy effect is active, damage is always the weapon's maximum, with no
            // roll.
            if (Effects[AccuracyEffect] > 0)
            {
                return (int)(weapon.DamageMax * (1 + Strength / 10f) *
                             (SelfPerks.Retribution ? HP < MaxHP / 3 ? 1.4f : 1f : 1f));
            }
            // Rolls between the minimum (times 1.1 with StrongHand) and the maximum, then
            // multiplies by 1 + Strength / 10. Retribution multiplies by 1.4 when HP is below a
            // third of MaxHP, for example under 166.67 when MaxHP is 500.
            return (int)(UnityEngine.Random.Range(weapon.DamageMin * (SelfPerks.StrongHand ? 1.1f : 1f), weapon.DamageMax) * (1 + Strength / 10f) * (SelfPerks.Retribution ? HP < MaxHP / 3 ? 1.4f : 1f : 1f));
        }
    }

    /// <summary>
    /// Стоимость атаки
    /// </summary>
    internal int AttackSpCost
    {
        get
        {
            Item weapon = SelfInventory.GetEquppedItem(1);
            // The energy cost of an attack comes entirely from the weapon in slot 1.
            return weapon.SPCost();
        }
    }

    /// <summary>
    /// Защита
    /// </summary>
    public int GetDefence(int bodypart, float attackAngle = 180)
    {
        // DeadlyFactor, times 1.5 in defensive stance. The angle parameter is then replaced by a
        // multiplier: 180 gives 1, 120 or 240 give 0.9, 60 or 300 give 0.7, and any other value,
        // including 0, gives 0.5.
        float penalty = 1 * DeadlyFactor * (DefensiveStance ? 1.5f : 1);
        //определяем коэффициенты урона в зависимости от направления атаки
        //С - 180
        //Д - 120, 240
        //Б - 60, 300
        //Е - 0
        attackAngle = attackAngle == 180 ? 1f : (attackAngle == 120) || (attackAngle == 240) ? 0.9f : (attackAngle == 60) || (attackAngle == 300) ? 0.7f : 0.5f;
        // Each damaged leg multiplies defence by 0.85, so two damaged legs leave about 0.72.
        if (DamagedLimbs[RightLeg] > 0)
        {
            penalty *= 0.85f;
        }
        if (DamagedLimbs[LeftLeg] > 0)
        {
            penalty *= 0.85f;
        }
        int deff = 0;
        // Each part adds a flat base to the defence of its armour slots. A bodypart outside 0 to 5
        // matches no case and keeps 0.
        switch (bodypart)
        {
            case LeftHand:
                deff = 20 +
                    SelfInventory.GetEquppedItem(8).Defence() +
                    SelfInventory.GetEquppedItem(6).Defence() +
                    SelfInventory.GetEquppedItem(4).Defence();
                break;
            case Head:
                deff = 30 +
                    SelfInventory.GetEquppedItem(3).Defence();
                break;
            case RightHand:
                deff = 20 +
                    SelfInventory.GetEquppedItem(7).Defence() +
                    SelfInventory.GetEquppedItem(9).Defence() +
                    SelfInventory.GetEquppedItem(4).Defence();
                break;
            case LeftLeg:
                deff = 15 +
                    SelfInventory.GetEquppedItem(2).Defence() +
                    SelfInventory.GetEquppedItem(11).Defence() +
                    SelfInventory.GetEquppedItem(10).Defence();
                break;
            case RightLeg:
                deff = 15 +
                    SelfInventory.GetEquppedItem(2).Defence() +
                    SelfInventory.GetEquppedItem(12).Defence() +
                    SelfInventory.GetEquppedItem(10).Defence();
                break;
            // Body has no flat base and relies only on slots 5 and 4.
            case Body:
                deff = 0 +
                    SelfInventory.GetEquppedItem(5).Defence() +
                    SelfInventory.GetEquppedItem(4).Defence();
                break;
        }
        // Shield and weapon defence count only for multipliers of 0.9 and 1, that is, attacks from
        // 180, 120 or 240.
        if (attackAngle > 0.7f)
        {
            // A damaged left hand halves the shield bonus with integer division; a damaged right
            // hand does the same for a one-handed sword.
            if (SelfInventory.GetEquppedItem(0).Type1 == ItemTemplate.ItemBasicType.Shield)
            {
                deff += SelfInventory.GetEquppedItem(0).Defence() / (DamagedLimbs[LeftHand] > 0 ? 2 : 1);
            }
            if (SelfInventory.GetEquppedItem(1).Type2 == ItemTemplate.ItemAdvansedType.OneHandSword)
            {
                deff += SelfInventory.GetEquppedItem(1).Defence() / (DamagedLimbs[RightHand] > 0 ? 2 : 1);
            }
            if (SelfInventory.GetEquppedItem(1).Type2 == ItemTemplate.ItemAdvansedType.TwoHandSword)
            {
                deff += (int)(SelfInventory.GetEquppedItem(1).Defence() * (DamagedLimbs[RightHand] > 0 ? 0.7f : 1) *
                    (DamagedLimbs[LeftHand] > 0 ? 0.8f : 1));
            }
        }

        // Example: deff 40, BaseDefence 10, penalty 1, FleeFactor 1 and a 0.9 angle give (40 + 10)
        // × 0.9 = 45.
        return (int)((deff + BaseDefence) * penalty * FleeFactor * attackAngle);
    }

    public int GetAverageDefence()
    {
        int value = 0;
        // Covers body parts 0 to 5 at the default 180-degree angle. The int sum is divided by 6,
        // dropping any remainder.
        for (int i = 0; i < 6; i++)
        {
            value += GetDefence(i);
        }
        return value / 6;
    }

    public int GetAbsorb(int bodypart)
    {
        int ab = 0;
        // Random.Range with ints excludes the upper bound, so absorption fails only when 0 is
        // rolled: a 1 in 20 chance, or 1 in 10 when the slot-3 item has id 42.
        if (UnityEngine.Random.Range(0, 20 / (SelfInventory.GetEquppedItem(3).ItemId == 42 ? 2 : 1)) != 0)
        {
            switch (bodypart)
            {
                // Each absorbing piece loses one durability per hit. For the left hand, slot 4
                // gives only half its absorption, and a coin flip picks slot 6 or slot 8.
                case LeftHand:
                    ab += SelfInventory.GetEquppedItem(4).DamageAbsorption / 2;
                    SelfInventory.GetEquppedItem(4).AddDurability(-1);
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        ab += SelfInventory.GetEquppedItem(6).DamageAbsorption;
                        SelfInventory.GetEquppedItem(6).AddDurability(-1);
                    }
                    else
                    {
                        ab += SelfInventory.GetEquppedItem(8).DamageAbsorption;
                        SelfInventory.GetEquppedItem(8).AddDurability(-1);
                    }
                    break;
                case Head:
                    ab += SelfInventory.GetEquppedItem(3).DamageAbsorption;
                    SelfInventory.GetEquppedItem(3).AddDurability(-1);
                    break;
                // Same as the left hand, but slot 4 gives its full absorption and the coin flip
                // picks slot 7 or slot 9.
                case RightHand:
                    ab += SelfInventory.GetEquppedItem(4).DamageAbsorption;
                    SelfInventory.GetEquppedItem(4).AddDurability(-1);
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        ab += SelfInventory.GetEquppedItem(7).DamageAbsorption;
                        SelfInventory.GetEquppedItem(7).AddDurability(-1);
                    }
                    else
                    {
                        ab += SelfInventory.GetEquppedItem(9).DamageAbsorption;
                        SelfInventory.GetEquppedItem(9).AddDurability(-1);
                    }
                    break;
                // Slot 10 always absorbs, and a coin flip adds either the shared slot 2 or the
                // leg's own slot (11 here, 12 for the right leg).
                case LeftLeg:
                    ab += SelfInventory.GetEquppedItem(10).DamageAbsorption;
                    SelfInventory.GetEquppedItem(10).AddDurability(-1);
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        ab += SelfInventory.GetEquppedItem(2).DamageAbsorption;
                        SelfInventory.GetEquppedItem(2).AddDurability(-1);
                    }
                    else
                    {
                        ab += SelfInventory.GetEquppedItem(11).DamageAbsorption;
                        SelfInventory.GetEquppedItem(11).AddDurability(-1);
                    }
                    break;
                case RightLeg:
                    ab += SelfInventory.GetEquppedItem(10).DamageAbsorption;
                    SelfInventory.GetEquppedItem(10).AddDurability(-1);
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        ab += SelfInventory.GetEquppedItem(2).DamageAbsorption;
                        SelfInventory.GetEquppedItem(2).AddDurability(-1);
                    }
                    else
                    {
                        ab += SelfInventory.GetEquppedItem(12).DamageAbsorption;
                        SelfInventory.GetEquppedItem(12).AddDurability(-1);
                    }
                    break;
                // Body always takes absorption and durability loss from both slots 4 and 5, with
                // no coin flip.
                case Body:
                    ab += SelfInventory.GetEquppedItem(4).DamageAbsorption;
                    SelfInventory.GetEquppedItem(4).AddDurability(-1);
                    ab += SelfInventory.GetEquppedItem(5).DamageAbsorption;
                    SelfInventory.GetEquppedItem(5).AddDurability(-1);
                    break;
            }
        }
        return ab;
    }

    /// <summary>
    /// Скорость передвижения
    /// </summary>
    internal float MoveSpeed
    {
        // Weight above 20 + 15 × Endurance adds to the turn time. For example, Endurance 2 and
        // weight 60 add 10, so with SpeedTime 410 the result is 500 / 420.
        get { return 500f / (SpeedTime + Mathf.Max(0, SelfInventory.EuippedWeight() - 20 - 15 * Endurance)); }
    }

    /// <summary>
    /// Скорость атаки
    /// </summary>
    internal float AttackSpeed
    {
        // Weapon speed times 500 divided by SpeedTime, so a shorter turn time gives a higher
        // attack speed.
        get { return SelfInventory.GetEquppedItem(1).Speed * 500f / SpeedTime; }
    }

    /// <summary>
    /// Время атаки
    /// </summary>
    internal int AttackTime
    {
        get
        {
            // With the slot-3 item of id 44, attack time scales from 1× at full HP down to 0.5× at
            // 0 HP; Mathf.Lerp clamps HP / MaxHP to the 0 to 1 range.
            if (SelfInventory.GetEquppedItem(3).ItemId == 44)
            {
                return (int)((SpeedTime / SelfInventory.GetEquppedItem(1).Speed) * Mathf.Lerp(0.5f, 1f, HP / MaxHP));
            }
            return (int)(SpeedTime / SelfInventory.GetEquppedItem(1).Speed);
        }
    }

    /// <summary>
    /// Время передвижения
    /// </summary>
    internal int MoveTime
    {
        // Each damaged leg adds one more multiple of the base time, so both legs damaged triples
        // it.
        get { return (SpeedTime + Mathf.Max(0, SelfInventory.EuippedWeight() - 20 - 15 * Endurance)) * (1 + (DamagedLimbs[LeftLeg] > 0 ? 1 : 0) + (DamagedLimbs[RightLeg] > 0 ? 1 : 0)); }
    }

    /// <summary>
    /// Стоимость преследования
    /// </summary>
    public float RunSPCost
    {
        get { return 100 + SelfInventory.EuippedWeight(); }
    }

    public float PercentHp
    {
        // MaxHP is a float, so this is float division and not integer division.
        get { return HP / MaxHP; }
    }

    public float PercentSp
    {
        get { return SP / MaxSP; }
    }

    //востановление эенергии
    public void RegenSP(int time)
    {
        // Regenerates MaxSP / 5000 per time unit, scaled by DeadlyFactor and by 1.2 with the
        // slot-3 item of id 41. For example, MaxSP 500 and time 1000 give 100. A negative time
        // drains SP.
        AddSP(((MaxSP / 5000f) * time * DeadlyFactor) * (SelfInventory.GetEquppedItem(3).ItemId == 41 ? 1.2f : 1));
    }

    //Добавление энергии
    public void AddSP(float value)
    {
        // Keeps SP within 0 and MaxSP.
        SP = Mathf.Max(0, Mathf.Min(MaxSP, SP + value));
    }

    //Добавление жизни
    public void AddHP(float value)
    {
        // HP is clamped to 0 to MaxHP and truncated to int.
        HP = (int)Mathf.Max(0, Mathf.Min(MaxHP, HP + value));
        // Reaching full HP also clears every limb counter, including those at 10000 or more.
        if (HP == MaxHP)
        {
            RegenLimbsFull();
        }
    }

    /// <summary>
    /// Максимальное HP
    /// </summary>
    internal float MaxHP
    {
        // Grows 10% per Life point and is truncated. Life 0 gives 500; Life 5 gives 500 × 1.61051
        // = 805.
        get { return (int)(500f * Mathf.Pow(1.1f, Life)); }
    }

    /// <summary>
    /// Максимальное SP
    /// </summary>
    internal float MaxSP
    {
        get { return (int)(500f * Mathf.Pow(1.1f, Endurance)); }
    }

    /// <summary>
    /// Время хода
    /// </summary>
    internal int SpeedTime
    {
        // 500 − Speed × (33 − Speed). For example, Speed 3 gives 410, or 328 with the speed effect
        // (× 0.8); having the defence effect as well adds 0.2 back, giving 410.
        get { return (int)((500 - (Speed * (33 - Speed))) * (1 - (Effects[SpeedEffect] > 0 ? 0.2f : 0) + (Effects[DefenceEffect] > 0 ? 0.2f : 0))); }
    }

    /// <summary>
    /// Базовая атака
    /// </summary>
    internal int BaseAttack
    {
        get { return (100 + Lvl); }
    }

    /// <summary>
    /// Базовая защита
    /// </summary>
    internal int BaseDefence
    {
        // The Dodger perk doubles base defence; for example, Lvl 5 gives 10, or 20 with Dodger.
        get { return (5 + Lvl) * (SelfPerks.Dodger ? 2 : 1); }
    }

    internal float DeadlyFactor
    {
        get
        {
            if (SelfPerks.ImmunityToPain)
            {
                return 1;
            }
            // Equals 1 at half HP or above and falls to 0.5 at 0 HP. For example, HP 125 of 500
            // gives 0.5 + 0.5 × 0.5 = 0.75.
            return 0.5f + Math.Min(1f, ((HP * 2) / MaxHP)) * 0.5f;
        }
    }

    public int Lvl
    {
        // One more than the sum of the four stats, so a new character with all stats at 0 is level
        // 1.
        get { return Life + Strength + Speed + Endurance + 1; }
    }

    #region Old Stuff

    public void ResetDefence()
    {
        // Restores the defence multipliers that GetDefence reads to their neutral values.
        FleeFactor = 1;
        DefensiveStance = false;
    }

    public void RegenLimbs(int time)
    {
        for (int i = 0; i < DamagedLimbs.Length; i++)
        {
            // Counters of 10000 or more are skipped here and are cleared only by RegenLimbsFull.
            if (DamagedLimbs[i] < 10000)
            {
                if (SelfPerks.ImmunityToPain)
                {
                    DamagedLimbs[i] = 0;
                }
                else
                {
                    DamagedLimbs[i] = Mathf.Max(0, DamagedLimbs[i] - time);
                }
            }
        }
    }

    public void Detoxication(int time)
    {
        int regentime = 0;
        // For each effect, regentime is the lesser of its remaining duration and the elapsed time,
        // so an effect that ends partway through only applies its remainder.
        for (int i = 0; i < Effects.Length; i++)
        {
            if (Effects[i] > time)
            {
                regentime = time;
            }
            else
            {
                regentime = Effects[i];
            }
            // Bleeding drains HP by regentime / 2 and SP by regentime / 4 (integer division), but
            // never below 1.
            if (i == BleedingEffect)
            {
                HP = Mathf.Max(1, HP - regentime / 2);
                SP = Mathf.Max(1f, SP - regentime / 4);
            }
            // Healing restores regentime / 7 percent of MaxHP, so 700 time units heal a full bar.
            // It also mends limbs and drains SP through RegenSP with a negative time.
            if (i == HealEffect)
            {
                AddHP((regentime / 14f) * 2 * MaxHP * 0.01f);
                RegenLimbs(regentime);
                RegenSP((int)(-regentime * 0.5f));
            }
            // The duration is reduced by the full elapsed time, floored at 0.
            Effects[i] = Mathf.Max(0, Effects[i] - time);
        }
    }

    public void RegenLimbsFull()
    {
        // Unlike RegenLimbs, this clears every limb regardless of value.
        for (int i = 0; i < DamagedLimbs.Length; i++)
        {
            DamagedLimbs[i] = 0;
        }
    }

    #endregion

    #region General additional stuff

    public int Gold
    {
        get { return gold; }
        set
        {
            // Only a non-AI mob standing in town triggers an autosave on a gold change.
            if (!AI && Status == BasicStatus.InTown)
            {
                // Save is handed to a UnityTimer.Timer with 0.1 rather than called here; gold is
                // assigned on the next line, after the timer is created.
                new UnityTimer.Timer(Save, 0.1f);
            }
            gold = value;
        }
    }

    #endregion
}

/// <summary>
/// Per-mob perk ownership as a bool mask over the static PerksDB table, with named accessors and an
/// IMGUI purchase list.
/// </summary>
public class Perks
{
    #region Nested classes and enumerations

    /// <summary>
    /// One perk's price plus localized name and description, stored under the "ru" and "en" keys.
    /// </summary>
    public class Perk
    {
        public readonly int Cost;
        private readonly Dictionary<string, string> name = new Dictionary<string, string>();
        private readonly Dictionary<string, string> description = new Dictionary<string, string>();

        public Perk(string nameru, string nameen, string descriptionru, string descriptionen, int cost)
        {
            name.Add("ru", nameru);
            name.Add("en", nameen);
            description.Add("ru", descriptionru);
            description.Add("en", descriptionen);
            Cost = cost;
        }

        public string Name
        {
            get
            {
                string value;
                // Any language other than "ru" or "en" returns "none".
                return name.TryGetValue(Localization.Language, out value) ? value : "none";
            }
        }

        public string Description
        {
            get
            {
                string value;
                return description.TryGetValue(Localization.Language, out value) ? value : "none";
            }
        }
    }
    #endregion

    private readonly Mob _player;
    /// <summary>
    /// One flag per PerksDB entry, saved as 1 or 0 by Mob.Save.
    /// </summary>
    public bool[] AvailablePerksMask = new bool[PerksDB.Length];

    public Perks(Mob player)
    {
        _player = player;
    }

    /// <summary>
    /// Each entry's index is its mask index, so the accessors below and saved games depend on this
    /// order.
    /// </summary>
    public static Perk[] PerksDB = {
        new Perk(
            "ТВЕРДАЯ РУКА",
            "STRONG HAND",
            "Ваши атаки становятся точнее.",
            "Your attacks will become more accurate.",
            1350),
        new Perk(
            "ВЁРТКОСТЬ",
            "DODGER",
            "Вы легче избегаете атаки противников.",
            "It is easier for you to avoid enemy attacks.",
            1350),
        new Perk(
            "СТАЛЬНОЕ ТЕЛО",
            "STEEL BODY",
            "Вы получаете меньше урона.",
            "You receive less damage.",
            1350),
        new Perk(
            "ЛОВКОСТЬ РУК",
            "PRESTIDIGITATION",
            "Вы меняете оружие и используете зелья быстрее.",
            "You change weapons and use potions quicker.",
            2700),
        new Perk(
            "КРЕПКИЕ КОНЕЧНОСТИ",
            "STURDY LIMBS",
            "Ваши конечности получают меньше урона.",
            "Your limbs receive less damage.",
            2700),
        new Perk(
            "РАЖ",
            "RAGE",
            "После убийства ваш ход наступает быстрее.",
            "After killing an enemy, your turn will come sooner.",
            2700),
        new Perk(
            "ХИМИК",
            "CHEMIST",
            "Время действия зелий удваивается.",
            "Duration of potions doubles.",
            5400),
        new Perk(
            "РАСПЛАТА",
            "RETRIBUTION",
            "При низких ОЗ ваш урон возрастает.",
            "At low LP increases your damage.",
            5400),
        new Perk(
            "НЕВОСПРИИМЧИВОСТЬ К БОЛИ",
            "IMMUNITY TO PAIN",
            "Вы легче переносите повреждения.",
            "You tolerate damage more easily.",
            10800),
        new Perk(
            "ОБМАН СМЕРТИ",
            "CHEATING DEATH",
            "При ОЗ больше 1, смертельный урон не убъет вас.",
            "With more than 1 LP, lethal damage will not kill you.",
            10800),
    };

    /// <summary>
    /// Fixed indices matching the PerksDB order; reordering the table changes which perk each
    /// accessor reports.
    /// </summary>
    public bool StrongHand { get { return AvailablePerksMask[0]; } }
    public bool Dodger { get { return AvailablePerksMask[1]; } }
    public bool SteelBody { get { return AvailablePerksMask[2]; } }
    public bool Prestidigitation { get { return AvailablePerksMask[3]; } }
    public bool SturdyLimbs { get { return AvailablePerksMask[4]; } }
    public bool Rage { get { return AvailablePerksMask[5]; } }
    public bool Chemist { get { return AvailablePerksMask[6]; } }
    public bool Retribution { get { return AvailablePerksMask[7]; } }
    public bool ImmunityToPain { get { return AvailablePerksMask[8]; } }
    public bool CheatingDeath { get { return AvailablePerksMask[9]; } }

    public void Draw(int x, int y)
    {
        // Read once per draw, so prices shown in one frame all use the same owned-perk count.
        float costPower = GetPerkCostFactor();
        GUI.Label(new Rect(x + 40, y + 40 - 10, 388, 50), "  <color=#d5b372><size=20>" + Localization.GetPhrase("perks").ToUpper() + "</size></color>", "HelpText");
        for (int i = 0; i < PerksDB.Length; i++)
        {
            if (!AvailablePerksMask[i])
            {
                // Base cost times 1.4 per owned perk. For example, 1350 becomes 1890 with one perk
                // owned and 2646 with two.
                int cost = (int)(PerksDB[i].Cost * costPower);
                // A purchase button is shown only when the price is affordable; otherwise the
                // price is drawn in red with no button.
                if (_player.Gold >= cost)
                {
                    if (GUI.Button(new Rect(x, y + 52 * i + 7 + 52, 443, 51), string.Empty, "SpecialTapButton"))
                    {
                        // Copies the loop index so the confirm delegate uses this row's perk,
                        // because a for-loop variable is shared across iterations.
                        int temp = i;
                        // On confirmation, the perk is marked owned and cost is taken through the
                        // Gold setter, which can schedule a save while in town.
                        DialogBox.AddDialogBox(
                            string.Format("<size=18>" + Localization.GetPhrase("perkDialog") + "</size>", PerksDB[i].Name, cost),
                            Localization.GetPhrase("yes").ToUpper(),
                            delegate { AvailablePerksMask[temp] = true; _player.Gold -= cost; },
                            Localization.GetPhrase("no").ToUpper(),
                            null);
                    }
                    Drawing.DrawTexture(x + 330, y + 60 + 52 * i, GuiInterface.Textures[191]);
                    GUI.Label(new Rect(x + 340, y + 50 + 52 * i, 100, 40), cost.ToString(), "CreateCharText");
                }
                else
                {
                    Drawing.DrawTexture(x + 330, y + 60 + 52 * i, GuiInterface.Textures[191]);
                    GUI.Label(new Rect(x + 340, y + 50 + 52 * i, 100, 40), "<color=red>" + cost + "</color>", "CreateCharText");
                }
            }
            else
            {
                // Owned perks get a texture in place of the button and no price.
                GUI.DrawTexture(new Rect(x, y + 52 * i + 7 + 52, 443, 51), GuiInterface.Textures[34]);
            }
            // The name and description are drawn for every row, owned or not, at 52-pixel row
            // spacing.
            GUI.Label(new Rect(x + 40, y + 63 + 52 * i, 388, 50), "    <color=#386db4>" + PerksDB[i].Name + "</color>\r\n    " + PerksDB[i].Description, "HelpText");
            GUI.DrawTexture(new Rect(x, y + 108 + 52 * i, 443, 5), GuiInterface.Textures[5]);
        }
        GUI.DrawTexture(new Rect(x, y + 108 - 52, 443, 5), GuiInterface.Textures[5]);
    }

    private float GetPerkCostFactor()
    {
        int counter = 0;
        for (int i = 0; i < AvailablePerksMask.Length; i++)
        {
            if (AvailablePerksMask[i])
            {
                counter++;
            }
        }
        // 1.4 raised to the number of owned perks, so it is 1 when none are owned.
        return Mathf.Pow(1.4f, counter);
    }
}
