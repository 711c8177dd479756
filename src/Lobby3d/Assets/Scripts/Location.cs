/*
 * Runs one turn-based fight on a hex map: LoadObstacles reads a map mask, fills the obstacle list
 * and the pathfinding grid, and spawns every combatant into Players; TimePassed then repeatedly
 * picks the living combatant with the lowest CurrentTime, subtracts that time from all of them and
 * either hands control to the human (YouTurn) or runs AiTurn after a timer. Each action (Attack,
 * Move, Run, MoveBack, Rotate, ChangeWeapon, DrinkPotion) sets the actor's CurrentTime, clears
 * YouTurn and schedules TimePassed again, which closes the loop; Attack's call to TimePassed sits
 * inside its HitAction delegate, which it hands to BattleScene. Update and DrawGUI are called per
 * frame for camera easing and clamping, bar smoothing and the HUD, while Load, Reload and Stop
 * wrap scene changes in FrameTimers that show the loading screen for a few frames.
 * StartGame.Player1, the Players list and FindPathWorld's cell marks are the state all of these
 * share.
 */
using System.Collections;using System.Collections.Generic;using System;using System.Text;using System.Linq;using System.IO;using UnityEngine;
using UnityTimer;

public class Location
{
	/// <summary>
	/// Pivot the battle camera hangs on; copied from the lobby in the constructor and moved by
	/// Update, LoadObstacles and TimePassed.
	/// </summary>
	public Transform CameraCenter;
	/// <summary>
	/// Point the camera eases toward; Vector3.one * 1000 is the "no target" value that Update sets
	/// after arriving and then checks for. A new Location starts at the zero vector, which is not
	/// that value, so the first frames ease toward the clamped origin.
	/// </summary>
	public UnityEngine.Vector3 CameraCenterMoveTo;
	/// <summary>
	/// When set, Update re-aims CameraCenterMoveTo at this transform every frame, so the camera
	/// follows a moving AI actor; TimePassed clears it at each turn change.
	/// </summary>
	Transform CameraCenterMoveToTransform;

	/// <summary>
	/// Floor-tile prefab, loaded once by LoadObstacles and instantiated per walkable cell by
	/// DrawField.
	/// </summary>
	GameObject Hex;
	/// <summary>
	/// Pathfinding grid rebuilt by each LoadObstacles; cells marked true block paths, and besides
	/// static obstacles this covers every occupied cell, so every move, spawn and death must update
	/// the marks or FindPath routes through combatants.
	/// </summary>
	PathFind.World FindPathWorld;

	/// <summary>
	/// Divisor for time bars: a CurrentTime of 1000 fills a time bar once, and larger values wrap
	/// in DrawBar and DrawBigBar.
	/// </summary>
	float maxTime = 1000;
	public GameObject RootGameObject;
	/// <summary>
	/// Character prefab reloaded before each spawn in LoadObstacles; only used there.
	/// </summary>
	GameObject prefab;
	string locationName = string.Empty;

	/// <summary>
	/// Camera bounds on the world X/Z plane: x and y are the minimum X and Z, while width and
	/// height are used as the maximum X and Z, not as extents. LoadObstacles replaces this default
	/// with the map's limits.
	/// </summary>
	Rect cameraMoveLimit = new Rect(2, 10, 2 * 10, 3 * 10 + 1);

	int sizeX;
	int sizeY;

	/// <summary>
	/// Reset to zero by Update whenever no mouse button is held.
	/// </summary>
	Vector2 oldMousePos;

	public string LocationName
	{
		get
		{
			return locationName;
		}
		set
		{
			locationName = value;
		}
	}
	/// <summary>
	/// Grid width and height, written at the end of LoadObstacles and read by DrawField.
	/// </summary>
	public int SizeX
	{
		get
		{
			return sizeX;
		}
	}
	public int SizeY
	{
		get
		{
			return sizeY;
		}
	}

	public List<Vector2i> Obstacles = new List<Vector2i>(); //в списке те клетки, на которые нельзя переместиться (ввиду препядстия-непроходимости)
	/// <summary>
	/// Every combatant of the fight in spawn order; dead ones stay in the list with die set, so
	/// loops over it must check die or HP.
	/// </summary>
	public VisualPlayers Players = new VisualPlayers();
	
	/// <summary>
	/// Lobby.self must already exist, because its CameraCenter is copied here; RemoveTrash builds a
	/// fresh Location through this constructor.
	/// </summary>
	public Location()
	{
		CameraCenter = Lobby.self.CameraCenter;
	}

	/// <summary>
	/// Thin list wrapper with linear lookups by Mob id.
	/// </summary>
	public class VisualPlayers
	{
		public List<VisualPlayer> list = new List<VisualPlayer>();

		public VisualPlayers()
		{
		}

