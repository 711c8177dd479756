using System;
using System.Collections.Generic;
using System.Text;

namespace MyUtils
{
    /// <summary>
    /// Reads and writes bracketed key/value text: "[key:value]" entries, or "[key]" with an empty
    /// value. Values may nest brackets, and a backslash escapes the next character.
    /// </summary>
    public class PushString
    {
        public string Text;
        Dictionary<string, string> entries;

        public PushString(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Parsed once on first access and cached, so changing Text afterwards is not seen. A key
        /// ends at the first ':' or ']'. Duplicate keys keep the first value, and null Text parses
        /// as empty.
        /// </summary>
        Dictionary<string, string> Entries
        {
            get
            {
                if (entries == null)
                {
                    entries = new Dictionary<string, string>();
                    string text = Text ?? string.Empty;
                    int i = 0;
                    while ((i = text.IndexOf('[', i)) >= 0)
                    {
                        int end = text.IndexOfAny(new[] { ':', ']' }, i);
                        if (end < 0)
                        {
                            break;
                        }
                        string key = text.Substring(i + 1, end - i - 1);
                        string value = string.Empty;
                        i = end + 1;
                        if (text[end] == ':')
                        {
                            // A value with no closing bracket runs to the end of the text.
                            int close = Close(text, i);
                            value = text.Substring(i, close - i);
                            i = Math.Min(close + 1, text.Length);
                        }
                        if (!entries.ContainsKey(key))
                        {
                            entries.Add(key, value);
                        }
                    }
                }
                return entries;
            }
        }

        // The index of the bracket that closes a value starting at from.
        static int Close(string text, int from)
        {
            // Depth counts unmatched '[' inside the value, and the first ']' at depth zero closes
            // it. Example: in "[a:[x][y]]", starting at index 3, this returns 9, the final
            // bracket.
            int depth = 0;
            for (int i = from; i < text.Length; i++)
            {
                if (text[i] == '\\')
                {
                    i++;
                }
                else if (text[i] == '[')
                {
                    depth++;
                }
                else if (text[i] == ']' && depth-- == 0)
                {
                    return i;
                }
            }
            return text.Length;
        }

        /// <summary>
        /// Brackets stay as nesting only when they balance without ever closing early; otherwise
        /// every bracket is escaped. Backslashes are always doubled. Example: "a]b" becomes "a\]b",
        /// while "[x]" stays as it is.
        /// </summary>
        static string Escape(string value)
        {
            value = value ?? string.Empty;
            int depth = 0;
            foreach (char c in value)
            {
                if (c == '[')
                {
                    depth++;
                }
                if (c == ']' && --depth < 0)
                {
                    break;
                }
            }
            string escaped = value.Replace("\\", "\\\\");
            return depth == 0 ? escaped : escaped.Replace("[", "\\[").Replace("]", "\\]");
        }

        /// <summary>
        /// Drops each backslash and keeps the character after it; a lone trailing backslash is
        /// kept.
        /// </summary>
        static string Unescape(string raw)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < raw.Length; i++)
            {
                if (raw[i] == '\\' && i + 1 < raw.Length)
                {
                    i++;
                }
                b.Append(raw[i]);
            }
            return b.ToString();
        }

        string Raw(string key)
        {
            string raw;
            return Entries.TryGetValue(key, out raw) ? raw : string.Empty;
        }

        public static string SetString(string key, string value)
        {
            return "[" + key + ":" + Escape(value) + "]";
        }

        /// <summary>
        /// Each element gets its own brackets, e.g. {"a","b"} under "n" gives "[n:[a][b]]".
        /// </summary>
        public static string SetStrings(string key, string[] values)
        {
            StringBuilder b = new StringBuilder("[" + key + ":");
            foreach (string value in values)
            {
                b.Append("[" + Escape(value) + "]");
            }
            return b.Append("]").ToString();
        }

        public static string PackInt(string key, int value)
        {
            return "[" + key + ":" + value + "]";
        }

        public static string PackIntMass(string key, int[] values)
        {
            return "[" + key + ":" + string.Join(",", values) + "]";
        }

        public bool ContainKeyNew(string key)
        {
            return Entries.ContainsKey(key);
        }

        public string GetString(string key)
        {
            return Unescape(Raw(key));
        }

        public string GetStringNew(string key)
        {
            return GetString(key);
        }

        public string[] GetStrings(string key)
        {
            string raw = Raw(key);
            List<string> list = new List<string>();
            int i = 0;
            while ((i = raw.IndexOf('[', i)) >= 0)
            {
                int close = Close(raw, i + 1);
                list.Add(Unescape(raw.Substring(i + 1, close - i - 1)));
                i = close + 1;
            }
            return list.ToArray();
        }

        public string[] GetStringsNew(string key)
        {
            return GetStrings(key);
        }

        public int? UnpackInt(string key)
        {
            int value;
            // A missing key reads as an empty value, which does not parse, so the result is null.
            return int.TryParse(Raw(key).Trim(), out value) ? value : (int?)null;
        }

        public int GetInt(string key)
        {
            return UnpackInt(key) ?? 0;
        }

        /// <summary>
        /// Parts that do not parse are dropped, e.g. "1,x,3" gives {1,3}. A missing key gives an
        /// empty array.
        /// </summary>
        public int[] UnpackIntMass(string key)
        {
            List<int> list = new List<int>();
            foreach (string part in Raw(key).Split(','))
            {
                int value;
                if (int.TryParse(part.Trim(), out value))
                {
                    list.Add(value);
                }
            }
            return list.ToArray();
        }

        public int[] GetInts(string key)
        {
            return UnpackIntMass(key);
        }
    }
}
