/*
 * Shows a six-line window onto one of the four ChatStrings logs, with tabs, scroll buttons and a
 * jump-to-bottom button. Draw positions the panel according to the player's status, builds the
 * visible text from the log selected by logType starting at the static chatPos, and handles tab
 * and scroll input. Update runs every frame: it drives the scroll repeat tick and the blink cycle,
 * keeps the view pinned to the newest line while chatPosIsBottom holds, and flags unseen lines by
 * flashing tab colors or the bottom button. The tab indices are 0 Chat, 1 Log, 2 Dev and 3 All.
 */
using System;
using UnityEngine;

public class Chat : MonoBehaviour
{
	public GUISkin skin;

	/// <summary>
	/// Index into ChatStrings.logString and into bookmarksColor; Draw forces it to 3 for user type
	/// 0 in town or lobby.
	/// </summary>
	private int logType;

	/// <summary>
	/// Update cycles this from -0.5 to 0.5, and its sign picks the blink phase, giving about half a
	/// second per phase.
	/// </summary>
	private float blinkTimer;

	private bool bottomBlink;

	public static Chat self;

	private int chatHeight = 6;

	private string chatString = string.Empty;

	/// <summary>
	/// Static index of the first visible line, shared with ChatStrings.ClearLog, which resets it to
	/// 0.
	/// </summary>
	public static int chatPos = 0;

	/// <summary>
	/// True while the view shows the last line. In that state Update follows new lines
	/// automatically instead of blinking the bottom button.
	/// </summary>
	private bool chatPosIsBottom = true;

	/// <summary>
	/// Label color for each tab, one entry per log index. Update overwrites every entry each frame,
	/// so the array must be as long as logString.
	/// </summary>
	private string[] bookmarksColor = new string[]
	{
		"white",
		"white",
		"white",
		"white"
	};

	private float width = 410f;

	private float height = 100f;

	/// <summary>
	/// Update sets this about every 0.1 s and each scroll step clears it, so a held scroll button
	/// moves at most one line per tick.
	/// </summary>
	private bool scrollTick;

	private float scrollTimer;

	/// <summary>
	/// Initialised from Screen at construction, but Draw overwrites both coordinates before using
	/// them.
	/// </summary>
	private Vector2 position = new Vector2(0f,Screen.height - 225);

	private void Start()
	{
		Chat.self = this;
	}

	private void GetSettings(MyUtils.PushString info)
	{
		// Each setting is applied only when exactly two integers are present; otherwise the
		// current value is kept.
		int[] ints = info.GetInts("position");
		if(ints.Length == 2)
		{
			this.position.x = ints[0];
			this.position.y = ints[1];
		}
		ints = info.GetInts("size");
		if(ints.Length == 2)
		{
			this.width = ints[0];
			this.height = ints[1];
		}
	}

	private void OnApplicationQuit()
	{
	}

	public int LogType
	{
		get
		{
			return this.logType;
		}
		set
		{
			this.logType = value;
		}
	}

	public bool GetBlink(int number)
	{
		// True when the tab is inactive and not in its orange flash phase, since Update uses this
		// gray for both cases.
		return this.bookmarksColor[number] == "#b4b4b4";
	}