		/// <summary>
		/// Scans in spawn order and returns the first combatant whose Mob id matches, or null;
		/// Location.GetPlayer and the HUD depend on Player1 being in the list.
		/// </summary>
		public VisualPlayer GetPlayer(int id)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Player.id == id)
				{
					return list[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Index must be within list bounds; no check is made.
		/// </summary>
		public int GetId(int index)
		{
			return list[index].Player.id;
		}
	}

	/// <summary>
	/// Binds a Mob's stats to its scene object, hex cell, facing angle and team, and holds the
	/// smoothed bar values and move-interpolation state that Update and ProcessingMovements
	/// advance.
	/// </summary>
	public class VisualPlayer
	{
		/// <summary>
		/// Endpoints of the current world-space move; when both are equal the per-frame Move() does
		/// nothing.
		/// </summary>
		public Vector3 OldCoord = Vector3.zero;
		public Vector3 NewCoord = Vector3.zero;

		/// <summary>
		/// Seconds a move animation lasts: Move() divides deltaTime by it, and the action methods
		/// set it to match the delay of the TimePassed timer they start (1.4 for Move and Run, 2.0
		/// for MoveBack).
		/// </summary>
		public float timerSlower = 1.4f;
		Location _location;

		public Mob Player;
		public int Team;
		public Vector2i Coord;
		public int Angle;

		/// <summary>
		/// Trailing copies of PercentHp and PercentSp drawn as the red lag bar; they start at 0, so
		/// bars visibly fill at the start of a fight.
		/// </summary>
		public float PercentHPOld;
		public float PercentSPOld;

		public GameObject GO;
		public string Name;
		/// <summary>
		/// Set only by the kill branch of Attack's HitAction; dead combatants are skipped by turn
		/// order, lookups and OnlyOneTeam.
		/// </summary>
		public bool die;
		/// <summary>
		/// Move progress from 0 to 1, reset to 0 when a move completes.
		/// </summary>
		float timer;

		/// <summary>
		/// The GameObject must carry VisualEuipment and BodyCustom components; the body and
		/// equipment visuals are applied, then the object is placed at the cell's world position
		/// and turned to angle around Y.
		/// </summary>
		public VisualPlayer(Mob player, GameObject gO, Vector2i coord, string name, int team, int angle, Location location)
		{
			Player = player;
			GO = gO;
			Coord = coord;
			Angle = angle;
			Name = name;
			Team = team;
			GO.GetComponent<VisualEuipment>().IsPlayer = player.IsPlayer;
			GO.GetComponent<VisualEuipment>().SkinMaterialIndex = player.SkinType;
			GO.GetComponent<BodyCustom>().Set(Player.Constitution);
			GO.GetComponent<VisualEuipment>().Set(Player.SelfInventory.GetEquppedIDMass());
			GO.transform.position = ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(Coord.x, Coord.y));
			GO.transform.eulerAngles = new Vector3(0, Angle, 0);
			
			_location = location;
		}

		/// <summary>
		/// Exponential smoothing toward the live values: each call covers 10% of the remaining gap,
		/// e.g. from 1.0 toward 0.5 it gives 0.95, then 0.905. Update calls it once per frame, so
		/// the lag depends on frame rate.
		/// </summary>
		public void AnimateBars()
		{
			PercentHPOld = Player.PercentHp * 0.1f + PercentHPOld * 0.9f;
			PercentSPOld = Player.PercentSp * 0.1f + PercentSPOld * 0.9f;
		}

		/// <summary>
		/// Resolves one melee attack on the living combatant at targetPos. where is a body part
		/// index, or 10 for a power attack and 11 for a soul-destruction attack, both of which pick
		/// a random part. Hit or miss, block, parry and stat penalties are decided now, but the
		/// target's HP, SP and time loss, the sounds and the next TimePassed are deferred into
		/// HitAction for BattleScene to run.
		/// </summary>
		public void Attack(Vector2i targetPos, int where)
		{
			// Selects the soul1 attack animation instead of punch at the end.
			bool forSouldestroy = false;
			// Multicast delegates built up by the branches below; the damage-applying part is
			// appended last, so it runs after any block, parry or kill handlers in the same
			// invocation.
			Action HitAction = () => { };
			Action PreHitAction = () => { };

			// The attacker turns to face the target before the facing difference is measured.
			Angle = Coord.HexAngle(targetPos, Coord.x);
			GO.transform.eulerAngles = new Vector3(0, Angle, 0);
						
 			VisualPlayer whom = _location.GetVisualPlayerFromCoord(targetPos);

			Item currentWeapon = Player.SelfInventory.GetEquppedItem(EquipEffect.Weapon);

			bool forPanic = false;
			
			// Absolute difference between the two facings. Because the attacker now faces the
			// target, 0 means both face the same way (a hit from behind, x1.3), and 180, 120 or
			// 240 are the facings where block and parry become possible.
			float angleWho = Mathf.Abs(whom.Angle - Angle);
			// Multiplier on the attacker's AttackTime; only Rage on a killing blow changes it.
			float timeK = 1;

			float damage = Player.Damage;
			float attackSP = Player.AttackSpCost;
			int attack = Player.Attack;
			// A weapon slot item with a negative id adds half the equipped armor's
			// DamageAbsorption to the damage.
			if (currentWeapon.ItemId < 0)
			{
				damage += Player.SelfInventory.GetEquppedItem(EquipEffect.Armor).DamageAbsorption / 2;
			}
			// Power attack: random part from 0 to 5 (the upper bound of the int Range is
			// exclusive), damage x1.5 and SP cost x1.8, the same factor the @powerattack tooltip
			// shows.
			if (where == 10) { where = UnityEngine.Random.Range(0, 6); damage *= 1.5f; attackSP *= 1.8f; forSouldestroy = true; }
			else if (where == 11)
            {
				where = UnityEngine.Random.Range(0, 6);
				// Soul destruction triples damage and doubles SP cost, costs 2 weapon durability,
				// and takes the SP cost from the attacker's own HP without dropping it below 1: HP
				// 50 with cost 30 leaves 20, HP 20 leaves 1.
				damage *= 3.0f;
				attackSP *= 2.0f;
				currentWeapon.AddDurability(-2);
				Player.HP = Mathf.Max(1, Player.HP - (int)attackSP);
                if (currentWeapon.Type2 == ItemTemplate.ItemAdvansedType.TwoHandSword)
                {
					// A TwoHandSword also loads the left hand; the right hand is loaded for every
					// weapon.
					Player.DamagedLimbs[Mob.LeftHand] += (int)attackSP;
				}
					
				Player.DamagedLimbs[Mob.RightHand] += (int)attackSP;
				forSouldestroy = true;

			}
				// Defence and absorption are read after `where` has been resolved, so special
				// attacks use the randomly chosen part.
				int def = whom.Player.GetDefence(where, angleWho);
			int abs = whom.Player.GetAbsorb(where);
			// The modifiers from here on multiply in sequence: damage 40 against SteelBody (x0.85)
			// gives 34, a defensive stance (x0.8) gives 27.2, and a hit from behind (x1.3) gives
			// 35.36.
			if (whom.Player.SelfPerks.SteelBody)
			{
				damage *= (1 - 0.15f);
			}
			// The attacker's equipment slot 3 holding item id 43 lowers outgoing damage by 5%.
			if (Player.SelfInventory.GetEquppedItem(3).ItemId == 43)
			{
				damage *= (1 - 0.05f);
			}
			// Any remaining DefenceAdd effect, as set by potion 102, halves incoming damage.
			if (whom.Player.Effects[(int)Mob.Effect.DefenceAdd] > 0)
			{
				damage *= 0.5f;
			}
			// Weapon id 28 doubles damage when the target's absorption is at most 10 plus the
			// weapon's Upgrade.
			if (currentWeapon.ItemId == 28 && abs <= 10 + currentWeapon.Upgrade)
			{
				damage *= 2.0f;
			}
			if (whom.Player.DefensiveStance)
			{
				damage *= 0.8f;
			}
			if (angleWho == 120) { damage *= 1.1f; }
			else if (angleWho == 60) { damage *= 1.2f; }
			else if (angleWho == 0) { damage *= 1.3f; }
			
			// SP is paid before the hit roll, so a miss costs the same SP.
			Player.AddSP(-attackSP);

			// Base penalties for the target, applied in the final HitAction even on a miss or
			// block: 10 time units and 20 SP; body-part hits raise them.
			int timeDmg = 10;
			float dmgSP = 20;

			// Every attack, hit or not, cuts the target's FleeFactor by 40%.
			whom.Player.FleeFactor *= 0.6f;

			// FleeCalc returns true on a miss; the hit chance comes from attack minus defence.
			if (Location.FleeCalc(def, attack))
			{
				bool inTheBlock = false;
				bool inTheParry = false;

				// On a miss with a frontal facing, a shield in the target's slot 0 blocks 3 times
				// in 4 and costs both the shield and the weapon 1 durability.
				if (UnityEngine.Random.Range(0, 4) != 0)
				{
					if (angleWho == 180 || angleWho == 120 || angleWho == 240)
					{
						if (whom.Player.SelfInventory.GetEquppedItem(0).Type1 == ItemTemplate.ItemBasicType.Shield)
						{
							whom.Player.SelfInventory.GetEquppedItem(0).AddDurability(-1);
							currentWeapon.AddDurability(-1);
							inTheBlock = true;
						}
					}
				}
				// Without a block, an attacker whose weapon id is non-negative is parried 1 time
				// in 4 at the same facings, costing both weapons 1 durability.
				if (!inTheBlock && currentWeapon.ItemId >= 0 && UnityEngine.Random.Range(0, 4) == 0)
				{
					if (angleWho == 180 || angleWho == 120 || angleWho == 240)
					{
						whom.Player.SelfInventory.GetEquppedItem(EquipEffect.Weapon).AddDurability(-1);
						currentWeapon.AddDurability(-1);
						inTheParry = true;
					}
				}

				if (inTheBlock)
				{
					HitAction += () =>
					{
						whom.GO.GetComponent<AudioSource>().PlayOneShot(Sounds.GetSound("swordShield"), StartGame.SoundVolume);
						DamageNumbers.AddNumber(whom.GO.transform, Localization.GetPhrase("block"), Color.white);
					};

					PreHitAction += () =>
					{
						whom.GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.block;
					};
				}
				else if (inTheParry)
				{
					HitAction += () =>
					{
						whom.GO.GetComponent<AudioSource>().PlayOneShot(Sounds.GetSound("parry"), StartGame.SoundVolume);
						DamageNumbers.AddNumber(whom.GO.transform, Localization.GetPhrase("parry"), Color.white);
					};

					PreHitAction += () =>
					{
						whom.GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.parry;
					};
				}
				else
                {
					HitAction += () =>
					{
						DamageNumbers.AddNumber(whom.GO.transform, Localization.GetPhrase("flee"), Color.white);
						whom.GO.GetComponent<AudioSource>().PlayOneShot(Sounds.GetSound("swordFlee"), StartGame.SoundVolume);
					};

					PreHitAction += () =>
					{
						whom.GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.dodge;
					};
				}

				// A missed, blocked or parried attack deals no HP damage, but the final HitAction
				// still applies the base SP and time penalties.
				damage = 0;
			}
			else
			{
				// A SoulEater weapon with durability left moves a non-immune target hit in the
				// head to the attacker's team; this happens before armor, so it applies even when
				// the damage later drops to 0.
				if (currentWeapon.Mods[(int)WeaponMod.SoulEater] == 1 && !whom.Player.AiControlImmune)
				{
					if (currentWeapon.CurrentDurability > 0 && where == Mob.Head)
					{
						whom.Team = Team;
					}
				}
				// Absorption reduced by armor penetration is subtracted, floored at 0: damage 30,
				// absorption 12, penetration 5 leaves 23.
				damage = Mathf.Max(0, damage - Mathf.Max(0, abs - currentWeapon.ArmorPenetration));
				if (damage > 0)
				{
					if (where == Mob.Head)
					{
						timeDmg += 20;
						damage *= 1.1f;
						// A head critical needs damage above MaxHP/8 and wins a roll of
						// (damage/MaxHP)*190 against 0..99: damage 20 on MaxHP 100 passes the 12.5
						// threshold and succeeds on rolls below 38, about 38%.
						if (damage > whom.Player.MaxHP / 8f && ((damage / whom.Player.MaxHP) * 190) > UnityEngine.Random.Range(0, 100))
						{
							forPanic = true;
							// The critical time penalty grows with weapon weight and shrinks with
							// target MaxHP: MaxHP 100 and weight 50 add 1296 * 0.5 = 648 time
							// units.
							timeDmg += (int)Mathf.Max(0, (129600f / whom.Player.MaxHP) * currentWeapon.Weight / 100f);
							damage *= 1.2f;
							whom.Player.FleeFactor = 0;
						}
						// Head hits store their time penalty in DamagedLimbs, which the HUD shows
						// as a red or black part.
						whom.Player.DamagedLimbs[Mob.Head] += timeDmg;
					}
					else if (where == Mob.Body)
					{
						// Body hits add 40 SP loss; a critical adds more: damage 30, MaxHP 100,
						// weight 50 give (500 + 30 - 40) * 0.3 * 0.5 = 73.5, so 133.5 SP in total.
						dmgSP += 40;
						if (damage > whom.Player.MaxHP / 10f && ((damage / whom.Player.MaxHP) * 190) > UnityEngine.Random.Range(0, 100))
						{
							forPanic = true;
							dmgSP += Mathf.Max(0, (500 + damage - whom.Player.MaxHP * 0.4f) * 0.3f) * currentWeapon.Weight / 100f;
							damage *= 1.2f;
						}
						whom.Player.DamagedLimbs[Mob.Body] += (int)dmgSP;
					}
					else if (where == Mob.LeftHand)
					{
						// Arm hits take x0.7 with SturdyLimbs, then x0.8 for every target.
						if (whom.Player.SelfPerks.SturdyLimbs)
						{
							damage *= (1 - 0.3f);
						}
						damage *= (1 - 0.2f);
						 
						// A critical with damage above MaxHP/9 breaks the arm by setting its
						// counter to 1000000, far above the 10000 the HUD treats as broken, and
						// adds 50% damage. An arm already above 10000 takes neither the break nor
						// the x10 counter increase.
						if (damage > whom.Player.MaxHP / 9f && ((damage / whom.Player.MaxHP) * 190) > UnityEngine.Random.Range(0, 100))
						{
							if (whom.Player.DamagedLimbs[Mob.LeftHand] < 10000)
							{
								forPanic = true;
								whom.Player.DamagedLimbs[Mob.LeftHand] = 1000000;
								damage *= 1.5f;
							}
						}
						else
						{
							// Without a critical the counter grows by ten times the damage.
							whom.Player.DamagedLimbs[Mob.LeftHand] += (int)(damage * 10);
						}
					}
					else if (where == Mob.RightHand)
					{
						if (whom.Player.SelfPerks.SturdyLimbs)
						{
							damage *= (1 - 0.3f);
						}
						damage *= (1 - 0.2f);

						if (damage > whom.Player.MaxHP / 9f && ((damage / whom.Player.MaxHP) * 190) > UnityEngine.Random.Range(0, 100))
						{
							if (whom.Player.DamagedLimbs[Mob.RightHand] < 10000)
							{
								forPanic = true;
								whom.Player.DamagedLimbs[Mob.RightHand] = 1000000;
								damage *= 1.5f;
							}
						}
						else
						{
							whom.Player.DamagedLimbs[Mob.RightHand] += (int)(damage * 10);
						}
					}
					else if (where == Mob.LeftLeg)
					{
						// Leg hits follow the arm rules with x0.9 instead of x0.8 and x1.34 on a
						// break.
						if (whom.Player.SelfPerks.SturdyLimbs)
						{
							damage *= (1 - 0.3f);
						}
						damage *= (1 - 0.1f);

						if (damage > whom.Player.MaxHP / 9f && ((damage / whom.Player.MaxHP) * 190) > UnityEngine.Random.Range(0, 100))
						{
							if (whom.Player.DamagedLimbs[Mob.LeftLeg] < 10000)
							{
								forPanic = true;
								whom.Player.DamagedLimbs[Mob.LeftLeg] = 1000000;
								damage *= 1.34f;
							}
						}
						else
						{
							whom.Player.DamagedLimbs[Mob.LeftLeg] += (int)(damage * 10);
						}
					}
					else if (where == Mob.RightLeg)
					{
						if (whom.Player.SelfPerks.SturdyLimbs)
						{
							damage *= (1 - 0.3f);
						}
						damage *= (1 - 0.1f);

						if (damage > whom.Player.MaxHP / 9f && ((damage / whom.Player.MaxHP) * 190) > UnityEngine.Random.Range(0, 100))
						{
							if (whom.Player.DamagedLimbs[Mob.RightLeg] < 10000)
							{
								forPanic = true;
								whom.Player.DamagedLimbs[Mob.RightLeg] = 1000000;
								damage *= 1.34f;
							}
						}
						else
						{
							whom.Player.DamagedLimbs[Mob.RightLeg] += (int)(damage * 10);
						}
					}

					// OccultAttack poisons on the same roll as criticals, or every time when the
					// attacker's slot 3 holds id 45, adding the damage plus the attacker's occult
					// count; Venomous is checked only when OccultAttack is absent.
					if (currentWeapon.Mods[(int)WeaponMod.OccultAttack] == 1)
					{
						if (((damage / whom.Player.MaxHP) * 190 > UnityEngine.Random.Range(0, 100)) || Player.SelfInventory.GetEquppedItem(3).ItemId == 45)
						{
							whom.Player.Effects[(int)Mob.Effect.Poison] += (int)damage + Player.SelfInventory.GetOccultNumber();
						}
					}
					else if (currentWeapon.Mods[(int)WeaponMod.Venomous] == 1)
					{
						// Venomous poisons the target by a fifth of the damage and the attacker by
						// the full damage, unless the attacker's slot 3 holds id 46.
						whom.Player.Effects[(int)Mob.Effect.Poison] += (int)damage / 5;
						if (Player.SelfInventory.GetEquppedItem(3).ItemId != 46)
						{
							Player.Effects[(int)Mob.Effect.Poison] += (int)damage;
						}
					}
					
					if(currentWeapon.Mods[(int)WeaponMod.Vampire] == 1)
                    {
						// Vampire heals a tenth of the damage dealt, tripled when slot 3 holds id
						// 41.
						Player.AddHP(damage / 10.0f * (Player.SelfInventory.GetEquppedItem(3).ItemId == 41 ? 3 : 1));
                    }
					
				}

				// Weapon id 29 adds absorption times Upgrade / 5 after armor, even when damage had
				// fallen to 0: absorption 10 and Upgrade 3 add 6.
				if (currentWeapon.ItemId == 29)
				{
					damage = damage + abs * currentWeapon.Upgrade / 5.0f;
				}
				// Damage is rounded before the kill test; CheatingDeath turns a killing blow on a
				// target above 1 HP into one that leaves exactly 1 HP.
				damage = Mathf.Round(damage);
				if (whom.Player.SelfPerks.CheatingDeath && whom.Player.HP > 1 && whom.Player.HP - damage <= 0)
				{
					damage = whom.Player.HP - 1;
				}

				// The kill test uses HP before HitAction subtracts damage. The ragdoll impulse is
				// 2000 + weight*strength*6 + damage*2 - MaxHP, clamped to 2000..10000.
				if (whom.Player.HP - damage <= 0)
				{
					whom.GO.GetComponent<BattleScene>().SetImpulse((whom.GO.transform.position - GO.transform.position).normalized, where,
						Mathf.Max(2000, Mathf.Min(10000, 2000 + currentWeapon.Weight * Player.Strength * 6 + damage * 2 - whom.Player.MaxHP)),
						forPanic, GO.transform);

					HitAction += () =>
					{
						// Rewards only when the attacker shares the human's team. After 0.5 s the
						// victim's Gold is scaled by 1 + (damage - HP)/MaxHP*0.2, using the values
						// read when the timer fires: damage 50, HP 30, MaxHP 100 and Gold 200 give
						// 208 gold. The same factor feeds the popup, the gold and ShopExp.
						if (Team == _location.GetPlayer().Team)
						{
							new Timer(() =>
							{
								AddGold.Set(StartGame.Player1.Gold, (int)((1 + (damage - whom.Player.HP) / whom.Player.MaxHP * 0.2f) * whom.Player.Gold));
								StartGame.Player1.Gold += (int)((1 + (damage - whom.Player.HP) / whom.Player.MaxHP * 0.2f) * whom.Player.Gold);
								StartGame.Player1.ShopExp += (1 + (damage - whom.Player.HP) / whom.Player.MaxHP * 0.2f) * whom.Player.Gold * 0.001f;
							}, 0.5f);

							ItemTemplate tempTemplate = null;
							// Drop roll: 1 in DropChanse, or 1 in half of it when the attacker's
							// slot 3 holds id 40; e.g. DropChanse 10 gives 1 in 10, or 1 in 5.
							if (UnityEngine.Random.Range(0, whom.Player.DropChanse / (Player.SelfInventory.GetEquppedItem(3).ItemId == 40 ? 2 : 1)) == 0)
							{
								// Without an explicit drop list, a third of drops are a random
								// equipped item and the rest the victim's weapon.
								if (whom.Player.ItemsToDropIDs == null)
								{
									if (UnityEngine.Random.Range(0, 3) == 0)
									{
										int[] items = whom.Player.SelfInventory.GetEquppedIDMass();
										tempTemplate = VirtualItemDB.GetItem(items[UnityEngine.Random.Range(0, items.Length)]);
									}
									else
									{
										tempTemplate = VirtualItemDB.GetItem(whom.Player.SelfInventory.GetEquppedItem(EquipEffect.Weapon).ItemId);
									}
								}
								else
								{
									int[] items = whom.Player.ItemsToDropIDs;
									tempTemplate = VirtualItemDB.GetItem(items[UnityEngine.Random.Range(0, items.Length)]);
								}
							}
							else if ((whom.Player.AiDrinkLife && UnityEngine.Random.Range(0, 5) == 0) || UnityEngine.Random.Range(0, 20) == 0)
							{
								tempTemplate = VirtualItemDB.GetItem(100);
							}
							else if (whom.Player.AiDrinkSpeed && UnityEngine.Random.Range(0, 5) == 0)
							{
								tempTemplate = VirtualItemDB.GetItem(101);
							}
							else if (whom.Player.AiDrinkArmor && UnityEngine.Random.Range(0, 5) == 0)
							{
								tempTemplate = VirtualItemDB.GetItem(102);
							}
							else if (whom.Player.AiDrinkAccuracy && UnityEngine.Random.Range(0, 5) == 0)
							{
								tempTemplate = VirtualItemDB.GetItem(103);
							}

							// The item is added after 0.5 s. For weapons the last argument is
							// Range(-2, min(9, 8 + Lvl/10)), i.e. -2..7 below level 10 and -2..8
							// from level 10; other items get -1.
							new Timer(() =>
							{
								if (tempTemplate != null)
								{
									StartGame.Player1.SelfInventory.AddItem(new Item(tempTemplate, UnityEngine.Random.Range(1, 1000), UnityEngine.Random.Range(0, 5), 1, tempTemplate.Type1 == ItemTemplate.ItemBasicType.Weapon ? UnityEngine.Random.Range(-2, Mathf.Min(9, 8 + StartGame.Player1.Lvl / 10)) : -1));
									DamageNumbers.AddNumber(0, 0, tempTemplate.PreviewName, Color.white);
								}
							}, 0.5f);
						}

						// A victim with id 0 shows a popup for the loss of a twentieth of the
						// human's gold; the gold itself is taken by TimePassed when HP reaches 0.
						if (whom.Player.id == 0 && StartGame.Player1.Gold / 20 != 0)
						{
							AddGold.Set(StartGame.Player1.Gold, -StartGame.Player1.Gold / 20);
						}
						
						whom.GO.GetComponent<AudioSource>().PlayOneShot(Sounds.GetSound("swordHit" + UnityEngine.Random.Range(1, 4)), StartGame.SoundVolume);
						DamageNumbers.AddNumber(whom.GO.transform, damage.ToString(), whom.Player.id == 0 ? Color.red : Color.white);
						// The death stage plays, the combatant leaves turn order via die, and its
						// cell is freed for pathfinding.
						whom.GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.death;
						whom.die = true;
						_location.PathFindRemoveObstacle(whom.Coord);
					};

                    if (Player.SelfPerks.Rage)
                    {
						// A killing blow with Rage halves the attacker's next time cost.
						timeK *= 0.5f;
                    }
				}
				else
				{
					// The hit reaction is set up right away; only the damage stage, sound and
					// number wait for HitAction.
					whom.GO.GetComponent<BattleScene>().SetBodyPart(where, forPanic, GO.transform);
					HitAction += () =>
					{
						whom.GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.damage;
						whom.GO.GetComponent<AudioSource>().PlayOneShot(Sounds.GetSound("swordHit" + UnityEngine.Random.Range(1, 4)), StartGame.SoundVolume);
						DamageNumbers.AddNumber(whom.GO.transform, damage.ToString(), whom.Player.id == 0 ? Color.red : Color.white);
					};
				}
				// Every landed attack costs the weapon 1 durability.
				currentWeapon.AddDurability(-1);
			}
			// Appended last, so it runs after the branch handlers. It applies HP, SP and time
			// loss, poisons an attacker with slot 3 id 45 by 0.2 + 0.01 per victim occult count of
			// the damage, and schedules TimePassed 1 s later; the attack's turn advance relies on
			// BattleScene running HitAction.
			HitAction += () =>
			{
				whom.Player.AddHP(-damage);

				if (Player.SelfInventory.GetEquppedItem(3).ItemId == 45)
                {
					Player.Effects[(int)Mob.Effect.Poison] += (int)(damage * (0.2f + whom.Player.SelfInventory.GetOccultNumber() * 0.01f));
                }
				
				whom.Player.AddSP(-dmgSP);
				whom.Player.CurrentTime += timeDmg;
				new Timer(() => { _location.TimePassed(); }, 1.0f);
			};

			// The delegates are handed over before the animation index is set, so they are in
			// place when the animation starts.
			GO.GetComponent<BattleScene>().HitAction = HitAction;
			GO.GetComponent<BattleScene>().PreHitAction = PreHitAction;

			if (forSouldestroy)
			{
				GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.soul1;
			}
			else
			{
				GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.punch;
			}

			// The attacker's next turn is AttackTime away, times timeK.
			Player.CurrentTime = Player.AttackTime * timeK;
			Player.YouTurn = false;
		}

		/// <summary>
		/// Refreshes the equipment visuals; only inside a fight does it cost a turn, halved by
		/// Prestidigitation, and start the next TimePassed.
		/// </summary>
		public void ChangeWeapon()
		{
			GO.GetComponent<VisualEuipment>().Set(Player.SelfInventory.GetEquppedIDMass());
			if (Player.Status == Mob.BasicStatus.OnLocation)
			{
				Player.YouTurn = false;
				Player.CurrentTime = Player.SpeedTime * ((Player.SelfPerks.Prestidigitation) ? 0.5f : 1.0f);
				DamageNumbers.AddNumber(GO.transform, Localization.GetPhrase("changeweapon"), Color.white, DamageNumbers.Type.Critical);

				new Timer(() => { _location.TimePassed(); }, 1.0f);
			}
		}

		/// <summary>
		/// Applies potion 100 to 104 to this combatant; Chemist doubles the duration of 100 to 103.
		/// Type 101 also costs 20% of MaxHP, leaving at least 1 HP. Type 104 averages the HP and SP
		/// fractions and sets both to that fraction.
		/// </summary>
		public void DrinkPotion(int potionType)
		{
			if (potionType == 100)
            {
				Player.Effects[(int)Mob.Effect.HpRegen] += 500 * (Player.SelfPerks.Chemist ? 2 : 1);
            }

			if (potionType == 101)
			{
				Player.Effects[(int)Mob.Effect.TimeAdd] += 2000 * (Player.SelfPerks.Chemist ? 2 : 1);
				Player.HP = (int)Mathf.Max(1, Player.HP - Player.MaxHP * 0.2f);
			}

			if (potionType == 102)
			{
				Player.Effects[(int)Mob.Effect.DefenceAdd] += 2000 * (Player.SelfPerks.Chemist ? 2 : 1);
			}

			if (potionType == 103)
			{
				Player.Effects[(int)Mob.Effect.MeleeAdd] += 2000 * (Player.SelfPerks.Chemist ? 2 : 1);
			}

			if (potionType == 104)
			{
				float part = (Player.HP / Player.MaxHP + Player.SP / Player.MaxSP) * 0.5f;
				Player.HP = (int)Mathf.Max(1, Player.MaxHP * part);
				Player.SP = (int)(Player.MaxSP * part);
			}

			// Whether the turn is spent depends on the human's Status, also when an AI combatant
			// drinks.
			if (StartGame.Player1.Status == Mob.BasicStatus.OnLocation)
			{
				Player.YouTurn = false;
				Player.CurrentTime = Player.SpeedTime * ((Player.SelfPerks.Prestidigitation) ? 0.5f : 1.0f);
				DamageNumbers.AddNumber(GO.transform, Localization.GetPhrase("useitem"), Color.white, DamageNumbers.Type.Critical);

				new Timer(() => { _location.TimePassed(); }, 1.0f);
			}
		}

		/// <summary>
		/// A one-cell step: the pathfinding marks move first, Coord then changes at once while the
		/// model moves toward NewCoord over 1.4 s in the per-frame Move(), and TimePassed fires
		/// after the same 1.4 s.
		/// </summary>
		public void Move(Vector2i targetPos)
		{
			Angle = Coord.HexAngle(targetPos, Coord.x);
			_location.PathFindMoveObstacle(Coord, targetPos);

			GO.transform.eulerAngles = new Vector3(0, Angle, 0);

			OldCoord = GO.transform.position;
			NewCoord = ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(targetPos.x, targetPos.y));

			Coord = targetPos;

			GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.move;
			timerSlower = 1.4f;
			Player.CurrentTime = Player.MoveTime;
			Player.YouTurn = false;
			
			new Timer(() => { _location.TimePassed(); }, 1.4f);
		}

