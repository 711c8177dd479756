/*
 * Draws the character sheet with two tabs, attributes and perks, selected by helpPage. The
 * attributes tab shows the player's four base stats as segment bars, each with a buy button that
 * spends gold to raise the stat by one, and then a list of read-only derived values. The perks tab
 * hands the panel to Help.Draw. Layout uses fixed pixel coordinates, and Draw makes Unity GUI
 * calls, so it has to run during an OnGUI pass.
 */
using System;
using UnityEngine;

public class CharacterSetup
{
	/// <summary>
	/// The empty string selects the attributes tab. "perks" selects the perks tab and is also the
	/// page name passed to Help.Draw. Draw only ever sets these two values.
	/// </summary>
	private string helpPage = string.Empty;
	public CharacterSetup()
	{
	}

	/// <summary>
	/// Shared instance, so callers that go through Self keep one tab selection from frame to frame.
	/// </summary>
	public static CharacterSetup Self = new CharacterSetup();

	public void Draw()
	{
		// The BigTabButton calls under each tab have empty bodies. Tab switching happens only
		// through the transparent "label" buttons drawn just before them over the other tab's
		// area.
		if(helpPage == "perks")
		{
			// Invisible hit area over the left tab; clicking it while perks are shown returns to
			// the attributes page.
			if(GUI.Button(new Rect(40f,63f,172f,37f),string.Empty,"label"))
			{
				helpPage = string.Empty;
			}

			if(GUI.Button(new Rect(40f,59f,269f,46f),Localization.GetPhrase("attrib"),"BigTabButton"))
			{
			}
		}

		if(helpPage != "perks")
		{
			if(GUI.Button(new Rect(308f,63f,172f,37f),string.Empty,"label"))
			{
				helpPage = "perks";
			}

			if(GUI.Button(new Rect(211f,59f,269f,46f),Localization.GetPhrase("perks"),"BigTabButton"))
			{
			}
		}

		// helpPage can only be empty or "perks", so this runs exactly when the attributes panel
		// below is skipped.
		if(helpPage != string.Empty)
		{
			Help.Draw(helpPage,40,100);
		}

		if(helpPage != "perks")
		{
			Drawing.DrawTexture(40,100,GuiInterface.Textures[144]);
			// Header line with the days counter on the left and the player level on the right; the
			// level also drives GetUpCost.
			GUI.Label(new Rect(100f,80f,443f,50f),"<size=12>" + Localization.GetPhrase("days").ToUpper() + ": " + Portals.Days + "</size>","CreateCharText2");
			GUI.Label(new Rect(350f,80f,443f,50f),"<size=12>" + Localization.GetPhrase("lvl").ToUpper() + ": " + StartGame.Player1.Lvl + "</size>","CreateCharText2");
			GUI.Label(new Rect(40f,120f,443f,50f),"<size=14>" + Localization.GetPhrase("attrib").ToUpper() + "</size>","CreateCharText");
			GUI.DrawTexture(new Rect(40f,155f,443f,5f),GuiInterface.Textures[5]);
			GUI.Label(new Rect(100f,150f,443f,50f),Localization.GetPhrase("life"),"CreateCharText2");
			// SpecialText draws the segment bar itself and returns only spaces, so this label adds
			// layout but no visible text.
			GUI.Label(new Rect(230f,150f,200f,50f),this.SpecialText(StartGame.Player1.Life,150),"StatLvl");
			// Each of the four stat rows repeats this block 40 px lower. The buy controls appear
			// only below the cap of 11, and the button is drawn only when gold covers the cost;
			// otherwise the cost is shown in red with no button.
			if(StartGame.Player1.Life < this.GetMaxStat())
			{
				Drawing.DrawTexture(365,178,GuiInterface.Textures[62]);
				Drawing.DrawTexture(405,178,GuiInterface.Textures[191]);
				if(this.GetUpCost() <= StartGame.Player1.Gold)
				{
					if(GUI.Button(new Rect(358f,171f,40f,40f),string.Empty,"CreateCharText"))
					{
						// The cost is charged before the stat is incremented, and it depends only
						// on level, not on the stat's value.
						StartGame.Player1.Gold -= this.GetUpCost();
						StartGame.Player1.Life++;
					}
					GUI.Label(new Rect(400f,168f,100f,40f),this.GetUpCost().ToString(),"CreateCharText");
				}
				else
				{
					GUI.Label(new Rect(400f,168f,100f,40f),"<color=red>" + this.GetUpCost() + "</color>","CreateCharText");
				}
			}
			GUI.Label(new Rect(100f,190f,443f,50f),Localization.GetPhrase("end"),"CreateCharText2");
			GUI.Label(new Rect(230f,190f,200f,50f),this.SpecialText(StartGame.Player1.Endurance,190),"StatLvl");
			if(StartGame.Player1.Endurance < this.GetMaxStat())
			{
				Drawing.DrawTexture(365,218,GuiInterface.Textures[62]);
				Drawing.DrawTexture(405,218,GuiInterface.Textures[191]);
				if(this.GetUpCost() <= StartGame.Player1.Gold)
				{
					if(GUI.Button(new Rect(358f,211f,40f,40f),string.Empty,"CreateCharText"))
					{
						StartGame.Player1.Gold -= this.GetUpCost();
						StartGame.Player1.Endurance++;
					}
					GUI.Label(new Rect(400f,208f,100f,40f),this.GetUpCost().ToString(),"CreateCharText");
				}
				else
				{
					GUI.Label(new Rect(400f,208f,100f,40f),"<color=red>" + this.GetUpCost() + "</color>","CreateCharText");
				}
			}
			GUI.Label(new Rect(100f,230f,443f,50f),Localization.GetPhrase("str"),"CreateCharText2");
			GUI.Label(new Rect(230f,230f,200f,50f),this.SpecialText(StartGame.Player1.Strength,230),"StatLvl");
			if(StartGame.Player1.Strength < this.GetMaxStat())
			{
				Drawing.DrawTexture(365,258,GuiInterface.Textures[62]);
				Drawing.DrawTexture(405,258,GuiInterface.Textures[191]);
				if(this.GetUpCost() <= StartGame.Player1.Gold)
				{
					if(GUI.Button(new Rect(358f,251f,40f,40f),string.Empty,"CreateCharText"))
					{
						StartGame.Player1.Gold -= this.GetUpCost();
						StartGame.Player1.Strength++;
					}
					GUI.Label(new Rect(400f,248f,100f,40f),this.GetUpCost().ToString(),"CreateCharText");
				}
				else
				{
					GUI.Label(new Rect(400f,248f,100f,40f),"<color=red>" + this.GetUpCost() + "</color>","CreateCharText");
				}
			}
			GUI.Label(new Rect(100f,270f,443f,50f),Localization.GetPhrase("speed"),"CreateCharText2");
			GUI.Label(new Rect(230f,270f,200f,50f),this.SpecialText(StartGame.Player1.Speed,270),"StatLvl");
			if(StartGame.Player1.Speed < this.GetMaxStat())
			{
				Drawing.DrawTexture(365,298,GuiInterface.Textures[62]);
				Drawing.DrawTexture(405,298,GuiInterface.Textures[191]);
				if(this.GetUpCost() <= StartGame.Player1.Gold)
				{
					if(GUI.Button(new Rect(358f,291f,40f,40f),string.Empty,"CreateCharText"))
					{
						StartGame.Player1.Gold -= this.GetUpCost();
						StartGame.Player1.Speed++;
					}
					GUI.Label(new Rect(400f,288f,100f,40f),this.GetUpCost().ToString(),"CreateCharText");
				}
				else
				{
					GUI.Label(new Rect(400f,288f,100f,40f),"<color=red>" + this.GetUpCost() + "</color>","CreateCharText");
				}
			}
			GUI.DrawTexture(new Rect(40f,355f,443f,5f),GuiInterface.Textures[5]);
			// The derived values below are only displayed from Player1; this screen never changes
			// them.
			GUI.Label(new Rect(100f,350f,443f,50f),Localization.GetPhrase("healthpoints"),"CreateCharText2");
			GUI.Label(new Rect(350f,350f,50f,50f),StartGame.Player1.MaxHP.ToString(),"CreateCharText3");
			GUI.Label(new Rect(100f,390f,443f,50f),Localization.GetPhrase("staminapoints"),"CreateCharText2");
			GUI.Label(new Rect(350f,390f,50f,50f),StartGame.Player1.MaxSP.ToString(),"CreateCharText3");
			GUI.Label(new Rect(100f,430f,443f,50f),Localization.GetPhrase("movspeed"),"CreateCharText2");
			GUI.Label(new Rect(350f,430f,50f,50f),StartGame.Player1.MoveSpeed.ToString("0.##"),"CreateCharText3");
			GUI.Label(new Rect(100f,470f,443f,50f),Localization.GetPhrase("attack"),"CreateCharText2");
			GUI.Label(new Rect(350f,470f,50f,50f),StartGame.Player1.Attack.ToString(),"CreateCharText3");
			GUI.Label(new Rect(100f,510f,443f,50f),Localization.GetPhrase("dmg"),"CreateCharText2");
			GUI.Label(new Rect(350f,510f,50f,50f),StartGame.Player1.DamageToString(),"CreateCharText3");
			GUI.Label(new Rect(100f,550f,443f,50f),Localization.GetPhrase("atkspeed"),"CreateCharText2");
			GUI.Label(new Rect(350f,550f,50f,50f),StartGame.Player1.AttackSpeed.ToString("0.##"),"CreateCharText3");
			GUI.Label(new Rect(100f,590f,443f,50f),Localization.GetPhrase("defence"),"CreateCharText2");
			GUI.Label(new Rect(350f,590f,50f,50f),StartGame.Player1.GetAverageDefence().ToString(),"CreateCharText3");
		}

		if(helpPage != "perks")
		{
			// Drawn after the panel so the active tab sits on top. The button has no action, and
			// the texture covers the inactive tab slot.
			GUI.Button(new Rect(40f,55f,269f,46f),Localization.GetPhrase("attrib"),"BigTabButtonActive");
			GUI.DrawTexture(new Rect(308f,63f,172f,37f),GuiInterface.Textures[141]);
		}

		if(helpPage == "perks")
		{
			GUI.Button(new Rect(211f,55f,269f,46f),Localization.GetPhrase("perks"),"BigTabButtonActive");
			// Same texture as in the attributes view, drawn with a negative texture-coordinate
			// width so it appears mirrored horizontally over the left slot.
			GUI.DrawTextureWithTexCoords(new Rect(40f,63f,172f,37f),GuiInterface.Textures[141],new Rect(0f,0f,-1f,1f));
		}
	}

