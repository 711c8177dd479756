using System;
using UnityEngine;

public class ActionMenu
{
	public enum MenuType
	{
		OnObstacles,
		OnSelf,
		OnEnemy,
		OnBackEmptyCell,
		OnEmptyCell
	}

	public static ActionMenu Self = new ActionMenu();

	public bool Enable;
	public Vector2i HexCoord;
	public MenuType Type;
	/// <summary>
	/// Frame in which Open ran. A mouse-up in that same frame does not close the menu, so the
	/// opening click cannot dismiss it.
	/// </summary>
	int openedFrame;

	public void Open(Vector2i cell, MenuType type)
	{
		HexCoord = cell;
		Type = type;
		Enable = true;
		openedFrame = Time.frameCount;
	}

	/// <summary>
	/// Draws one button and moves y down 44, which is 40 of height plus a 4 gap. Enable is cleared
	/// before the action runs, so an action that calls Open again leaves the menu open.
	/// </summary>
	bool Offer(ref float y, float x, string phrase, string code, bool available, Action action)
	{
		GUI.enabled = available;
		bool clicked = GUI.Button(new Rect(x, y, 200, 40), new GUIContent(Localization.GetPhrase(phrase), Localization.GetPhrase(phrase) + "@" + code), "ActionButton");
		GUI.enabled = true;
		y += 44;
		if (clicked)
		{
			Enable = false;
			action();
		}
		return clicked;
	}

	public void Draw()
	{
		if (!Enable)
		{
			return;
		}
		Location.VisualPlayer player = Lobby.self.CurrentLocation.GetPlayer();
		Mob mob = player.Player;
		bool near = player.Coord.IsHexNeighbor(HexCoord);
		// && binds tighter than ||. The menu closes on Escape, on obstacles, or when the target is
		// not adjacent, unless it is the player's own cell.
		if (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape || Type == MenuType.OnObstacles
			|| !near && Type != MenuType.OnSelf)
		{
			Enable = false;
			return;
		}

		Vector3 screen = HexCursor.Self.Camera0.WorldToScreenPoint(ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(HexCoord.x, HexCoord.y)));
		float x = screen.x + 40;
		// GUI y runs down from the top while screen y runs up, hence the flip. The menu starts 60
		// above the cell.
		float top = Screen.height - screen.y - 60;
		float y = top;
		int angle = player.Coord.HexAngle(HexCoord, player.Coord.x);
		bool clicked = false;
		switch (Type)
		{
			case MenuType.OnEmptyCell:
				clicked |= Offer(ref y, x, "move", "move", true, () => player.Move(HexCoord));
				clicked |= Offer(ref y, x, "sprint", "run", mob.SP >= mob.RunSPCost && mob.DamagedLimbs[Mob.RightLeg] == 0 && mob.DamagedLimbs[Mob.LeftLeg] == 0, () => player.Run(HexCoord));
				clicked |= Offer(ref y, x, "protect", "protect", true, () => player.Rotate(angle));
				break;
			case MenuType.OnBackEmptyCell:
				clicked |= Offer(ref y, x, "retreat", "retreat", true, () => player.MoveBack(HexCoord));
				clicked |= Offer(ref y, x, "protect", "protect", true, () => player.Rotate(angle));
				break;
			case MenuType.OnSelf:
				clicked |= Offer(ref y, x, "protect", "protect", true, () => player.Rotate(player.Angle));
				clicked |= Offer(ref y, x, "changeweapon", "changeweapon", true, OpenInventory);
				clicked |= Offer(ref y, x, "useitem", "useitem", true, OpenInventory);
				break;
			case MenuType.OnEnemy:
				int cost = mob.AttackSpCost;
				bool aim = mob.SP >= cost;
				// Three columns 204 apart, each starting from the column top. The last two buttons
				// continue the middle column, below the two rows already placed.
				float column = y;
				clicked |= Offer(ref y, x, "lefthand", "aimattack", aim, () => player.Attack(HexCoord, Mob.LeftHand));
				clicked |= Offer(ref y, x, "leftleg", "aimattack", aim, () => player.Attack(HexCoord, Mob.LeftLeg));
				y = column;
				clicked |= Offer(ref y, x + 204, "head", "aimattack", aim, () => player.Attack(HexCoord, Mob.Head));
				clicked |= Offer(ref y, x + 204, "body", "aimattack", aim, () => player.Attack(HexCoord, Mob.Body));
				y = column;
				clicked |= Offer(ref y, x + 408, "righthand", "aimattack", aim, () => player.Attack(HexCoord, Mob.RightHand));
				clicked |= Offer(ref y, x + 408, "rightleg", "aimattack", aim, () => player.Attack(HexCoord, Mob.RightLeg));
				// Needs 1.8 times the cost, truncated: a cost of 25 needs 45 SP.
				clicked |= Offer(ref y, x + 204, "powerattack", "powerattack", mob.SP >= (int)(cost * 1.8f), () => player.Attack(HexCoord, 10));
				clicked |= Offer(ref y, x + 204, "souldestr", "souldestr", mob.SP >= cost * 2 && mob.HP >= cost * 2, () => player.Attack(HexCoord, 11));
				break;
		}
		// A click outside the menu closes it. The width 612 is three 204-wide columns, and the
		// height covers every button laid out in this pass.
		if (!clicked && Time.frameCount > openedFrame && Input.GetMouseButtonUp(0)
			&& !new Rect(x, top, 612, y - top).Contains(Event.current.mousePosition))
		{
			Enable = false;
		}
	}

	void OpenInventory()
	{
		ShopInterface.Reset(0, 0);
		GuiInterface.CurrentTab = "BattleInventory";
	}
}
