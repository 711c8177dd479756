using UnityEngine;

public class HexCursor : MonoBehaviour
{
	public static HexCursor Self;
	public Camera Camera0;

	void Awake()
	{
		Self = this;
	}

	void Update()
	{
		if (!StartGame.Player1.YouTurn || StartGame.Player1.Status != Mob.BasicStatus.OnLocation || !DialogBox.Check() || ActionMenu.Self.Enable)
		{
			return;
		}
		// The hovered object's name carries i and j entries; objects missing either open no menu.
		MyUtils.PushString cell = new MyUtils.PushString(Mouse.trueUpObjName);
		int? x = cell.UnpackInt("i");
		int? y = cell.UnpackInt("j");
		if (x.HasValue && y.HasValue)
		{
			Vector2i coord = new Vector2i(x.Value, y.Value);
			ActionMenu.Self.Open(coord, Lobby.self.CurrentLocation.GetTypeForAvailableCellActions(coord));
		}
	}
}