	private int GetUpCost()
	{
		// The price grows 10% per player level and is truncated to int: level 0 gives 500, level 1
		// gives 550, and level 10 gives 500 × 2.5937 ≈ 1296.
		return (int)(500f * Mathf.Pow(1.1f,StartGame.Player1.Lvl));
	}

	private int GetMaxStat()
	{
		// The buy checks and SpecialText share this cap. SpecialText draws one segment per unit,
		// so changing the cap changes both the limit and the bar width.
		return 11;
	}

	private string SpecialText(int number,int y)
	{
		string @string = string.Empty;
		GUI.color = Color.gray;
		// Gray end caps: the left one at x 237, the right one just past the last segment, at 241 +
		// 11 × 11 = 362 for a cap of 11.
		GUI.DrawTexture(new Rect(237f,y + 31,3f,17f),GuiInterface.Textures[180]);
		GUI.DrawTexture(new Rect(241 + 11 * this.GetMaxStat(),y + 31,3f,17f),GuiInterface.Textures[180]);
		// Reset to white before the segments so that only the caps are tinted and later GUI calls
		// are not drawn gray.
		GUI.color = Color.white;
		for(int i = 0; i < this.GetMaxStat(); i++)
		{
			// Filled segments sit 11 px apart starting at x 241. For example, number 3 fills the
			// segments at 241, 252 and 263 and leaves the rest empty.
			if(number > i)
			{
				Drawing.DrawTexture(241 + 11 * i,y + 31,GuiInterface.Textures[180]);
			}
			@string += " ";
		}
		return @string + string.Empty;
	}
}
