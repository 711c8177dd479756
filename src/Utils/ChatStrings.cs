/*
 * Stores four line logs and wraps each added message into lines of at most 44 text elements. Chat
 * reads them by index.
 */
using System;
using System.Collections.Generic;

public class ChatStrings
{
	public class LogStrings
	{
		private const int simbolsInString = 44;

		/// <summary>
		/// AddString sets this flag, and only Chat clears it, when it follows the log at the
		/// bottom.
		/// </summary>
		public bool changed = false;

		public List<string> list = new List<string>();

		/// <summary>
		/// Returns up to count lines from the start index, each ending in a newline; a start index
		/// past the end gives an empty string.
		/// </summary>
		public string GetStrings(int statrindex,int count)
		{
			string text = string.Empty;
			for(int i = statrindex; i < Math.Min(this.list.Count,statrindex + count); i++)
			{
				text = text + this.list[i] + "\n";
			}
			return text;
		}

		public void AddString(string text)
		{
			this.changed = true;
			FirstString(text,simbolsInString, this.list);
		}
	}

	public ChatStrings()
	{
	}

	private static void FirstString(string text,int sumbols, List<string> stringList)
	{
		// Split points are text element starts, so surrogate pairs and combining marks are never
		// cut apart; the limit of 44 counts elements, not chars.
		int[] elements = System.Globalization.StringInfo.ParseCombiningCharacters(text);
		int lastSpace = 0;
		for (int i = 0; i < elements.Length; i++)
		{
			// If a NUL is reached before the first break point, the whole remaining text becomes
			// one line.
			if (text[elements[i]] == '\0')
			{
				stringList.Add(text);
				return;
			}
			if (text[elements[i]] == ' ')
			{
				lastSpace = i;
			}
			// Every 44 elements the text breaks at the last space seen, which is dropped, or
			// hard-breaks at the current element if no space appeared after position 0. The rest
			// is wrapped recursively, so 50 chars without spaces give lines of 44 and 6.
			if (i != 0 && i % sumbols == 0)
			{
				if (lastSpace > 0)
				{
					stringList.Add(text.Substring(0, elements[lastSpace]));
					FirstString(text.Substring(elements[lastSpace] + 1), sumbols, stringList);
					return;
				}
				stringList.Add(text.Substring(0, elements[i]));
				FirstString(text.Substring(elements[i]), sumbols, stringList);
				return;
			}
		}
		stringList.Add(text);
	}

	public static ChatStrings.LogStrings[] logString = new ChatStrings.LogStrings[]
	{
		new ChatStrings.LogStrings(),
		new ChatStrings.LogStrings(),
		new ChatStrings.LogStrings(),
		new ChatStrings.LogStrings()
	};

	public static void ClearLog()
	{
		// Replaces logs 0 to 2 with empty ones and keeps the All log's contents.
		ChatStrings.logString = new ChatStrings.LogStrings[]
		{
			new ChatStrings.LogStrings(),
			new ChatStrings.LogStrings(),
			new ChatStrings.LogStrings(),
			ChatStrings.logString[3]
		};
		Chat.chatPos = 0;
	}
}
