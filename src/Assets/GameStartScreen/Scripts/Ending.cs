using UnityEngine;

/// <summary>
/// The ending screen, which StartGame.EndGame fills and instantiates: it sends the score and shows the ending's text.
/// </summary>
public class Ending : MonoBehaviour
{
	public static int Days;
	public static LeaderBoardAndroid.Type1 Type;
	public static int EndingType;

	void Start()
	{
		StartGame.Self.StartCoroutine(StartGame.Self.LeaderBord.Set(Type, StartGame.Player1.Name, Days));
	}

	void Update()
	{
		if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape))
		{
			Destroy(gameObject);
		}
	}

	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, StartGame.FakeScreen.width, StartGame.FakeScreen.height), GuiInterface.Textures[21]);
		GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 300, StartGame.FakeScreen.halfHeight - 150, 600, 300),
			"<size=20>" + string.Format(Localization.GetPhrase("ending" + EndingType), Days) + "</size>", "CreateCharText");
	}
}
