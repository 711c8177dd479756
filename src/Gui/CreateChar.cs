/*
 * Runs the character creation screen. Each Draw call renders a name field and five sliders that
 * write directly into the lobby's shared body scale array. When "done" is pressed, the name is
 * validated, and only a valid name leads to the scales, name and in-town status being stored on
 * the player and saved. The constructor unbakes that body before any drawing happens.
 */
using System;
using UnityEngine;

public class CreateChar
{
	private BodyCustom bodyCustom;

	private string name = string.Empty;

	/// <summary>
	/// Accepts 2 to 20 letters, digits, underscores or hyphens in any case. For example, "Ab_1"
	/// matches, but "a b" fails on the space.
	/// </summary>
	private System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("^[a-z0-9_-]{2,20}$",System.Text.RegularExpressions.RegexOptions.IgnoreCase);

	public CreateChar()
	{
		this.bodyCustom = Lobby.self.bodyCustom;
		this.bodyCustom.UnBake();
	}

	public void Draw()
	{
		Drawing.DrawTexture(40,100,GuiInterface.Textures[144]);
		GUI.Label(new Rect(40f,110f,443f,50f),Localization.GetPhrase("charcreate"),"CreateCharText");
		GUI.Label(new Rect(100f,130f,443f,50f),Localization.GetPhrase("name") + ":","CreateCharText2");
		// The text area caps input at 15 characters, so the pattern's upper limit of 20 is never
		// reached from this field.
		this.name = GUI.TextArea(new Rect(40f,130f,443f,50f),this.name,15,"CreateCharTextField");
		GUI.Label(new Rect(100f,190f,443f,50f),Localization.GetPhrase("size"),"CreateCharText2");
		// Each slider keeps its scale inside its own range. Indices 3 and 4 get no slider here.
		this.bodyCustom.Scales[0] = GUI.HorizontalSlider(new Rect(62f,250f,400f,30f),this.bodyCustom.Scales[0],0.9f,1.1f);
		GUI.Label(new Rect(100f,240f,443f,50f),Localization.GetPhrase("head"),"CreateCharText2");
		this.bodyCustom.Scales[1] = GUI.HorizontalSlider(new Rect(62f,300f,400f,30f),this.bodyCustom.Scales[1],0.93f,1.05f);
		GUI.Label(new Rect(100f,290f,443f,50f),Localization.GetPhrase("chestandarms"),"CreateCharText2");
		this.bodyCustom.Scales[2] = GUI.HorizontalSlider(new Rect(62f,350f,400f,30f),this.bodyCustom.Scales[2],0.95f,1.1f);
		GUI.Label(new Rect(100f,340f,443f,50f),Localization.GetPhrase("pelvisandlegs"),"CreateCharText2");
		this.bodyCustom.Scales[5] = GUI.HorizontalSlider(new Rect(62f,400f,400f,30f),this.bodyCustom.Scales[5],0.95f,1.1f);
		GUI.Label(new Rect(100f,390f,443f,50f),Localization.GetPhrase("chin"),"CreateCharText2");
		this.bodyCustom.Scales[6] = GUI.HorizontalSlider(new Rect(62f,450f,400f,30f),this.bodyCustom.Scales[6],0.9f,1.1f);
		if(GUI.Button(new Rect(143f,650f,236f,60f),Localization.GetPhrase("done")))
		{
			// The length check runs before the pattern, so a one-character name gets the "too
			// short" message rather than the "illegal" one.
			if(this.name.Length < 2)
			{
				DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("nametooshort") + "</size>","OK",null,null,null,5,2,null);
			}
			else if(!this.rgx.IsMatch(this.name))
			{
				DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("nameillegal") + "</size>","OK",null,null,null,5,2,null);
			}
			else
			{
				this.bodyCustom.StartBake = true;
				StartGame.Player1.Constitution = this.bodyCustom.Scales;
				StartGame.Player1.Name = this.name;
				StartGame.Player1.Status = Mob.BasicStatus.InTown;
				StartGame.Player1.Save();
			}
		}
	}

	/// <summary>
	/// Uses the same ranges as the sliders, and also sets index 4 to a value between 1 and 1.5.
	/// </summary>
	private void RandomizeBody()
	{
		this.bodyCustom.Scales[0] = UnityEngine.Random.Range(0.9f,1.1f);
		this.bodyCustom.Scales[1] = UnityEngine.Random.Range(0.93f,1.05f);
		this.bodyCustom.Scales[2] = UnityEngine.Random.Range(0.95f,1.1f);
		this.bodyCustom.Scales[4] = UnityEngine.Random.Range(1f,1.5f);
		this.bodyCustom.Scales[5] = UnityEngine.Random.Range(0.95f,1.1f);
		this.bodyCustom.Scales[6] = UnityEngine.Random.Range(0.9f,1.1f);
	}
}