	public void Draw(int id)
	{
		if(StartGame.Player1.Status == Mob.BasicStatus.InTown || StartGame.Player1.Status == Mob.BasicStatus.MiniLobby)
		{
			this.position.x = Screen.width - 30 - 410;
			this.position.y = Screen.height - 200;
			// In town or lobby, user type 0 is locked to the All log. The tab row there offers
			// only All, plus Dev for user type 1.
			if(StartGame.UserType == 0)
			{
				this.logType = 3;
			}
		}
		else
		{
			this.position.x = 10f;
			this.position.y = Screen.height - 160;
		}
		GUI.skin = this.skin;
		GUI.color = new Color(0f,0f,0f,0.5f);
		GUI.DrawTexture(new Rect(this.position.x + 28f,this.position.y + 30f,this.width - 7f,this.height),GuiInterface.Textures[21]);
		GUI.color = Color.white;
		this.chatString = string.Empty;
		// GetStrings with count 1 returns one line plus a newline, or an empty string past the
		// end, so a short log just yields fewer lines.
		for(int i = 0; i < this.chatHeight; i++)
		{
			this.chatString += ChatStrings.logString[this.logType].GetStrings(Chat.chatPos + i,1);
		}
		// The text is drawn twice, a black copy first and then a tinted copy one pixel
		// lower-right, which gives a drop shadow.
		GUI.contentColor = Color.black;
		if(this.logType == 1)
		{
			// In the Log tab, @, ~ and $ are markers. The shadow copy strips them, and the front
			// copy turns @ into a green tag, ~ into a red tag and $ into a closing tag.
			GUI.Label(new Rect(this.position.x + 30f,this.position.y + 30f,this.width,this.height),this.chatString.Replace("@",string.Empty).Replace("$",string.Empty).Replace("~",string.Empty));
		}
		else
		{
			GUI.Label(new Rect(this.position.x + 30f,this.position.y + 30f,this.width,this.height),this.chatString);
		}
		GUI.contentColor = Color.white;
		GUI.contentColor = new Color(1f,1f,0.5f);
		if(this.logType == 1)
		{
			GUI.Label(new Rect(this.position.x + 31f,this.position.y + 31f,this.width,this.height),this.chatString.Replace("@","<color=#10ff00>").Replace("$","</color>").Replace("~","<color=#ff1000>"));
		}
		else
		{
			GUI.Label(new Rect(this.position.x + 31f,this.position.y + 31f,this.width,this.height),this.chatString);
		}
		GUI.contentColor = Color.white;
		// Clicking an inactive tab switches the log and jumps to its bottom. The active tab is a
		// raised button with no action.
		if(StartGame.Player1.Status != Mob.BasicStatus.InTown && StartGame.Player1.Status != Mob.BasicStatus.MiniLobby)
		{
			if(this.logType != 0)
			{
				if(GUI.Button(new Rect(this.position.x + 30f,this.position.y,106f,27f),"<color=" + this.bookmarksColor[0] + ">Chat</color>","TabUnactive"))
				{
					this.logType = 0;
					Chat.chatPos = Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight);
					this.chatPosIsBottom = true;
				}
			}
			else
			{
				GUI.Button(new Rect(this.position.x + 30f,this.position.y - 3f,106f,30f),"<color=" + this.bookmarksColor[0] + ">Chat</color>","TabActive");
			}
			if(this.logType != 1)
			{
				if(GUI.Button(new Rect(this.position.x + 30f + 106f + 5f,this.position.y,106f,27f),"<color=" + this.bookmarksColor[1] + ">Log</color>","TabUnactive"))
				{
					this.logType = 1;
					Chat.chatPos = Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight);
					this.chatPosIsBottom = true;
				}
			}
			else
			{
				GUI.Button(new Rect(this.position.x + 30f + 106f + 5f,this.position.y - 3f,106f,30f),"<color=" + this.bookmarksColor[1] + ">Log</color>","TabActive");
			}
			if(this.logType != 3)
			{
				if(GUI.Button(new Rect(this.position.x + 30f + 106f + 106f + 10f,this.position.y,106f,27f),"<color=" + this.bookmarksColor[3] + ">All</color>","TabUnactive"))
				{
					this.logType = 3;
					Chat.chatPos = Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight);
					this.chatPosIsBottom = true;
				}
			}
			else
			{
				GUI.Button(new Rect(this.position.x + 30f + 106f + 106f + 10f,this.position.y - 3f,106f,30f),"<color=" + this.bookmarksColor[3] + ">All</color>","TabActive");
			}
		}
		else if(this.logType != 3)
		{
			if(GUI.Button(new Rect(this.position.x + 30f,this.position.y,106f,27f),"<color=" + this.bookmarksColor[3] + ">All</color>","TabUnactive"))
			{
				this.logType = 3;
				Chat.chatPos = Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight);
				this.chatPosIsBottom = true;
			}
		}
		else
		{
			GUI.Button(new Rect(this.position.x + 30f,this.position.y - 3f,106f,30f),"<color=" + this.bookmarksColor[3] + ">All</color>","TabActive");
		}
		if(StartGame.UserType == 1)
		{
			if(this.logType != 2)
			{
				if(GUI.Button(new Rect(this.position.x + 30f + 106f + 106f + 106f + 10f,this.position.y,106f,27f),"<color=" + this.bookmarksColor[2] + ">Dev</color>","TabUnactive"))
				{
					this.logType = 2;
					Chat.chatPos = Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight);
					this.chatPosIsBottom = true;
				}
			}
			else
			{
				GUI.Button(new Rect(this.position.x + 30f + 106f + 106f + 106f + 10f,this.position.y - 3f,106f,30f),"<color=" + this.bookmarksColor[2] + ">Dev</color>","TabActive");
			}
		}
		GUI.DrawTexture(new Rect(this.position.x,this.position.y + 25f,443f,5f),GuiInterface.Textures[5]);
		// RepeatButton is evaluated before scrollTick so the button is drawn every frame; with the
		// operands swapped, short-circuiting would skip drawing it between ticks.
		if(GUI.RepeatButton(new Rect(this.position.x,this.position.y + 30f,26f,24f),string.Empty,"ButtonUp") && this.scrollTick)
		{
			if(Chat.chatPos > 0)
			{
				Chat.chatPos--;
			}
			if(Chat.chatPos == Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight))
			{
				this.chatPosIsBottom = true;
			}
			else
			{
				this.chatPosIsBottom = false;
			}
			this.scrollTick = false;
		}
		if(GUI.RepeatButton(new Rect(this.position.x,this.position.y + 65f,26f,24f),string.Empty,"ButtonDown") && this.scrollTick)
		{
			// With fewer lines than chatHeight the limit is negative, so scrolling down does
			// nothing and chatPos stays 0.
			if(Chat.chatPos < ChatStrings.logString[this.logType].list.Count - this.chatHeight)
			{
				Chat.chatPos++;
			}
			if(Chat.chatPos == Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight))
			{
				this.chatPosIsBottom = true;
			}
			else
			{
				this.chatPosIsBottom = false;
			}
			this.scrollTick = false;
		}
		// The style switches to the blinking variant while Update reports unseen lines below the
		// view.
		if(GUI.Button(new Rect(this.position.x,this.position.y + 100f,26f,24f),string.Empty,(!this.bottomBlink) ? "ButtonBottom" : "ButtonBottomBlink"))
		{
			Chat.chatPos = Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight);
			this.chatPosIsBottom = true;
		}
	}

	/// <summary>
	/// Keeps the panel at least 10 px from the left and top, and at least its own size plus 50 px
	/// from the right and bottom. If the screen is too small, x ends at 10 because the lower clamp
	/// runs last, while y ends at the bottom limit.
	/// </summary>
	private void SetPositionLimit()
	{
		if(Screen.width - this.width - 50f < this.position.x)
		{
			this.position.x = Screen.width - this.width - 50f;
		}
		if(this.position.x < 10f)
		{
			this.position.x = 10f;
		}
		if(this.position.y < 10f)
		{
			this.position.y = 10f;
		}
		if(Screen.height - this.height - 50f < this.position.y)
		{
			this.position.y = Screen.height - this.height - 50f;
		}
	}

	private void Update()
	{
		this.scrollTimer += Time.deltaTime;
		// After the first 0.2 s the timer resets to 0.1 rather than 0, so later ticks come every
		// 0.1 s.
		if(this.scrollTimer > 0.2f)
		{
			this.scrollTimer = 0.1f;
			this.scrollTick = true;
		}
		this.blinkTimer += Time.deltaTime;
		if(this.blinkTimer > 0.5f)
		{
			this.blinkTimer = -0.5f;
		}
		for(int i = 0; i < ChatStrings.logString.Length; i++)
		{
			if(this.logType == i)
			{
				this.bookmarksColor[i] = "white";
			}
			else
			{
				this.bookmarksColor[i] = "#b4b4b4";
			}
			// If this is the active log and the view is at the bottom, Chat follows the new lines
			// and clears changed. Otherwise changed stays set: for the active log the bottom
			// button blinks, and any other log's tab alternates gray and orange until it is viewed
			// at the bottom.
			if(ChatStrings.logString[i].changed)
			{
				if(i == this.logType)
				{
					if(this.chatPosIsBottom)
					{
						Chat.chatPos = Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight);
						ChatStrings.logString[this.logType].changed = false;
					}
					else if(this.blinkTimer > 0f)
					{
						this.bottomBlink = false;
					}
					else
					{
						this.bottomBlink = true;
					}
				}
				else if(this.blinkTimer > 0f)
				{
					this.bookmarksColor[i] = "#b4b4b4";
				}
				else
				{
					this.bookmarksColor[i] = "#d53e07";
				}
			}
			else if(i == this.logType)
			{
				this.bottomBlink = false;
			}
		}
		// Resyncs the bottom flag with chatPos in both directions after scrolling or after the log
		// grows.
		if(!this.chatPosIsBottom && Chat.chatPos == Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight))
		{
			this.chatPosIsBottom = true;
		}
		if(this.chatPosIsBottom && Chat.chatPos != Mathf.Max(0,ChatStrings.logString[this.logType].list.Count - this.chatHeight))
		{
			this.chatPosIsBottom = false;
		}
	}
}
