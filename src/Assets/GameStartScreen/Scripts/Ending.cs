using UnityEngine;

public class Ending : MonoBehaviour
{
	public static int Days;
	public static LeaderBoardAndroid.Mode Type;
	public static int EndingType;

	void Start()
	{
		// Started on StartGame.Self so the upload outlives this object, which is destroyed when
		// the dialog closes.
		StartGame.Self.StartCoroutine(StartGame.Self.LeaderBord.Set(Type, StartGame.Player1.Name, Days));
		DialogBox.AddDialogBox("<size=20>" + string.Format(Localization.GetPhrase("ending" + EndingType), Days) + "</size>", null, null, null, null, 10, 6, (x, y, sizeX, sizeY) =>
		{
			if (Input.GetMouseButtonUp(0) || Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape)
			{
				DialogBox.Dequeue();
				StartGame.Player1 = new Mob();
				Portals.Reset();
				StartGame.Player1.Status = Mob.BasicStatus.None;
				Destroy(gameObject);
			}
		});
	}
}
