/*
 * Floating texts that rise and fade over 1.5 seconds, tied to a world object or a screen point;
 * Draw drops expired ones and draws the rest with GUI calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageNumbers
{
	public enum Type
	{
		Normal,
		Critical,
		Title,
		Large
	}

	const float Life = 1.5f;

	Transform target;
	Vector2 point;
	string text;
	Color color;
	Type type;
	float born;

	static List<DamageNumbers> numbers = new List<DamageNumbers>();

	public static void AddNumber(Transform target, string text, Color color, Type type = Type.Normal)
	{
		numbers.Add(new DamageNumbers { target = target, text = text, color = color, type = type, born = Time.time });
	}

	public static void AddNumber(int x, int y, string text, Color color, Type type = Type.Normal)
	{
		numbers.Add(new DamageNumbers { point = new Vector2(x, y), text = text, color = color, type = type, born = Time.time });
	}

	public static void Draw()
	{
		numbers.RemoveAll(n => Time.time - n.born > Life);
		foreach (DamageNumbers n in numbers)
		{
			// age goes from 0 to 1: e.g. 0.75 s after AddNumber it is 0.5, giving alpha 0.5 and 20
			// px of rise.
			float age = (Time.time - n.born) / Life;
			Vector2 position = n.point;
			if (n.target != null && Camera.main != null)
			{
				// Drawn 2 units above the target, with y flipped because screen points count from
				// the bottom.
				position = Camera.main.WorldToScreenPoint(n.target.position + Vector3.up * 2);
				position.y = Screen.height - position.y;
			}
			else if (n.type == Type.Title || n.point == Vector2.zero)
			{
				position = new Vector2(StartGame.FakeScreen.halfWidth, StartGame.FakeScreen.halfHeight / 2);
			}
			// Normal 20, Critical 24, else 40; Large always shows the yourturn phrase, not its
			// text.
			int size = n.type == Type.Normal ? 20 : n.type == Type.Critical ? 24 : 40;
			GUI.color = new Color(n.color.r, n.color.g, n.color.b, 1 - age);
			GUI.Label(new Rect(position.x - 200, position.y - 40 * age - 20, 400, 50), "<size=" + size + ">" + (n.type == Type.Large ? Localization.GetPhrase("yourturn") : n.text) + "</size>", "CreateCharText");
			GUI.color = Color.white;
		}
	}
}
