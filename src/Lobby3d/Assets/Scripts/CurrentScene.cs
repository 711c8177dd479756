/*
 * The component of a loaded room: Awake reads the room's map mask, a text resource named after its
 * object, for exits, compass angle and an optional secret cell; Draw shows exit and town buttons
 * once the player's status is AfterBattle.
 */
using UnityEngine;

public class CurrentScene : MonoBehaviour
{
	public static CurrentScene Self;
	public float CompassAngle;

	string[] exits = new string[0];

	void Awake()
	{
		Self = this;
		MyUtils.PushString mask = new MyUtils.PushString(((TextAsset)Resources.Load("MapMasks/" + name)).text);
		exits = mask.GetStrings("exits");
		CompassAngle = mask.GetInt("compass");
		int[] secret = mask.GetInts("secret");
		if (secret.Length == 2)
		{
			GameObject go = new GameObject("Secret");
			go.transform.parent = transform;
			go.transform.position = ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(secret[0], secret[1]));
		}
	}

	void Start()
	{
		if (MouseMove.Self != null)
		{
			MouseMove.Self.SetNewAngle();
		}
	}

	public void Stop()
	{
		Self = null;
		DestroyImmediate(gameObject);
	}

	public void Draw()
	{
		if (StartGame.Player1.Status != Mob.BasicStatus.AfterBattle)
		{
			return;
		}
		Location location = Lobby.self.CurrentLocation;
		int y = 150;
		// exits holds room and entrance pairs, e.g. Lvl6 then 1 makes a button to Lvl6 entering at
		// PlayersSpawn1; a lone last entry is skipped.
		for (int i = 0; i + 1 < exits.Length; i += 2)
		{
			string room = exits[i];
			int entrance = int.Parse(exits[i + 1]);
			string title = Portals.GetRoomName(room);
			if (GUI.Button(new Rect(StartGame.FakeScreen.width - 260, y, 240, 50), Localization.GetPhrase("goto") + " " + (title.Length > 0 ? title : room)))
			{
				location.Reload(room, (SpecialHexCellParams.CellType)entrance);
			}
			y += 60;
		}
		// Shown only in rooms whose portal is found.
		if (Portals.PortalIsFound(location.LocationName) && GUI.Button(new Rect(StartGame.FakeScreen.width - 260, y, 240, 50), Localization.GetPhrase("totown")))
		{
			location.Stop(false);
		}
	}
}