		/// <summary>
		/// Same as Move but costs RunSPCost and only half of MoveTime.
		/// </summary>
		public void Run(Vector2i targetPos)
		{
			Player.AddSP(-Player.RunSPCost);
			Angle = Coord.HexAngle(targetPos, Coord.x);
			_location.PathFindMoveObstacle(Coord, targetPos);

			GO.transform.eulerAngles = new Vector3(0, Angle, 0);

			OldCoord = GO.transform.position;
			NewCoord = ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(targetPos.x, targetPos.y));

			Coord = targetPos;

			GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.move;
			timerSlower = 1.4f;
			Player.CurrentTime = Player.MoveTime / 2;
			Player.YouTurn = false;

			new Timer(() => { _location.TimePassed(); }, 1.4f);
		}

		/// <summary>
		/// Retreat: the model faces away from targetPos, e.g. a HexAngle of 240 becomes 420 and
		/// wraps to 60. It plays the moveBack stage for 2 s and costs 1.1 times MoveTime.
		/// </summary>
		public void MoveBack(Vector2i targetPos)
		{
			Angle = Coord.HexAngle(targetPos, Coord.x) + 180;
			_location.PathFindMoveObstacle(Coord, targetPos);
			if (Angle >= 360)
			{
				Angle -= 360;
			}
			GO.transform.eulerAngles = new Vector3(0, Angle, 0);

			OldCoord = GO.transform.position;
			NewCoord = ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(targetPos.x, targetPos.y));

			Coord = targetPos;

			GO.GetComponent<BattleScene>().index = (int)BattleScene.BattleStage.moveBack;
			timerSlower = 2.0f;
			Player.CurrentTime = Player.MoveTime * 1.1f;
			Player.YouTurn = false;

			new Timer(() => { _location.TimePassed(); }, 2.0f);
		}

		/// <summary>
		/// Turn or guard: sets the facing and DefensiveStance, which cuts incoming damage by 20%
		/// and triples SP regeneration in TimePassed until ResetDefence runs at this mob's next
		/// turn start.
		/// </summary>
		public void Rotate(int angle)
		{
			Angle = angle;
			GO.transform.eulerAngles = new Vector3(0, angle, 0);

			Player.CurrentTime = Player.SpeedTime;
			Player.YouTurn = false;
			Player.DefensiveStance = true;

			DamageNumbers.AddNumber(GO.transform, Localization.GetPhrase("protect"), Color.white, DamageNumbers.Type.Critical);
			GO.GetComponent<AudioSource>().PlayOneShot(Sounds.GetSound("correajes-2"), StartGame.SoundVolume);

			new Timer(() => { _location.TimePassed(); }, 1.0f);
		}
		/// <summary>
		/// Per-frame step called through ProcessingMovements; timer advances by deltaTime /
		/// timerSlower, so at 1.4 a move lasts 1.4 s, then the position snaps to NewCoord and
		/// OldCoord is set equal to end the move.
		/// </summary>
		public void Move()
		{
			if (OldCoord != NewCoord)
			{
				timer += Time.deltaTime / timerSlower;
				if (timer >= 1.0f)
				{
					timer = 0;
					OldCoord = NewCoord;
					GO.transform.position = NewCoord;
				}
				else
				{
					GO.transform.position = Vector3.Lerp(OldCoord, NewCoord, timer);
				}
			}
		}
		/// <summary>
		/// AI decision for one turn. Potions come first: speed and accuracy each 1 in 2, then below
		/// half HP life and armor each 1 in 2; each use clears its flag so the mob drinks it only
		/// once, and drinking ends the turn.
		/// </summary>
		public void AiTurn()
		{
			VisualPlayer target = null;
			if (Player.AiDrinkSpeed && UnityEngine.Random.Range(0, 2) == 0)
            {
				Player.AiDrinkSpeed = false;
				DrinkPotion(101);
				return;
            }
			if (Player.AiDrinkAccuracy && UnityEngine.Random.Range(0, 2) == 0)
			{
				Player.AiDrinkAccuracy = false;
				DrinkPotion(103);
				return;
			}
			if (Player.HP < Player.MaxHP / 2.0f)
			{
				if (Player.AiDrinkLife && UnityEngine.Random.Range(0, 2) == 0)
				{
					Player.AiDrinkLife = false;
					DrinkPotion(100);
					return;
				}
				if (Player.AiDrinkArmor && UnityEngine.Random.Range(0, 2) == 0)
				{
					Player.AiDrinkArmor = false;
					DrinkPotion(102);
					return;
				}
			}

			// Target choice among enemies with HP not 0: the first one FindPath can step toward,
			// replaced by any reachable one with lower HP, while a neighbor is taken at once and
			// ends the search.
			foreach (VisualPlayer item in _location.Players.list)
			{
				if (item.Team != Team && item.Player.HP != 0)
				{
					if ((target == null && Coord != _location.FindPath(Coord, item.Coord)) || (Coord.IsHexNeighbor(item.Coord)
						|| (target != null && target.Player.HP > item.Player.HP && Coord != _location.FindPath(Coord, item.Coord))))
					{
						target = item;
						if (Coord.IsHexNeighbor(item.Coord))
						{
							break;
						}
					}
				}
			}

			if (target != null)
			{
				// Adjacent target: soul destruction on a coin flip when above half HP and both SP
				// and HP cover twice the weapon's SP cost; otherwise a normal attack on a random
				// part from AiAttackBodyPart if SP allows, or else a guard that turns toward the
				// target.
				if (Coord.IsHexNeighbor(target.Coord))
				{
					//если по близости.
					if (Player.AiSoulDestruction && UnityEngine.Random.Range(0, 2) == 0 && Player.HP > Player.MaxHP / 2.0f
						&& Player.SelfInventory.GetEquppedItem(EquipEffect.Weapon).SPCost() * 2 <= Player.SP && Player.SelfInventory.GetEquppedItem(EquipEffect.Weapon).SPCost() * 2 <= Player.HP)
					{
						Attack(target.Coord, 11);
					}
					else
					{
						if (Player.SelfInventory.GetEquppedItem(EquipEffect.Weapon).SPCost() <= Player.SP)
						{
							Attack(target.Coord, Player.AiAttackBodyPart[UnityEngine.Random.Range(0, Player.AiAttackBodyPart.Length)]);
						}
						else
						{
							Rotate(Vector2i.HexAngle(Coord, target.Coord, Coord.x));
						}
					}
					return;
				}

				// FindPath returns Coord itself when no step exists, so this test means
				// "reachable".
				Vector2i path = _location.FindPath(Coord, target.Coord);
				if (path != Coord)
				{
					// Running needs SP for the run plus one attack, and then one of: a coin flip
					// with Ai50Run, AiOnlyRun, or AiSmartRun when the run lands next to the
					// target.
					if (Player.SP >= Player.RunSPCost + Player.SelfInventory.GetEquppedItem(EquipEffect.Weapon).SPCost())
					{
						if ((Player.Ai50Run && UnityEngine.Random.Range(0, 2) == 0) || Player.AiOnlyRun || (Player.AiSmartRun && path.IsHexNeighbor(target.Coord)))
						{
							Run(path);
							return;
						}
					}
					if (!Player.AiOnlyRun && !Player.AiNoMove)
					{
						Move(path);
						return;
					}
				}
			}
			// No action found: guard in place, keeping the current facing, which still spends
			// SpeedTime.
			Rotate(Angle);
		}
	}

	/// <summary>
	/// Destroys the root object with all spawned characters and tiles, empties the list and
	/// replaces Lobby's current location with a new instance; after this, callers must work on
	/// Lobby.self.CurrentLocation, not on this object.
	/// </summary>
	public void RemoveTrash()
	{
		UnityEngine.Object.DestroyImmediate(RootGameObject);

		Players.list.Clear();

		Lobby.self.CurrentLocation = new Location();
	}
	/// <summary>
	/// Enters a map from the lobby. Two frames later the human is fully restored, the scene is
	/// loaded additively, the map is built and TimePassed starts the first turn; two frames after
	/// that the loading screen is hidden.
	/// </summary>
	public void Load(string locationName)
	{
		GuiInterface.LoadingShow = true;
		new FrameTimer(() =>
		{
			StartGame.Player1.RegenLimbsFull();
			StartGame.Player1.AddHP(10000);
			StartGame.Player1.AddSP(10000);

			StartGame.Player1.ClearVisitedRooms();

			StartGame.Player1.Status = Mob.BasicStatus.OnLocation;

			Lobby.self.DressingRoom.SetActive(false);
			Lobby.self.BattleControls.SetActive(true);

			Application.LoadLevelAdditive(locationName);
			LoadObstacles(locationName);

			// Switches to Music[0] when nothing is playing or Music[1] is playing.
			if (!Sounds.Self.Source.isPlaying || Sounds.Self.Source.clip == Sounds.Self.Music[1])
			{
				Sounds.Self.Source.clip = Sounds.Self.Music[0];
				Sounds.Self.Source.Play();
			}
			
			TimePassed();

			Resources.UnloadUnusedAssets();
		}, 2);
		new FrameTimer(() =>
		{
			GuiInterface.LoadingShow = false;
		}, 4);
	}


	/// <summary>
	/// Moves from one map to the next. It saves, removes this fight, then loads the map into the
	/// fresh Location RemoveTrash created, so every later call goes through
	/// Lobby.self.CurrentLocation; place picks which spawn cell type holds the human.
	/// </summary>
	public void Reload(string locationName, SpecialHexCellParams.CellType place)
	{
		GuiInterface.LoadingShow = true;
		new FrameTimer(() =>
		{
			StartGame.Player1.YouTurn = false;
			StartGame.Player1.Save();
			RemoveTrash();
			CurrentScene.Self.Stop();
			StartGame.Player1.Status = Mob.BasicStatus.OnLocation;

			Application.LoadLevelAdditive(locationName);
			Lobby.self.CurrentLocation.LoadObstacles(locationName, place);
			
			Lobby.self.CurrentLocation.TimePassed();

			// Unused assets are kept at quality level 0.
			if (QualitySettings.GetQualityLevel() != 0)
			{
				Resources.UnloadUnusedAssets();
			}
				if (!Sounds.Self.Source.isPlaying || Sounds.Self.Source.clip == Sounds.Self.Music[1])
				{
					Sounds.Self.Source.clip = Sounds.Self.Music[0];
					Sounds.Self.Source.Play();
				}
			ActionMenu.Self.Enable = false;
		}, 2);
		new FrameTimer(() =>
		{
			GuiInterface.LoadingShow = false;
		}, 4);
	}

	/// <summary>
	/// Leaves the fight. It saves, resets fog, time scale and the stranger countdown, cures and
	/// heals the human, clears the scene and, unless endGame, returns to town with the dressing
	/// room shown.
	/// </summary>
	public void Stop(bool endGame = false)
	{
		GuiInterface.LoadingShow = true;
		new FrameTimer(() =>
		{
			StartGame.Player1.Save();

			RenderSettings.fogColor = new Color(0.74509805f, 0.7490196f, 0.31764707f);
			Time.timeScale = 1;
			Portals.StrengerNextAppearance = 0;

			GuiInterface.CurrentTab = "Character";
			StartGame.Player1.Detoxication(100000);
			StartGame.Player1.RegenLimbsFull();
			StartGame.Player1.ResetDefence();
			StartGame.Player1.AddHP(10000);
			StartGame.Player1.AddSP(10000);

			RemoveTrash();
			CurrentScene.Self.Stop();
			Lobby.self.BattleControls.SetActive(false);

			if (!endGame)
			{
				StartGame.Player1.Status = Mob.BasicStatus.InTown;
				Lobby.self.DressingRoom.SetActive(true);
				Sounds.Self.MusicVolumeDown = 1f;
			}
			Resources.UnloadUnusedAssets();
		}, 2);
		new FrameTimer(() =>
		{
			GuiInterface.LoadingShow = false;
		}, 4);
	}

	/// <summary>
	/// Advances every combatant's move interpolation by one frame.
	/// </summary>
	public void ProcessingMovements()
	{
		for (int i = 0; i < Players.list.Count; i++)
		{
			Players.list[i].Move();
		}
	}

	public VisualPlayer GetPlayer()
	{
		return Players.GetPlayer(StartGame.Player1.id);
	}

	/// <summary>
	/// Chooses the action menu for a clicked cell: obstacle first, then the human's own cell, then
	/// any living occupant; a dead occupant falls through to the empty-cell case.
	/// </summary>
	public ActionMenu.MenuType GetTypeForAvailableCellActions(Vector2i cellCoord)
	{
		if (Obstacles.Contains(cellCoord))
		{
			return ActionMenu.MenuType.OnObstacles;
		}

		for (int i = 0; i < Players.list.Count; i++)
		{
			if (Players.list[i].Coord == cellCoord)
			{
				if (Players.GetId(i) == StartGame.Player1.id)
				{
					return ActionMenu.MenuType.OnSelf;
				}
				else if (!Players.list[i].die)
				{
					if (Players.list[i].Team != Players.GetPlayer(StartGame.Player1.id).Team)
					{
						return ActionMenu.MenuType.OnEnemy;
					}
					else
                    {
						return ActionMenu.MenuType.OnEnemy;
					}
				}
			}
		}

		// Difference between the direction from the human to the cell and the human's facing; 120,
		// 180 or 240 mean the cell lies behind, which selects the retreat menu.
		int Angle = (int)Mathf.Abs(Vector2i.Zero.HexAngle(cellCoord - Players.GetPlayer(StartGame.Player1.id).Coord, Players.GetPlayer(StartGame.Player1.id).Coord.x)
			- Players.GetPlayer(StartGame.Player1.id).Angle);
		if (Angle == 180 || Angle == 120 || Angle == 240)
		{
			return ActionMenu.MenuType.OnBackEmptyCell;
		}
		else
		{
			return ActionMenu.MenuType.OnEmptyCell;
		}
	}

	/// <summary>
	/// The map mask packs the cell type in the low half and the spawn facing in the high half: (60
	/// &lt;&lt; 16) | 3 unpacks to {3, 60}.
	/// </summary>
	public static short[] ConvertIntTo2Short(int number)
	{
		//Returns the low and the high 16 bits: lowest first.
		return new short[] { (short)number, (short)(number >> 16) };
	}
	
	/// <summary>
	/// Call before Coord changes: frees the old cell and blocks the new one.
	/// </summary>
	public void PathFindMoveObstacle(Vector2i from, Vector2i to)
	{
		FindPathWorld.MarkPosition(from, false);
		FindPathWorld.MarkPosition(to, true);
	}

	public void PathFindRemoveObstacle(Vector2i position)
	{
		FindPathWorld.MarkPosition(position, false);
	}
	/// <summary>
	/// Returns only the next step of the path, or `from` itself when no path exists or the goal is
	/// already reached; callers compare the result with `from` to test reachability.
	/// </summary>
	public Vector2i FindPath(Vector2i from, Vector2i to)
	{
		PathFind.SearchNode sNode = PathFind.PathFinder.FindPath(FindPathWorld, new PathFind.Point3D(from.x, from.y, 0), new PathFind.Point3D(to.x, to.y, 0));

		if (sNode != null && sNode.next != null)
		{
			return new Vector2i(sNode.next.position.X, sNode.next.position.Y);
		}
		return from;
	}

	/// <summary>
	/// Builds the fight from the mask "MapMasks/" + mapName: grid cells, size and camera limits.
	/// Type 3 is an obstacle, the `place` type spawns the human, types above 100 spawn preset enemy
	/// type-100, and types 1, 4, 5 and 6 may host a stranger or a hunter. RootGameObject must be
	/// set before the first spawn, and Obstacles, sizes and tiles are finished last.
	/// </summary>
	public void LoadObstacles(string mapName, SpecialHexCellParams.CellType place = SpecialHexCellParams.CellType.PlayersSpawn1)
	{
		// A hunter can appear only when one of portals 3 to 6 has been found, and at most one per
		// map, since the flag is cleared when it spawns.
		bool canSpawnHunter = false;
		if (Portals.FoundPortals[3] || Portals.FoundPortals[4] || Portals.FoundPortals[5] || Portals.FoundPortals[6])
		{
			canSpawnHunter = true;
		}
		// Counts down one per map load; a stranger can spawn only at 0 or below and then resets it
		// to 4.
		Portals.StrengerNextAppearance--;
		locationName = mapName;
		Portals.AddRoom(locationName);
		List<Vector2i> freeCells = new List<Vector2i>();

		// The room title shows 0.2 s later, once the scene has started.
		if (Portals.GetRoomName(mapName) != string.Empty)
		{
			new Timer(() =>
			{
				DamageNumbers.AddNumber(0, 0, Portals.GetRoomName(mapName), Color.white, DamageNumbers.Type.Title);
			}, 0.2f);
		}

		if (RootGameObject == null)
		{
			RootGameObject = new GameObject();
			RootGameObject.name = "locationGameObject";
		}

		List<Vector2i> obstacles = new List<Vector2i>();
		MyUtils.PushString mapData = new MyUtils.PushString(((TextAsset)Resources.Load("MapMasks/" + mapName)).text);
		int[] grid = mapData.GetInts("grid");
		int[] size = mapData.GetInts("size");
		int[] limits = mapData.GetInts("limits");

		FindPathWorld = new PathFind.World(new Vector2i(size[0], size[1]));
		cameraMoveLimit = new Rect(limits[0], limits[1], limits[2], limits[3]);

		int index = 0;
		// The grid is read column by column, index = x * sizeY + y: on a 10 x 8 map, cell (2, 3)
		// is index 19.
		for (int x = 0; x < size[0]; x++)
		{
			for (int y = 0; y < size[1]; y++)
			{
				short[] cell = ConvertIntTo2Short(grid[index]);
				if (cell[0] == 3)
				{
					obstacles.Add(new Vector2i(x, y));
					FindPathWorld.MarkPosition(new Vector2i(x, y), true);
				}
				else
				{
					bool strangerSpawned = false;
					// Per-cell stranger chance is 1 in 100 + 5000 * HP/MaxHP, e.g. 1 in 5100 at
					// full health and 1 in 100 near 0 HP, and only in rooms neither visited nor
					// with a found portal.
					if (Portals.StrengerNextAppearance <= 0 && UnityEngine.Random.Range(0, (int)(100f + 5000 * StartGame.Player1.HP / StartGame.Player1.MaxHP)) == 0
						&& cell[0] != (int)place && !StartGame.Player1.RoomIsVisited(mapName) && !Portals.PortalIsFound(mapName))
					{
						if (cell[0] == 1 || cell[0] == 4 || cell[0] == 5 || cell[0] == 6)
						{
							Portals.StrengerNextAppearance = 4;
							FindPathWorld.MarkPosition(new Vector2i(x, y), true);
							prefab = Resources.Load("Characters/0SecondChar/Player") as GameObject;
							GameObject strangerGO = GameObject.Instantiate(prefab) as GameObject;
							strangerGO.transform.parent = RootGameObject.transform;
							Mob stranger = PlayersPresets.CreatePlayer(1000);
							stranger.CurrentTime = UnityEngine.Random.Range(0, stranger.SpeedTime);
							// Teams: the human and allies are 1, preset enemies, hunters and chaos
							// mobs 2, strangers 3, so a stranger is hostile to both sides.
							Players.list.Add(new VisualPlayer(stranger, strangerGO, new Vector2i(x, y), stranger.Name, 3, cell[1], this));
							strangerSpawned = true;
						}
					}
					if (!strangerSpawned && cell[0] != (int)place && canSpawnHunter)
					{
						if (cell[0] == 1 || cell[0] == 4 || cell[0] == 5 || cell[0] == 6)
						{
							// Each eligible cell has a 1 in 50 chance, so a hunter may not appear
							// at all.
							if (UnityEngine.Random.Range(0, 50) == 0)
							{
								canSpawnHunter = false;
								FindPathWorld.MarkPosition(new Vector2i(x, y), true);
								prefab = Resources.Load("Characters/0SecondChar/Player") as GameObject;
								GameObject hunterGO = GameObject.Instantiate(prefab) as GameObject;
								hunterGO.transform.parent = RootGameObject.transform;
								Mob hunter = PlayersPresets.CreatePlayer(999);
								hunter.CurrentTime = UnityEngine.Random.Range(0, hunter.SpeedTime);
								Players.list.Add(new VisualPlayer(hunter, hunterGO, new Vector2i(x, y), hunter.Name, 2, cell[1], this));
							}
						}
					}

					// In Chaos mode on a room whose portal has not been found, these cells are
					// collected as candidates for chaos mobs and skip the spawn branch below.
					if (Portals.Chaos && cell[0] != 1 && cell[0] != 4 && cell[0] != 5 && cell[0] != 6 && !Portals.PortalIsFound(mapName)
						&& cell[0] != 107 && cell[0] != 109 && cell[0] != 112 && cell[0] != 114)
					{
						freeCells.Add(new Vector2i(x, y));
					}
					else if (cell[0] == (int)place || (cell[0] > 100 && !StartGame.Player1.RoomIsVisited(mapName) && !Portals.PortalIsFound(mapName)))
					{
						FindPathWorld.MarkPosition(new Vector2i(x, y), true);
						prefab = Resources.Load("Characters/0SecondChar/Player") as GameObject;
						GameObject playerGO = GameObject.Instantiate(prefab) as GameObject;
						playerGO.transform.parent = RootGameObject.transform;
						Mob mob = null;
						if (cell[0] == (int)place)
						{
							mob = StartGame.Player1;
							// Outside Chaos the human starts at time 0 and acts first.
							if (!Portals.Chaos)
							{
								mob.CurrentTime = 0;
							}
							else
							{
								mob.CurrentTime = UnityEngine.Random.Range(0, mob.SpeedTime);
							}
						}
						else if (cell[0] > 100)
						{
							mob = PlayersPresets.CreatePlayer(cell[0] - 100);
							// Random start times in 0..SpeedTime stagger the first turns of
							// spawned mobs.
							mob.CurrentTime = UnityEngine.Random.Range(0, mob.SpeedTime);
						}
						Players.list.Add(new VisualPlayer(mob, playerGO, new Vector2i(x, y), mob.Name, cell[0] > 100 ? 2 : 1, cell[1], this));
						if (mob.id == 0)
						{
							CameraCenter.position = playerGO.transform.position + Vector3.up * 1.5f;
						}
					}
				}
				index++;
			}
		}

		if (Portals.Chaos && !Portals.PortalIsFound(mapName))
		{
			// Spawns 1 to min(6, 3 + Lvl/5) - 1 chaos mobs: 1 or 2 below level 5, up to 5 from
			// level 15, fewer if candidate cells run out.
			int count = UnityEngine.Random.Range(1, Mathf.Min(6, 3 + StartGame.Player1.Lvl / 5));
			for (int i = 0; i < count; i++)
			{
				if (freeCells.Count == 0)
				{
					break;
				}
				int cellIndex = UnityEngine.Random.Range(0, freeCells.Count);
				Vector2i cellCoord = freeCells[cellIndex];
				freeCells.RemoveAt(cellIndex);
				FindPathWorld.MarkPosition(cellCoord, true);
				prefab = Resources.Load("Characters/0SecondChar/Player") as GameObject;
				GameObject chaosGO = GameObject.Instantiate(prefab) as GameObject;
				chaosGO.transform.parent = RootGameObject.transform;
				Mob chaosMob = PlayersPresets.CreatePlayer(100);
				chaosMob.CurrentTime = UnityEngine.Random.Range(0, chaosMob.SpeedTime);
				// Each chaos mob faces one of the six hex directions at random.
				Players.list.Add(new VisualPlayer(chaosMob, chaosGO, cellCoord, chaosMob.Name, 2, new int[] { 0, 60, 120, 180, -60, -120 }[UnityEngine.Random.Range(0, 6)], this));
			}
		}

		sizeX = size[0];
		sizeY = size[1];
		// Obstacles is replaced only after the loop, so GetTypeForAvailableCellActions and
		// DrawField see the new map only from here on.
		Obstacles = obstacles;

		if (Hex == null)
		{
			Hex = Resources.Load("Enveroment/HexNew") as GameObject;
		}
		DrawField();
	}

	void CreateChaos()
	{
	}

	/// <summary>
	/// Hit chance in percent is attack - defence clamped to 5..95, so every attack has at least a
	/// 5% chance to hit or miss. Attack 60 against defence 20 hits on rolls below 40 and returns
	/// true (a miss) 60% of the time. Every call is logged as a warning.
	/// </summary>
	public static bool FleeCalc(int defence, int attack)
	{
		MyUtils.Logger.Warning("att: " + attack + " defence: " + defence + " finalattack: " + Mathf.Min(95, Mathf.Max(5, attack - defence)));
		if (Mathf.Min(95, Mathf.Max(5, attack - defence)) > UnityEngine.Random.Range(0, 100))
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Returns the Mob of the first living combatant on the cell, or null.
	/// </summary>
	public Mob GetPlayerFromCoord(Vector2i coord)
	{
		for (int i = 0; i < Players.list.Count; i++)
		{
			if (Players.list[i].Coord == coord && !Players.list[i].die)
			{
				return Players.list[i].Player;
			}
		}

		return null;
	}


	/// <summary>
	/// Same search as GetPlayerFromCoord, returning the whole combatant.
	/// </summary>
	public VisualPlayer GetVisualPlayerFromCoord(Vector2i coord)
	{
		for (int i = 0; i < Players.list.Count; i++)
		{
			if (Players.list[i].Coord == coord && !Players.list[i].die)
			{
				return Players.list[i];
			}
		}

		return null;
	}

	/// <summary>
	/// True when every living combatant shares one team, and also when none is alive; -1 marks "no
	/// team seen yet".
	/// </summary>
	bool OnlyOneTeam()
	{
		int team = -1;

		foreach (VisualPlayer item in Players.list)
		{
			if (team == -1 && !item.die)
			{
				team = item.Team;
			}
			else if (team != item.Team && !item.die)
			{
				return false;
			}
			
		}
		return true;
	}

	/// <summary>
	/// Lays a translucent tile a hundredth of a unit above each walkable cell, turned flat by 90
	/// degrees on X and parented to the root so RemoveTrash destroys it; a failure on one cell is
	/// swallowed and the loop goes on.
	/// </summary>
	void DrawField()
	{
		for (int x = 0; x < sizeX; x++)
		{
			for (int y = 0; y < sizeY; y++)
			{
				try
				{
					if (!Obstacles.Contains(new Vector2i(x, y)))
					{
						GameObject go = GameObject.Instantiate(Hex) as GameObject;

						go.transform.position = ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(x, y)) + Vector3.up * 0.01f;
						go.transform.eulerAngles = new Vector3(90, 0, 0);
						go.transform.parent = RootGameObject.transform;
						go.renderer.material.color = new Color(1, 1, 1, 0.3f);

						go.name = "[i:" + x + "][j:" + y + "]";
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}

	/// <summary>
	/// Bottom HUD bar, 602 px wide and centered on position.x. Life and energy bars clamp to 1 and
	/// draw the trailing percentOld in red beneath. The time bar may exceed 1: each full wrap draws
	/// a full bar with 0.1 less green, then the fraction on top, so 2.3 gives a full bar tinted by
	/// 0.1 and a 30% bar tinted by 0.2.
	/// </summary>
	public static void DrawBigBar(Vector2 position, float percent, float percentOld, int texture)
	{
		if (texture != (int)GuiInterface.Drawings.BigTimeTurnBar)
		{
			if (percent > 1.0f)
			{
				percent = 1.0f;
			}
		}
		if (percent < 0)
		{
			percent = 0;
		}

		if(percentOld > 1.0f)
        {
			percentOld = 1.0f;
        }
		if (percentOld < 0)
		{
			percentOld = 0;
		}

		if (texture != (int)GuiInterface.Drawings.BigTimeTurnBar)
		{
			GUI.color = Color.red;
			GUI.DrawTexture(new Rect(position.x - 301, position.y, 602.0f * percentOld, 16), GuiInterface.Textures[(int)GuiInterface.Drawings.BigTimeTurnBar]);
			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(position.x - 301, position.y, 602.0f * percent, 16), GuiInterface.Textures[texture]);
		}
		else
		{
			if (percent > 1.0f)
			{
				GUI.color = Color.white - Color.green * Mathf.Floor(percent - 1.0f) * 0.1f;
				GUI.DrawTexture(new Rect(position.x - 301, position.y, 602, 16), GuiInterface.Textures[texture]);
				GUI.color = Color.white - Color.green * Mathf.Floor(percent) * 0.1f;
			}
			GUI.DrawTexture(new Rect(position.x - 301, position.y, 602.0f * (percent - Mathf.Floor(percent)), 16), GuiInterface.Textures[texture]);
			GUI.color = Color.white;
		}
	}

	/// <summary>
	/// Same scheme as DrawBigBar for the 117 px bars over combatants; the trailing bar is 3 px high
	/// inside the 5 px bar.
	/// </summary>
	public static void DrawBar(Vector2 position, float percent, float percentOld, int texture)
	{
		if (texture != (int)GuiInterface.Drawings.StandartTimeTurnBar)
		{
			if (percent > 1.0f)
			{
				percent = 1.0f;
			}
		}
		if (percent < 0)
		{
			percent = 0;
		}

		if (percentOld > 1.0f)
		{
			percentOld = 1.0f;
		}
		if (percentOld < 0)
		{
			percentOld = 0;
		}

		if (texture != (int)GuiInterface.Drawings.StandartTimeTurnBar)
		{
			GUI.color = Color.red;
			GUI.DrawTexture(new Rect(position.x - 58, position.y + 1, 117.0f * percentOld, 3), GuiInterface.Textures[(int)GuiInterface.Drawings.StandartLifeBarScale]);
			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(position.x - 58, position.y, 117.0f * percent, 5), GuiInterface.Textures[texture]);
		}
		else
		{
			if (percent > 1.0f)
			{
				GUI.color = Color.white - Color.green * Mathf.Floor(percent - 1.0f) * 0.1f;
				GUI.DrawTexture(new Rect(position.x - 58, position.y, 117, 5), GuiInterface.Textures[texture]);
				GUI.color = Color.white - Color.green * Mathf.Floor(percent) * 0.1f;
			}
			GUI.DrawTexture(new Rect(position.x - 58, position.y, 117.0f * (percent - Mathf.Floor(percent)), 5), GuiInterface.Textures[texture]);
			GUI.color = Color.white;
		}
	}

	/// <summary>
	/// Per-frame logic. After a won fight the human regenerates by max(1, deltaTime * 1500) units,
	/// about 25 at 60 fps, and releasing the mouse on the object named "Secret" reloads into
	/// "nihil".
	/// </summary>
	public void Update()
	{
		if (StartGame.Player1.Status == Mob.BasicStatus.AfterBattle && StartGame.Player1.HP > 0)
		{
			int time = Mathf.Max(1, (int)(Time.deltaTime * 1500));
			StartGame.Player1.RegenSP(time);
			StartGame.Player1.RegenLimbs(time);
			StartGame.Player1.Detoxication(time);

			if (GuiInterface.CurrentTab != "BattleInventory" && Mouse.trueUpObjName == "Secret")
			{
				RenderSettings.fogColor = Color.white;
				Reload("nihil", SpecialHexCellParams.CellType.PlayersSpawn1);
			}
		}
		// Following a transform refreshes the target each frame, 1.5 units above it.
		if(CameraCenterMoveToTransform != null)
        {
			CameraCenterMoveTo = CameraCenterMoveToTransform.position + Vector3.up * 1.5f;
        }
		// Eases the camera toward the clamped target, covering min(1, deltaTime * 4) of the gap
		// each frame, then snaps once within 0.02 and clears the target to the "none" value.
		if (CameraCenterMoveTo != Vector3.one * 1000)
		{
			if (CameraCenterMoveTo.x < cameraMoveLimit.x)
				CameraCenterMoveTo = new Vector3(cameraMoveLimit.x, CameraCenterMoveTo.y, CameraCenterMoveTo.z);
			if (CameraCenterMoveTo.z < cameraMoveLimit.y)
				CameraCenterMoveTo = new Vector3(CameraCenterMoveTo.x, CameraCenterMoveTo.y, cameraMoveLimit.y);
			if (CameraCenterMoveTo.x > cameraMoveLimit.width)
				CameraCenterMoveTo = new Vector3(cameraMoveLimit.width, CameraCenterMoveTo.y, CameraCenterMoveTo.z);
			if (CameraCenterMoveTo.z > cameraMoveLimit.height)
				CameraCenterMoveTo = new Vector3(CameraCenterMoveTo.x, CameraCenterMoveTo.y, cameraMoveLimit.height);
			
			CameraCenter.position = CameraCenter.position * Mathf.Max(0, 1 - Time.deltaTime * 4) + CameraCenterMoveTo * Mathf.Min(1, Time.deltaTime * 4);
			
			if (Vector3.Distance(CameraCenter.position, CameraCenterMoveTo) < 0.02f)
			{
				CameraCenter.position = CameraCenterMoveTo;
				CameraCenterMoveTo = Vector3.one * 1000;
			}
		}
		else if (StartGame.Player1.YouTurn || StartGame.Player1.Status == Mob.BasicStatus.AfterBattle)
		{
			if (GuiInterface.Focus)
			{
				int moveSpeed = 10;
				if (((Mouse.curentMousePositionX < 5 || Mouse.curentMousePositionX > Screen.width - 5)
					&& ((Screen.height - Mouse.curentMousePositionY) > Screen.height - 5 || (Screen.height - Mouse.curentMousePositionY < 5)))
					|| ((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)) && (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S))))
				{
					moveSpeed = 7;
				}
				if (Mouse.curentMousePositionX < 5 || Input.GetKey(KeyCode.A))
				{
					CameraCenter.Translate(-Time.deltaTime * moveSpeed, 0, 0);
				}
				if (Mouse.curentMousePositionX > Screen.width - 5 || Input.GetKey(KeyCode.D))
				{
					CameraCenter.Translate(Time.deltaTime * moveSpeed, 0, 0);
				}
				if (Screen.height - Mouse.curentMousePositionY > Screen.height - 5 || Input.GetKey(KeyCode.S))
				{
					// Pitch and roll are zeroed while moving so forward and back movement stays
					// level, then the pitch is restored.
					Vector3 euler = CameraCenter.eulerAngles;
					CameraCenter.eulerAngles = new Vector3(0, euler.y, 0);
					CameraCenter.Translate(0, 0, -Time.deltaTime * moveSpeed);
					CameraCenter.eulerAngles = new Vector3(euler.x, euler.y, 0);
				}
				if ((Screen.height - Mouse.curentMousePositionY < 5 || Input.GetKey(KeyCode.W)))
				{
					Vector3 euler = CameraCenter.eulerAngles;
					CameraCenter.eulerAngles = new Vector3(0, euler.y, 0);
					CameraCenter.Translate(0, 0, Time.deltaTime * moveSpeed);
					CameraCenter.eulerAngles = new Vector3(euler.x, euler.y, 0);
				}
			}
		}
		if (!Mouse.isMouseButtonDown)
		{
			oldMousePos = Vector2.zero;
		}
		// Clamped every frame, whatever moved the camera.
		Vector3 centerPos = CameraCenter.position;
		if (centerPos.x < cameraMoveLimit.x)
			centerPos.x = cameraMoveLimit.x;
		if (centerPos.z < cameraMoveLimit.y)
			centerPos.z = cameraMoveLimit.y;
		if (centerPos.x > cameraMoveLimit.width)
			centerPos.x = cameraMoveLimit.width;
		if (centerPos.z > cameraMoveLimit.height)
			centerPos.z = cameraMoveLimit.height;

		CameraCenter.position = centerPos;

		
		for (int i = 0; i < Players.list.Count; i++)
		{
			Players.list[i].AnimateBars();
		}
	}

	/// <summary>
	/// Per-frame GUI. Overhead bars are drawn with an identity matrix, then the scaled matrix is
	/// restored for the HUD; the order of matrix switches matters because later HUD coordinates
	/// assume the scaled space.
	/// </summary>
	public void DrawGUI()
	{
		if (StartGame.ScreenK > 1)
		{
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
		}
		for (int i = 0; i < Players.list.Count; i++)
		{
			VisualPlayer vPlayer = Players.list[i];

			if (vPlayer.Player.HP != 0 && !vPlayer.die)
			{
				Vector2 position = HexCursor.Self.Camera0.WorldToScreenPoint(vPlayer.GO.transform.position - Vector3.up * 0.5f);
				// GUI space runs top-down while screen points run bottom-up, so y is flipped
				// before the bar block is offset.
				position.y = Screen.height - position.y - 20;
				position.y += 35;
				GUI.DrawTexture(new Rect(position.x - 59, position.y -1, 119, 19), GuiInterface.Textures[(int)GuiInterface.Drawings.StandartBorder]);
				// The enemy or ally flag compares each team with the human's team.
				if (vPlayer.Team != Players.GetPlayer(StartGame.Player1.id).Team)
				{
					GUI.DrawTexture(new Rect(position.x - 16, position.y + 22, 32, 15), GuiInterface.Textures[(int)GuiInterface.Drawings.RedTeam]);
				}
				else
				{
					GUI.DrawTexture(new Rect(position.x - 16, position.y + 22, 32, 15), GuiInterface.Textures[(int)GuiInterface.Drawings.GreenTeam]);
				}

				DrawBar(position, vPlayer.Player.PercentHp, vPlayer.PercentHPOld, (int)GuiInterface.Drawings.StandartLifeBar);
				DrawBar(position + Vector2.up * 6, vPlayer.Player.PercentSp, vPlayer.PercentSPOld, (int)GuiInterface.Drawings.StandartEnergyBar);
				DrawBar(position + Vector2.up * 12, vPlayer.Player.CurrentTime / maxTime, vPlayer.Player.CurrentTime / maxTime, (int)GuiInterface.Drawings.StandartTimeTurnBar);
			}
		}

		if (StartGame.ScreenK > 1)
		{
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one / StartGame.ScreenK);
		}

		if (StartGame.Player1.YouTurn)
		{
			// Shows HP, SP and time of the combatant on the selected cell while its empty-cell or
			// self menu is open.
			Mob player = GetPlayerFromCoord(ActionMenu.Self.HexCoord);
			if (ActionMenu.Self.Type == ActionMenu.MenuType.OnEmptyCell || ActionMenu.Self.Type == ActionMenu.MenuType.OnSelf)
			{
				if (player != null)
				{
					if (player.HP > 0)
					{
						GUI.Box(new Rect(StartGame.FakeScreen.halfWidth - 315, 0, 631, 70),
							Localization.GetPhrase("healthpoints") + ": " + player.HP + "/" + player.MaxHP + " | "
							+ Localization.GetPhrase("staminapoints") + ": " + (int)player.SP + "/" + player.MaxSP + " | " + Localization.GetPhrase("time") + ": " + (int)player.CurrentTime);
					}
				}
			}
		}
		ActionMenu.Self.Draw();

		// Effect icons stack 60 px apart, moved right by 490 px while the battle inventory is
		// open; the slot counter rises for every active effect, so an effect without an icon
		// leaves a gap.
		int more = 0;
		if (GuiInterface.CurrentTab == "BattleInventory")
		{
			more = 490;
		}
		int count = 0;
		for (int i = 0; i < StartGame.Player1.Effects.Length; i++)
		{
			if (StartGame.Player1.Effects[i] > 0)
			{
				switch (i)
				{
					case (int)Mob.Effect.HpRegen:
						GUI.Label(new Rect(40 + more, StartGame.FakeScreen.height - 420 + count * 60, 60, 60), GuiInterface.Textures[(int)GuiInterface.Drawings.HpRegenEffect]);
						break;
					case (int)Mob.Effect.Poison:
						GUI.Label(new Rect(40 + more, StartGame.FakeScreen.height - 420 + count * 60, 60, 60), GuiInterface.Textures[(int)GuiInterface.Drawings.PoisonedEffect]);
						break;
					case (int)Mob.Effect.DefenceAdd:
						GUI.Label(new Rect(40 + more, StartGame.FakeScreen.height - 420 + count * 60, 60, 60), GuiInterface.Textures[(int)GuiInterface.Drawings.StrongAndStamina]);
						break;
					case (int)Mob.Effect.MeleeAdd:
						GUI.Label(new Rect(40 + more, StartGame.FakeScreen.height - 420 + count * 60, 60, 60), GuiInterface.Textures[(int)GuiInterface.Drawings.BrutalDamage]);
						break;
				}
				count++;
			}
		}

		// The inventory button appears only after a won fight, while alive.
		if (StartGame.Player1.Status == Mob.BasicStatus.AfterBattle && StartGame.Player1.HP > 0 && GuiInterface.CurrentTab != "BattleInventory"
			&& GUI.Button(new Rect(0, 28, 119, 34), Localization.GetPhrase("inventory"), "LobbyTinyButton"))
		{
			if (GuiInterface.CurrentTab != "BattleInventory")
			{
				ShopInterface.Reset(0, 0);
				GuiInterface.CurrentTab = "BattleInventory";
			}
			else
			{
				GuiInterface.CurrentTab = string.Empty;
			}
		}

		Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 400, StartGame.FakeScreen.height - 118, GuiInterface.Textures[(int)GuiInterface.Drawings.TooltipsFrame]);
		DrawBigBar(new Vector2(StartGame.FakeScreen.halfWidth, StartGame.FakeScreen.height - 54), StartGame.Player1.PercentHp, GetPlayer().PercentHPOld, (int)GuiInterface.Drawings.BigLifeBar);
		DrawBigBar(new Vector2(StartGame.FakeScreen.halfWidth, StartGame.FakeScreen.height - 54 + 18), StartGame.Player1.PercentSp, GetPlayer().PercentSPOld, (int)GuiInterface.Drawings.BigEnergyBar);
		DrawBigBar(new Vector2(StartGame.FakeScreen.halfWidth, StartGame.FakeScreen.height - 54 + 18 + 18), StartGame.Player1.CurrentTime / maxTime, StartGame.Player1.CurrentTime / maxTime, (int)GuiInterface.Drawings.BigTimeTurnBar);

		// Hovered buttons carry tooltips with "@" keys; the costs shown here repeat the ones the
		// actions charge, e.g. with AttackSpCost 20 the power attack preview shows 36 SP.
		int hpcost = 0;
		int spcost = 0;
		int timecost = 0;
		if (GUI.tooltip.Contains("@"))
		{
			if (GUI.tooltip.Contains("@souldestr"))
			{
				hpcost = StartGame.Player1.AttackSpCost * 2;
				spcost = StartGame.Player1.AttackSpCost * 2;
				timecost = StartGame.Player1.AttackTime;
			}
			else if (GUI.tooltip.Contains("@powerattack"))
            {
				spcost = (int)(StartGame.Player1.AttackSpCost * 1.8f);
				timecost = StartGame.Player1.AttackTime;
			}
			else if (GUI.tooltip.Contains("@aimattack"))
			{
				spcost = StartGame.Player1.AttackSpCost;
				timecost = StartGame.Player1.AttackTime;
			}
			else if (GUI.tooltip.Contains("@run"))
			{
				spcost = (int)StartGame.Player1.RunSPCost;
				timecost = StartGame.Player1.MoveTime / 2;
			}
			else if (GUI.tooltip.Contains("@protect"))
			{
				timecost = StartGame.Player1.SpeedTime;
			}
			else if (GUI.tooltip.Contains("@move"))
			{
				timecost = StartGame.Player1.MoveTime;
			}
			else if (GUI.tooltip.Contains("@retreat"))
			{
				timecost = (int)(StartGame.Player1.MoveTime * 1.1f);
			}
			else if (GUI.tooltip.Contains("@changeweapon") || GUI.tooltip.Contains("@useitem"))
			{
				timecost = (int)(StartGame.Player1.SpeedTime * (StartGame.Player1.SelfPerks.Prestidigitation ? 0.5f : 1.0f));
			}
		}
		if (hpcost > 0)
		{
			GUI.color = Color.yellow;
			// The yellow cost segment ends at the current fill and is at most as wide as it: with
			// MaxHP 602, HP 301 and cost 60 it spans pixels 241 to 301 of the bar.
			GUI.DrawTexture(new Rect(StartGame.FakeScreen.halfWidth - 301 + 602.0f * StartGame.Player1.PercentHp - Mathf.Min(602.0f * StartGame.Player1.PercentHp, 602 * hpcost / StartGame.Player1.MaxHP),
				StartGame.FakeScreen.height - 54, Mathf.Min(602.0f * StartGame.Player1.PercentHp, 602 * hpcost / StartGame.Player1.MaxHP), 16), GuiInterface.Textures[(int)GuiInterface.Drawings.BigLifeBarCostVisualise]);
			GUI.color = Color.white;
			GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 400, StartGame.FakeScreen.height - 62, 800, 60), "<size=18>" + StartGame.Player1.HP + " / " + StartGame.Player1.MaxHP + " -" + hpcost + "</size>");
		}
		else
		{
			GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 400, StartGame.FakeScreen.height - 62, 800, 60), "<size=18>" + StartGame.Player1.HP + " / " + StartGame.Player1.MaxHP + "</size>");
		}

		if (spcost > 0)
		{
			// The SP preview turns red when the action cannot be paid.
			if (spcost <= StartGame.Player1.SP)
			{
				GUI.color = Color.yellow;
			}
			else
			{
				GUI.color = Color.red;
			}
			GUI.DrawTexture(new Rect(StartGame.FakeScreen.halfWidth - 301 + 602.0f * StartGame.Player1.PercentSp - Mathf.Min(602.0f * StartGame.Player1.PercentSp, 602 * spcost / StartGame.Player1.MaxSP),
			 StartGame.FakeScreen.height - 54 + 18, Mathf.Min(602.0f * StartGame.Player1.PercentSp, 602 * spcost / StartGame.Player1.MaxSP), 16), GuiInterface.Textures[(int)GuiInterface.Drawings.BigLifeBarCostVisualise]);
			GUI.color = Color.white;
			GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 400, StartGame.FakeScreen.height - 62 + 18, 800, 60), "<size=18>" + (int)StartGame.Player1.SP + " / " + StartGame.Player1.MaxSP + " -" + spcost + "</size>");
		}
		else
		{
			GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 400, StartGame.FakeScreen.height - 62 + 18, 800, 60), "<size=18>" + (int)StartGame.Player1.SP + " / " + StartGame.Player1.MaxSP + "</size>");
		}

		if (timecost > 0)
		{
			GUI.color = Color.yellow;
			// Time cost is drawn from the bar's left edge and capped at full width: 500 units
			// against maxTime 1000 covers 301 px.
			GUI.DrawTexture(new Rect(StartGame.FakeScreen.halfWidth - 301, StartGame.FakeScreen.height - 54 + 18 + 18, Mathf.Min(602, 602 * timecost / maxTime), 16), 
				GuiInterface.Textures[(int)GuiInterface.Drawings.BigLifeBarCostVisualise]);
			GUI.color = Color.white;
			GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 400, StartGame.FakeScreen.height - 62 + 18 + 18, 800, 60), "<size=18>+" + timecost + "</size>");
		}
		else
		{
			GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 400, StartGame.FakeScreen.height - 62 + 18 + 18, 800, 60), "<size=18>" + (int)StartGame.Player1.CurrentTime + "</size>");
		}
		
		// Body-part icons: a counter above 10000 (a broken limb) draws black, any damage draws
		// red, and the torso also turns red while FleeFactor is 0; the color is reset after each
		// part.
		for (int i = 0; i < StartGame.Player1.DamagedLimbs.Length; i++)
		{
			if (StartGame.Player1.DamagedLimbs[i] > 10000)
			{
				GUI.color = Color.black;
			}
			else if (StartGame.Player1.DamagedLimbs[i] > 0 || (StartGame.Player1.FleeFactor == 0 && i == 1))
			{
				GUI.color = Color.red;
			}
			switch (i)
			{
				case 1:
					Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 377, StartGame.FakeScreen.height - 93, GuiInterface.Textures[(int)GuiInterface.Drawings.BigTorso]);
					break;
				case 2:
					Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 377, StartGame.FakeScreen.height - 93, GuiInterface.Textures[(int)GuiInterface.Drawings.BigHead]);
					break;
				case 0:
					Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 377, StartGame.FakeScreen.height - 93, GuiInterface.Textures[(int)GuiInterface.Drawings.BigArms]);
					break;
				case 3:
					Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 377, StartGame.FakeScreen.height - 93, GuiInterface.Textures[(int)GuiInterface.Drawings.BigLegs]);
					break;
				case 5:
					Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 377, StartGame.FakeScreen.height - 93, GuiInterface.Textures[(int)GuiInterface.Drawings.BigLegsUp]);
					break;
				case 4:
					Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 377, StartGame.FakeScreen.height - 93, GuiInterface.Textures[(int)GuiInterface.Drawings.BigLegsDown]);
					break;
			}
			GUI.color = Color.white;
		}

		if (CurrentScene.Self != null && GuiInterface.CurrentTab != "BattleInventory")
		{
			if (StartGame.Player1.YouTurn && !ActionMenu.Self.Enable)
			{
				if (StartGame.ScreenK > 1)
				{
					GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
				}
				// The scene overlay is drawn in unscaled space only on the human's turn with the
				// action menu closed.
				CurrentScene.Self.Draw();
				if (StartGame.ScreenK > 1)
				{
					GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one / StartGame.ScreenK);
				}
			}
		}
	}

	/// <summary>
	/// Advances the fight. When one team is left or the human has 0 HP, the fight ends; otherwise
	/// the combatant with the lowest CurrentTime acts next and everyone's clock moves by that
	/// amount.
	/// </summary>
	public void TimePassed()
	{
		if (OnlyOneTeam() || StartGame.Player1.HP == 0)
		{
			StartGame.Player1.Status = Mob.BasicStatus.AfterBattle;

			// Defeat costs a twentieth of the gold and leaves the map 2 s later.
			if(StartGame.Player1.HP == 0)
            {
				StartGame.Player1.Gold -= StartGame.Player1.Gold / 20;
				
				new Timer(() => { Stop(false); }, 2.0f);
			}
			else
            {
				// Victory gives control back so the camera can pan, marks the room visited,
				// registers a portal if the room has one and centers on the human.
				StartGame.Player1.YouTurn = true;
				CameraCenterMoveToTransform = null;
				StartGame.Player1.AddVisitedRoom(locationName);
				Sounds.Self.MusicVolumeDown = 1f;

				Portals.AddPortalIfThere(locationName);

				CameraCenterMoveTo = GetPlayer().GO.transform.position + Vector3.up * 1.5f;

				// In "nihil" the first two wins raise EgoCounter and leave; after that the game
				// ends.
				if (locationName == "nihil")
				{
					if (Portals.EgoCounter < 2)
					{
						new Timer(() =>
						{
							Portals.EgoCounter++;
							Stop(false);
						}, 2.0f);
					}
					else
					{
						new Timer(() =>
						{
							StartGame.Self.EndGame(3);
						}, 2.0f);
					}
				}
            }
			
		}
		else
		{
			// OnlyOneTeam returned false, so at least two living combatants remain and one is
			// found. Ties keep the earlier one in the list: times 300, 120 and 500 pick the
			// second.
			VisualPlayer currentTurnPlayer = null;
			foreach (VisualPlayer item in Players.list)
			{
				if (!item.die)
				{
					if (currentTurnPlayer == null || currentTurnPlayer.Player.CurrentTime > item.Player.CurrentTime)
					{
						currentTurnPlayer = item;
					}
				}
			}
			CameraCenterMoveTo = currentTurnPlayer.GO.transform.position + Vector3.up * 1.5f;
            CameraCenterMoveToTransform = null;
			int time = (int)currentTurnPlayer.Player.CurrentTime;

			// Everyone loses the elapsed time and regenerates by it: in the example above the
			// times become 180, 0 and 380, each regenerating 120 units, and guarding combatants
			// regain 240 SP more.
			foreach (VisualPlayer item in Players.list)
			{
				if (!item.die)
				{
					item.Player.CurrentTime -= time;
					item.Player.RegenSP(time);
					item.Player.RegenLimbs(time);
					item.Player.Detoxication(time);

					if (item.Player.DefensiveStance)
					{
						item.Player.RegenSP(time * 2);
					}
				}
			}
			// A guard lasts only until its owner's next turn.
			currentTurnPlayer.Player.ResetDefence();

			if (currentTurnPlayer.Player.AI)
			{
				// AI turns start 1 s later with the camera following the actor; the human instead
				// gets a gong, a large popup and YouTurn.
				new Timer(() =>
				{
					CameraCenterMoveToTransform = currentTurnPlayer.GO.transform;
					currentTurnPlayer.AiTurn();
				}, 1f);
			}
			else
			{
				Sounds.Self.SourceSounds.PlayOneShot(Sounds.GetSound("gong"), StartGame.SoundVolume);
				DamageNumbers.AddNumber(StartGame.FakeScreen.halfWidth, StartGame.FakeScreen.halfHeight, string.Empty, Color.white, DamageNumbers.Type.Large);
			    StartGame.Player1.YouTurn = true;
				CameraCenterMoveTo = Players.GetPlayer(StartGame.Player1.id).GO.transform.position + Vector3.up * 1.5f;
            }
		}
	}
}
