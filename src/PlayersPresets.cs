/*
 * Builds computer-controlled opponents from an integer type code and gives each one an id from a
 * shared counter. CreatePlayer creates a Mob and runs the one preset block that matches the code.
 * The presets are fixed loadouts (1 to 15), a portal copy of the current player (16), a
 * level-scaled duelist (999), a random mob (100) and a wanderer (1000). It then applies shared
 * steps in a fixed order: a chaos bonus for every type except 100, the portal-level bonus, a
 * random skin, a speed cap of 17, HP and SP refill, the id, and finally equipping every inventory
 * item. Several branches read StartGame.Player1 and Portals, so both must be ready before the
 * call.
 */
using UnityEngine;

/// <summary>
/// Has only static members, so the id counter below is shared by every mob created through this
/// class.
/// </summary>
public class PlayersPresets
{
    /// <summary>
    /// Last id handed out. It starts at 0, so the first mob gets id 1, and nothing here resets it
    /// between calls.
    /// </summary>
    private static int nextId = 0;
    /// <summary>
    /// Increments before returning, so successive calls yield 1, 2, 3 and so on.
    /// </summary>
    private static int GetNextId()
    {
        nextId++;
        return nextId;
    }

    /// <summary>
    /// Returns a new Mob set up for the given type code. The type checks are separate ifs on
    /// distinct values, so at most one preset block runs. A code with no block, such as 0 or 17,
    /// keeps the Mob defaults and only receives the shared steps at the end. Those later steps add
    /// to whatever the preset assigned, and the speed cap comes only after all of them.
    /// </summary>
    public static Mob CreatePlayer(int type)
    {
        Mob m = new Mob();
        m.Type = type;
        m.AI = true;

        // Простые мобы, фэнтези
        if (type == 1)
        {
            // Presets 1 to 15 assign stats directly rather than adding to them, so they replace
            // the constructor values; each also picks items, gold, one run flag and an attack
            // body-part list.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(32)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(34)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));

            m.Life = -7;
            m.Strength = -3;
            m.Speed = -1;
            m.Endurance = -1;
            m.Gold = 190;

            m.Ai50Run = true;
            m.AiAttackBodyPart = new int[] { 1, 0, 3, 5, 4, 2, 2 };
        }
        if (type == 2)
        {
            // Only Constitution slot 0 is changed here; the other slots keep their constructor
            // values.
            m.Constitution[0] = 1.2f;
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(27)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(52)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(35)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(36)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39)));

            m.Life = 5;
            m.Strength = 0;
            m.Speed = -6;
            m.Endurance = 4;
            m.Gold = 400;
            m.AiSmartRun = true;
            m.AiAttackBodyPart = new int[] { 1, 1, 0, 3, 5, 4, 2, 4, 5, 10 };
        }
        if (type == 3)
        {
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(1)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(34)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38)));

            m.Life = -4;
            m.Strength = -2;
            m.Speed = 0;
            m.Endurance = 0;
            m.Gold = 300;

            m.AiOnlyRun = true;
            m.AiAttackBodyPart = new int[] { 1, 0, 3, 3, 5, 4, 2 };
        }
        if (type == 4)
        {
            // Differs from type 2 in its items (33, 3 and 34 replace 27 and 52), Life 4 instead of
            // 5, and one fewer leading 1 in the attack list.
            m.Constitution[0] = 1.2f;
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(33)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(3)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(34)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(35)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(36)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39)));

            m.Life = 4;
            m.Strength = 0;
            m.Speed = -6;
            m.Endurance = 4;
            m.Gold = 400;
            m.AiSmartRun = true;
            m.AiAttackBodyPart = new int[] { 1, 0, 3, 5, 4, 2, 4, 5, 10 };
        }
        if (type == 5)
        {
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(0)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(34)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39)));

            m.Life = -4;
            m.Strength = 0;
            m.Speed = 0;
            m.Endurance = 0;
            m.Gold = 310;
            m.Ai50Run = true;
            m.AiAttackBodyPart = new int[] { 1, 0, 3, 3, 5, 4, 2, 2 };
        }
        if (type == 6)
        {
            // Random.Range with int arguments excludes the upper bound, so the index is 0 to 3.
            // Three of the four entries are 0, so template 0 is chosen with chance 3/4 and
            // template 33 with chance 1/4.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(new int[] { 0, 0, 0, 33 }[Random.Range(0, 4)])));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(34)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39)));

            m.Life = -4;
            m.Strength = 2;
            m.Speed = 2;
            m.Endurance = 2;
            m.Gold = 350;
            m.Ai50Run = true;
            m.AiAttackBodyPart = new int[] { 1, 1, 0, 3, 3, 5, 4, 2 };
        }
        if (type == 7)
        {
            m.Constitution[0] = 1.1f;
            // The arguments follow the order the type 16 copy uses: template, durability, upgrade,
            // 1, mod index. This weapon gets durability 1000000, upgrade 10 and mod index -1,
            // which is the value the copy also passes when no mod is set.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(0), 1000000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(47)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(48)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(49)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(50)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(51)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(40)));

            m.Life = 10;
            m.Strength = 5;
            m.Speed = 5;
            m.Endurance = 5;
            m.SelfPerks.AvailablePerksMask[2] = true;
            m.Gold = 500;
            m.AiControlImmune = true;

            m.AiSmartRun = true;
            m.AiAttackBodyPart = new int[] { 1, 1, 0, 3, 5, 4, 2 };
            // The drop list names the same template 40 that was added above. Types 9, 12 and 14
            // follow this pattern with 41, 43 and 44, each with DropChanse 0.
            m.ItemsToDropIDs = new int[] { 40 };
            m.DropChanse = 0;
        }
        if (type == 8)
        {
            m.Constitution[0] = 0.85f;
            // Picks template 1 or 32 with equal chance and gives it upgrade 5.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(new int[] { 1, 32 }[Random.Range(0, 2)]), 1000000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(34)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(35)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(36)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));
            
            m.Life = -5;
            m.Strength = -3;
            m.Speed = 7;
            m.Endurance = 0;
            m.Gold = 280;
            m.Ai50Run = true;

            m.AiAttackBodyPart = new int[] { 0, 3, 5, 4, 5, 4, 5, 4, 2 };
        }
        if (type == 9)
        {
            // Like type 7, but template 28 is the upgraded weapon. Speed 10 replaces Strength 5
            // and Speed 5, Ai50Run replaces AiSmartRun, and AiNoMove is set.
            m.Constitution[0] = 1.0f;
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(28), 1000000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(47)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(48)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(49)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(50)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(51)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(41)));

            m.Life = 10;
            m.Strength = 0;
            m.Speed = 10;
            m.Endurance = 5;
            m.SelfPerks.AvailablePerksMask[2] = true;
            m.Gold = 500;
            m.Ai50Run = true;

            m.AiControlImmune = true;
            m.AiNoMove = true;
            m.AiAttackBodyPart = new int[] { 1, 0, 3, 5, 4, 0, 3, 5, 4, 0, 3, 5, 4, 2, 10 };
            m.ItemsToDropIDs = new int[] { 41 };
            m.DropChanse = 0;
        }
        if (type == 10)
        {
            // Besides slot 0, Constitution slots 1, 4 and 5 are set. The weapon gets durability
            // 10000 and upgrade 5.
            m.Constitution[0] = 1.2f;
            m.Constitution[1] = 0.95f;
            m.Constitution[4] = 1.5f;
            m.Constitution[5] = 1.1f;
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(31), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(52)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(35)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(36)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39)));
            
            m.Life = 10;
            m.Strength = 2;
            m.Speed = -3;
            m.Endurance = 10;
            m.Gold = 500;
            m.AiSmartRun = true;

            m.SelfPerks.AvailablePerksMask[2] = true; //трехкрат
            m.SelfPerks.AvailablePerksMask[6] = true; //живуч


            m.AiDrinkArmor = true;
            m.AiDrinkLife = true;
            m.AiNoMove = true;
            m.AiAttackBodyPart = new int[] { 0, 3, 5, 4, 2, 2, 1, 10 };
        }
        if (type == 11)
        {
            // Uses the same Constitution slots as type 12 (0, 2, 4, 5), but picks weapon 27 or 31
            // at random with default constructor values and has no drop list.
            m.Constitution[0] = 1.1f;
            m.Constitution[2] = 0.95f;
            m.Constitution[4] = 1.5f;
            m.Constitution[5] = 1.1f;
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(new int[] { 27, 31 }[Random.Range(0, 2)])));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(34)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(35)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(36)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39)));

            m.Life = 5;
            m.Strength = 0;
            m.Speed = 0;
            m.Endurance = 5;
            m.Gold = 390;
            m.AiSmartRun = true;

            m.AiAttackBodyPart = new int[] { 0, 3, 5, 4, 2, 2, 1, 10 };
        }
        if (type == 12)
        {
            m.Constitution[0] = 1.2f;
            m.Constitution[2] = 0.95f;
            m.Constitution[4] = 1.5f;
            m.Constitution[5] = 1.1f;
            // Most items get durability 10000 and upgrade 10. Templates 48 and 43 use the plain
            // constructor instead.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(27), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(47), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(48)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(49), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(50), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(51), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(43)));

            m.Life = 20;
            m.Strength = 0;
            m.Speed = 0;
            m.Endurance = 20;
            m.Gold = 500;
            m.AiSmartRun = true;

            m.SelfPerks.AvailablePerksMask[2] = true;
            m.SelfPerks.AvailablePerksMask[7] = true;

            m.AiControlImmune = true;
            m.AiDrinkLife = true;
            m.AiSoulDestruction = true;
            m.AiAttackBodyPart = new int[] { 0, 3, 5, 4, 2, 1 };
            m.ItemsToDropIDs = new int[] { 43 };
            m.DropChanse = 0;
        }
        if (type == 13)
        {
            m.Constitution[0] = 1.1f;
            // Picks weapon 22 or 33 with equal chance. Every item in this preset gets durability
            // 10000 and upgrade 5.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(new int[] { 22, 33 }[Random.Range(0, 2)]), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(52), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(35), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(36), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39), 10000, 5, 1, -1));

            m.Life = 4;
            m.Strength = 2;
            m.Speed = 5;
            m.Endurance = 8;
            m.Gold = 400;
            m.AiSmartRun = true;
            m.SelfPerks.AvailablePerksMask[0] = true;
            m.SelfPerks.AvailablePerksMask[1] = true;
            m.SelfPerks.AvailablePerksMask[2] = true;   

            m.AiAttackBodyPart = new int[] { 0, 3, 5, 4, 1, 2 };
        }
        if (type == 14)
        {
            m.Constitution[0] = 1.2f;
            // Every item, including drop template 44, gets durability 10000 and upgrade 10.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(22), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(47), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(48), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(49), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(50), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(51), 10000, 10, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(44), 10000, 10, 1, -1));

            m.Life = 13;
            m.Strength = 3;
            m.Speed = 8;
            m.Endurance = 12;
            m.Gold = 500;
            m.AiSmartRun = true;

            m.AiNoMove = true;
            m.AiDrinkLife = true;
            m.AiDrinkArmor = true;
            m.AiControlImmune = true;
            m.SelfPerks.AvailablePerksMask[0] = true;
            m.SelfPerks.AvailablePerksMask[1] = true;
            m.SelfPerks.AvailablePerksMask[2] = true;


            m.AiAttackBodyPart = new int[] { 0, 3, 5, 4, 1, 1, 1, 2 }; 
            m.ItemsToDropIDs = new int[] { 44 };
            m.DropChanse = 0;
        }
        if (type == 15)
        {
            m.Constitution[0] = 1.2f;
            
            // The only fixed preset with a nonzero DropChanse (5) and no drop list.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(33)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(3)));

            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(52)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(48)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(49)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(50)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(51)));

            m.Life = 4;
            m.Strength = 0;
            m.Speed = 0;
            m.Endurance = 4;
            m.Gold = 500;
            m.AiSmartRun = true;

            m.AiAttackBodyPart = new int[] { 1, 0, 3, 5, 4, 2, 4, 5, 10 };
            m.DropChanse = 5;
        }

        //Портал эго
        if (type == 16)
        {
            // Portals.EgoCounter selects one of three variants. 0 gives a plain mob with all four
            // stats at 0. 1 mirrors the current player. Any other value, negatives included,
            // builds the fully upgraded version. The attack list and SkinType 4 set after this
            // chain apply to all three.
            if (Portals.EgoCounter == 0)
            {
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(0)));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(5)));

                m.Life = 0;
                m.Strength = 0;
                m.Speed = 0;
                m.Endurance = 0;
                m.Gold = 100;
                m.AiSmartRun = true;
            }
            else if (Portals.EgoCounter == 1)
            {
                // Clone gives the mob its own perk array, so later changes to the mob's mask, such
                // as the chaos perk roll, leave the player's mask untouched.
                m.SelfPerks.AvailablePerksMask = (bool[])StartGame.Player1.SelfPerks.AvailablePerksMask.Clone();
                for (int i = 0; i < StartGame.Player1.SelfInventory.Paperdoll.Length; i++)
                {
                    Item item = StartGame.Player1.SelfInventory.Paperdoll[i];
                    if (item == null)
                    {
                        continue;
                    }
                    // Takes the first mod slot with a positive value, not the largest one. An item
                    // with no positive mod passes -1. Only that one mod index, the current
                    // durability and the upgrade are carried over to the copy.
                    int bestMod = -1;
                    for (int j = 0; j < item.Mods.Length; j++)
                    {
                        if (item.Mods[j] > 0)
                        {
                            bestMod = j;
                            break;
                        }
                    }
                    m.SelfInventory.AddItem(new Item(item.Template, item.CurrentDurability, item.Upgrade, 1, bestMod));
                }
                m.Life = StartGame.Player1.Life;
                m.Strength = StartGame.Player1.Strength;
                m.Speed = StartGame.Player1.Speed;
                m.Endurance = StartGame.Player1.Endurance;
                // Uses the mob's own Lvl as it stands at this point, not the player's level.
                m.Gold = m.Lvl * 20 + 100;
            }
            else
            {
                // Every item gets upgrade 15. Weapon template 0 gets mod index 0, while every
                // other item gets -1.
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(0), 10000, 15, 1, 0));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(3), 10000, 15, 1, -1));
                //Кольца
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(24), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(25), 10000, 15, 1, -1));
                //бижа 
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(14), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(15), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(16), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(17), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(18), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(19), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(20), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(21), 10000, 15, 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(26), 10000, 15, 1, -1));
                //Все перки
                for (int i = 0; i < m.SelfPerks.AvailablePerksMask.Length; i++)
                {
                    // Enables every slot whatever the mask length, so this variant has all perks.
                    m.SelfPerks.AvailablePerksMask[i] = true;
                }

                m.Life = 11;
                m.Strength = 11;
                m.Speed = 11;
                m.Endurance = 11;
                m.AiDrinkArmor = true;
                m.AiDrinkAccuracy = true;
                m.AiDrinkLife = true;
                m.AiDrinkSpeed = true;
                m.Gold = 600000;
            }
            m.AiAttackBodyPart = new int[] { 1, 0, 3, 5, 4, 2, 10 };
            m.SkinType = 4;
        }
        //Странник
        if (type == 1000)
        {
            // Types 1000 and 16 are the only ones that skip the later skin roll, so this one keeps
            // the constructor's SkinType.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(26)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(17)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(18)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(19)));

            // One of four weapon templates, each with chance 1/4.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(new int[] { 22, 33, 0, 32 }[Random.Range(0, 4)])));

            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(24)));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(25)));

            // Integer division ties stats to the player's level in steps of 6. A level 30 player
            // gives 30/6+2 = 7 for all four stats, and gold of 0 to 189 plus 7*40, so 280 to 469.
            int stat = StartGame.Player1.Lvl / 6 + 2;
            m.Life = stat;
            m.Strength = stat;
            m.Speed = stat;
            m.Endurance = stat;
            m.Gold = Random.Range(0, 190) + stat * 40;

            m.AiSmartRun = true;
            m.AiStranger = true;
            m.AiAttackBodyPart = new int[] { 1, 0, 3, 5, 4, 2, 2 };
        }
        if (type == 999)
        {
            // The armor items get durability 10000 and upgrade 5. The weapon is built separately
            // so the build chosen below can set its Mods before it is added.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(35), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(36), 10000, 5, 1, -1));

            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38), 10000, 5, 1, -1));
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39), 10000, 5, 1, -1));

            // Upgrade is 0 to min(16, Lvl/3) inclusive, because the int upper bound is exclusive.
            // A level 20 player gives 20/3 = 6, so 0 to 6; from level 48 on the cap of 16 holds.
            Item myWeapon = new Item(VirtualItemDB.GetItem(new int[] { 0, 1, 22, 27, 31, 32, 33 }[Random.Range(0, 7)]), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1);

            // Level 20 gives 20/4+1 = 6 for each stat before the build adjustments below.
            int stat = StartGame.Player1.Lvl / 4 + 1;
            m.Life = stat;
            m.Strength = stat;
            m.Speed = stat;
            m.Endurance = stat;

            // Three equally likely builds. 0 adds template 42, raises slot 0 to 1.2 and moves
            // points into Life (+6, -2 from each other stat). 1 adds template 45, sets weapon mod
            // 4 and lowers slot 0 to 0.9. 2 adds template 46, sets weapon mod 6 and moves points
            // into Endurance the same way.
            int b = Random.Range(0, 3);
            if (b == 0)
            {
                m.Constitution[0] = 1.2f;

                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(42), 10000, 5, 1, -1));

                m.Endurance -= 2;
                m.Strength -= 2;
                m.Speed -= 2;
                m.Life += 6;
            }
            else if (b == 1)
            {
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(45), 10000, 5, 1, -1));

                myWeapon.Mods[4] = 1;
                m.Constitution[0] = 0.9f;
            }
            else if (b == 2)
            {
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(46), 10000, 5, 1, -1));

                myWeapon.Mods[6] = 1;
                m.Endurance += 6;
                m.Strength -= 2;
                m.Speed -= 2;
                m.Life -= 2;
            }
            // Added only now so the weapon carries the mod set by the chosen build.
            m.SelfInventory.AddItem(myWeapon);

            // Same gold formula as type 1000, using this type's stat value.
            m.Gold = Random.Range(0, 190) + stat * 40;

            m.AiSmartRun = true;
            m.AiAttackBodyPart = new int[] { 1, 0, 3, 5, 4, 2 };
            m.DropChanse = 2;
        }
        //Генерация случайного моба
        if (type == 100)
        {
            // Random.value > 0.95 gives about a 5% chance of an extra item, template 3 or 23.
            if (Random.value > 0.95f)
            {
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(new int[] { 3, 23 }[Random.Range(0, 2)]), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
            }
            // Every random mob gets one weapon from the same seven-template pool as type 999, with
            // its own upgrade roll.
            m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(new int[] { 0, 1, 22, 27, 31, 32, 33 }[Random.Range(0, 7)]), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
            // A 1-in-15 roll replaces the usual armor set with templates 47 to 52, each with its
            // own upgrade, but only while the portal level is above 0.
            if (Portals.Lvl > 0 && Random.Range(0, 15) == 0)
            {
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(51), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(52), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(49), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(50), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(47), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(48), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
            }
            else
            {
                // Range(0,20) > 0 holds for 19 of its 20 values. So templates 39, 38 and the 35/36
                // pair are each left out with chance 1/20, while 37 and 34 are always added.
                if (Random.Range(0, 20) > 0)
                {
                    m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(39), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
                }
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(37), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));

                if (Random.Range(0, 20) > 0)
                {
                    m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(38), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
                }
                
                // One shared upgrade roll, so templates 35 and 36 always come out at the same
                // level.
                int s = Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1);
                if (Random.Range(0, 20) > 0)
                {
                    m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(35), 10000, s, 1, -1));
                    m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(36), 10000, s, 1, -1));
                }
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(34), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
            }

            // Each stat is uniform over a to b inclusive, which is why b + 1 is passed. Level 40
            // gives a = 40/4-9 = 1 and b = 40/4+2 = 12; level 0 gives -9 to 2. Endurance is then
            // floored at -1.
            int a = StartGame.Player1.Lvl / 4 - 9;
            int b = StartGame.Player1.Lvl / 4 + 2;
            m.Life = Random.Range(a, b + 1);
            m.Strength = Random.Range(a, b + 1);
            m.Speed = Random.Range(a, b + 1);
            m.Endurance = Mathf.Max(-1, Random.Range(a, b + 1));
            // Slot 0 is 1 + (Endurance - Speed)/100, clamped to 0.85..1.15: Endurance 5 and Speed
            // 12 give 0.93. Slot 4 is 1 + (Life+10)/50 - (Speed+10)/100, clamped to 1..1.5: Life 8
            // and Speed 12 give 1.14. Slots 5 and 2 are 0.95 + (Life+10)/133, capped at 1.15: Life
            // 8 gives about 1.085.
            m.Constitution[0] = Mathf.Max(0.85f, Mathf.Min(1.15f, 1 + (m.Endurance + 10f) / 100 - (m.Speed + 10f) / 100));
            m.Constitution[4] = Mathf.Max(1f, Mathf.Min(1.5f, 1 + (m.Life + 10f) / 50 - (m.Speed + 10f) / 100));
            m.Constitution[5] = Mathf.Min(1.15f, 0.95f + (m.Life + 10f) / 133);
            m.Constitution[2] = Mathf.Min(1.15f, 0.95f + (m.Life + 10f) / 133);
            //Случайные перки из тех что есть
            int stack = 0;
            // Each pass has a 1/2 chance to unlock a perk and otherwise stops, with at most 8
            // passes, so each further perk halves the odds. The draw is limited to the first
            // min(8, 3 + Lvl/5) entries of a pool that skips 5 and 8. Level 0 allows perks 0, 1
            // and 2, and level 25 or more allows all eight. A repeated draw just sets the same
            // flag again.
            while (true)
            {
                stack++;
                if (Random.value > 0.5)
                {
                    m.SelfPerks.AvailablePerksMask[new int[] { 0, 1, 2, 3, 4, 6, 7, 9 }[Random.Range(0, Mathf.Min(8, 3 + StartGame.Player1.Lvl / 5))]] = true;
                }
                else
                {
                    break;
                }
                if (stack >= 8)
                {
                    break;
                }
            }

            // crush 0 to 4 (50%) gives Ai50Run, 5 to 7 (30%) gives AiOnlyRun, and 8 or 9 (20%)
            // gives AiSmartRun.
            int crush = Random.Range(0, 10);
            if (crush < 5)
            {
                m.Ai50Run = true;
            }
            else if (crush < 8)
            {
                m.AiOnlyRun = true;
            }
            else
            {
                m.AiSmartRun = true;
            }

            // Life drinking is always on. Armor is rolled at about 20%, speed and accuracy at
            // about 10% each, and soul destruction at about 5%, each independently.
            m.AiDrinkLife = true;
            if (Random.value > 0.8f)
            {
                m.AiDrinkArmor = true;
            }
            if (Random.value > 0.9f)
            {
                m.AiDrinkSpeed = true;
            }
            if (Random.value > 0.9f)
            {
                m.AiDrinkAccuracy = true;
            }
            if (Random.value > 0.95f)
            {
                m.AiSoulDestruction = true;
            }

            // Adds to the Mob's starting gold rather than replacing it. A mob of Lvl 10 adds
            // (10+36)*14 = 644, while 200 is the lowest amount ever added.
            m.Gold += Mathf.Max(200, (m.Lvl + 36) * 14);
            m.AiAttackBodyPart = new int[] { 0, 3, 5, 4, 1, 2, 10 };
        }
        else if (Portals.Chaos)
        {
            // This else belongs to the type 100 check, so while Portals.Chaos is set it runs for
            // every other code, fixed presets and type 16 included. Each stat gains 0 to Lvl/7
            // inclusive, so a level 21 player adds 0 to 3 per stat.
            m.Life += Random.Range(0, StartGame.Player1.Lvl / 7 + 1);
            m.Strength += Random.Range(0, StartGame.Player1.Lvl / 7 + 1);
            m.Speed += Random.Range(0, StartGame.Player1.Lvl / 7 + 1);
            m.Endurance += Random.Range(0, StartGame.Player1.Lvl / 7 + 1);
            m.AiDrinkLife = true;
            if (Random.value > 0.8f)
            {
                m.AiDrinkArmor = true;
            }
            if (Random.value > 0.9f)
            {
                m.AiDrinkSpeed = true;
            }
            if (Random.value > 0.9f)
            {
                m.AiDrinkAccuracy = true;
            }
            //Случайные перки из тех что есть
            int stack = 0;
            // Same capped perk roll as type 100. It only adds to the perks the preset already
            // enabled.
            while (true)
            {
                stack++;
                if (Random.value > 0.5)
                {
                    m.SelfPerks.AvailablePerksMask[new int[] { 0, 1, 2, 3, 4, 6, 7, 9 }[Random.Range(0, Mathf.Min(8, 3 + StartGame.Player1.Lvl / 5))]] = true;
                }
                else
                {
                    break;
                }
                if (stack >= 8)
                {
                    break;
                }
            }
            if (Random.value > 0.95f)
            {
                m.AiSoulDestruction = true;
            }
            if (Random.value > 0.95f)
            {
                // About a 5% chance of an extra template 3 or 23 item with a level-scaled upgrade,
                // as in type 100.
                m.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(new int[] { 3, 23 }[Random.Range(0, 2)]), 10000, Random.Range(0, Mathf.Min(16, StartGame.Player1.Lvl / 3) + 1), 1, -1));
            }
            // A mob of Lvl 10 adds 10*20+200 = 400.
            m.Gold += Mathf.Max(200, m.Lvl * 20 + 200);
        }
        //Бонус от уровня порталов
        if (Portals.Lvl > 0)
        {
            // Runs for every type after the preset and chaos steps, so a portal level of 3 adds 3
            // to each of the four stats.
            m.Life += Portals.Lvl;
            m.Strength += Portals.Lvl;
            m.Speed += Portals.Lvl;
            m.Endurance += Portals.Lvl;
        }
        //Случайный скин
        //Если это не странник и не порталы
        if (type != 1000 && type != 16)
        {
            // The second Random.value is a fresh draw, so skin 1 has about 1/2 chance and skins 2
            // and 3 about 1/4 each. Skin 2 trades 3 Speed for 4 points across Life, Endurance and
            // Strength. Skin 3 moves 4 points from Life and Endurance into Strength and Speed.
            if (Random.value > 0.5)
            {
                m.SkinType = 1;
            }
            else if (Random.value > 0.5f)
            {
                m.SkinType = 2;
                m.Life += 1;
                m.Endurance += 2;
                m.Strength += 1;
                m.Speed -= 3;
            }
            else
            {
                m.SkinType = 3;
                m.Life -= 2;
                m.Endurance -= 2;
                m.Strength += 2;
                m.Speed += 2;
            }
        }
        //Не превышаем предел скорости
        if (m.Speed > 17)
        {
            // Comes after every bonus above, so neither the portal level, chaos nor skin can leave
            // Speed above 17.
            m.Speed = 17;
        }
        //Полное здоровье
        m.AddHP(10000);
        //Полная сила духа
        m.AddSP(10000);
        // The id is taken only after the mob is fully configured, and every call uses up exactly
        // one id.
        m.id = GetNextId();
        //Надеть все вещи
        foreach (Item item in m.SelfInventory.Items)
        {
            // Equips every item added by the preset and later steps; EquipItem decides how items
            // competing for the same slot are handled.
            m.SelfInventory.EquipItem(item);
        }
        // Cleared last, after the gear is equipped, just before the mob is returned.
        m.IsPlayer = false;
        return m;
    }
}
