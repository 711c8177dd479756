/*
 * Keeps a local top list of scores for each mode in Saving, reports scores to a leaderboard server
 * over HTTP, and draws a tabbed local/global board with Unity's immediate-mode GUI. Set and
 * SendUnServeredScore are coroutines that load a mode's list, send requests and save the list
 * back, while DrawGUI, Update and GetNormal decide what is shown. All of them share the single
 * LeaderList, so whichever ran last sets its contents. An OnServer flag on each entry lets failed
 * sends be retried.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyUtils;
using UnityEngine;

public class LeaderBoardAndroid
{
    /// <summary>
    /// Host and port used in every request, read from the saved "LeaderboardServer" setting or a
    /// built-in fallback.
    /// </summary>
    private string serverIP = Saving.GetString("LeaderboardServer", "leaderboard.example:18888");

    private Type type;
    private List<OneLine> LeaderList = new List<OneLine>();

    enum Type
    {
        Local,
        Global
    }

    public enum Mode
    {
        Normal,
        Chaos
    }

    Mode mode;

    /// <summary>
    /// Rebuilds LeaderList from the text saved under "leaderboard" plus the mode name, e.g.
    /// "leaderboardChaos"; if that text has no "leaderboard" key the list stays empty. Fields
    /// missing from a line take OneLine's defaults.
    /// </summary>
    void Load(Mode mode)
    {
        LeaderList.Clear();
        var str = "leaderboard" + mode;
        var info = new PushString(Saving.GetString(str));
        if (info.ContainKeyNew("leaderboard"))
        {
            var line = info.GetStringsNew("leaderboard");
            for (var i = 0; i < line.Length; i++)
            {
                LeaderList.Add(new OneLine(new PushString(line[i])));
            }
        }
    }


    /// <summary>
    /// Resends every Normal entry and then every Chaos entry whose OnServer is false, one request
    /// at a time. A success sets the flag; the first failure ends that mode's loop, so later
    /// entries wait for another call. Each mode is saved after its loop, which keeps the successes.
    /// Afterwards LeaderList holds the Chaos list.
    /// </summary>
    public IEnumerator SendUnServeredScore()
    {
        Load(Mode.Normal);
        for (var i = 0; i < LeaderList.Count; i++)
        {
            if (LeaderList[i].OnServer) continue;
            // Normal scores go to the "/[j]" path and Chaos scores to "/[i]", as in Set and
            // GetNormal.
            var www = new WWW(@"http://" + serverIP +"/[j]" + PushString.SetString(Alias.Name, LeaderList[i].Name) +
                              PushString.PackInt(Alias.Days, LeaderList[i].Days) + " ");
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                LeaderList[i].OnServer = true;
            }
            else
            {
                break;
            }
        }
        Save(Mode.Normal);
        
        Load(Mode.Chaos);
        for (var i = 0; i < LeaderList.Count; i++)
        {
            if (LeaderList[i].OnServer) continue;
            var www = new WWW(@"http://" + serverIP + "/[i]" + PushString.SetString(Alias.Name, LeaderList[i].Name) +
                              PushString.PackInt(Alias.Days, LeaderList[i].Days) + " ");
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                LeaderList[i].OnServer = true;
            }
            else
            {
                break;
            }
        }
        Save(Mode.Chaos);

        
    }

    /// <summary>
    /// Inserts before the first entry whose Days is greater than or equal to the new value, keeping
    /// the list in ascending order. With Days [10, 30], adding 20 goes to index 1, giving [10, 20,
    /// 30]; adding another 30 also goes to index 1, ahead of the old 30. If no entry is larger, the
    /// new one is appended.
    /// </summary>
    void Add(string name, int days, bool onServer)
    {
        if (LeaderList.Count == 0)
        {
            LeaderList.Add(new OneLine(name, days, onServer));
        }
        else
        {
            for (var i = 0; i < LeaderList.Count; i++)
            {
                if (LeaderList[i].Days >= days)
                {
                    LeaderList.Insert(i, new OneLine(name, days, onServer));
                    return;
                }
            }
            LeaderList.Add(new OneLine(name, days, onServer));
        }
    }

    /// <summary>
    /// Loads the mode's list, sends the score, then stores it with OnServer set by whether the
    /// request succeeded, and saves; entries stored as unsent are retried by SendUnServeredScore.
    /// </summary>
    public IEnumerator Set(Mode mode, string name, int days)
    {
        Load(mode);

        WWW www;
        if (mode == Mode.Normal)
        {
            www =
                new WWW(@"http://" + serverIP + "/[j]" + PushString.SetString(Alias.Name, name) + PushString.PackInt(Alias.Days, days) +
                        " ");
        }
        else
        {
            www =
                new WWW(@"http://" + serverIP + "/[i]" + PushString.SetString(Alias.Name, name) + PushString.PackInt(Alias.Days, days) +
                        " ");
        }
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Add(name, days, false);
        }
        else
        {
            Add(name, days, true);
        }

        MonoBehaviour.print(LeaderList.Count);
        Save(mode);
    }

    void Save(Mode mode)
    {
        var str = "leaderboard" + mode;
        // Only the first 20 entries are written, and since Add keeps ascending order these are the
        // lowest Days; with 25 entries the 5 highest are dropped. Each line packs name, days and
        // OnServer as 1 or 0, the format OneLine(PushString) reads.
        var lines = new string[Mathf.Min(20, LeaderList.Count)];
        for (var i = 0; i < Mathf.Min(20, LeaderList.Count); i++)
        {
            lines[i] = PushString.SetString(Alias.Name, LeaderList[i].Name) + PushString.PackInt(Alias.Days, LeaderList[i].Days) +
                       PushString.PackInt(Alias.OnServer, LeaderList[i].OnServer ? 1 : 0);
        }

        var text = PushString.SetStrings("leaderboard", lines);
        Saving.SetString(str, text);
    }

    /// <summary>
    /// open resets the view to the local Normal board. On the local tab the list is reloaded from
    /// storage; on the global tab the fetched list is left as it is.
    /// </summary>
    public void Update(bool open = false)
    {
        if (open)
        {
            type = Type.Local;
            mode = Mode.Normal;
        }
        if (type == Type.Local)
        {
            Load(mode);
        }
    }
    
    public void DrawGUI()
    {
        if (type != Type.Local)
        {
            // The empty "label" button over the inactive tab carries the switch; the styled tab
            // button drawn after it has no action.
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 221, 63, 172, 37), string.Empty, "label"))
            {
                type = Type.Local;
                mode = Mode.Normal;
                Update();
            }
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 221, 59, 269, 46), Localization.GetPhrase("local"), "BigTabButton"))
            {
            }
        }
        if (type != Type.Global)
        {
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 221 + 269 - 1, 63, 172, 37), string.Empty, "label"))
            {
                type = Type.Global;
                mode = Mode.Normal;
                // The class is not a MonoBehaviour, so the fetch coroutine runs on StartGame.Self.
                StartGame.Self.StartCoroutine(GetNormal());
            }
            if (UnityEngine.GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 221 + 172 - 1, 59, 269, 46),
                Localization.GetPhrase("global"), "BigTabButton"))
            {
            }
        }
        switch (type)
        {
            case Type.Local:
                UnityEngine.GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 221, 55, 269, 46), Localization.GetPhrase("local"),
                    "BigTabButtonActive");
                GUI.DrawTexture(new Rect(StartGame.FakeScreen.halfWidth - 221 + 269 - 1, 63, 172, 37), GuiInterface.Textures[141]);
                break;
            case Type.Global:
                UnityEngine.GUI.Button(new Rect(60 + StartGame.FakeScreen.halfWidth - 221 + 171 - 60, 55, 269, 46),
                    Localization.GetPhrase("global"), "BigTabButtonActive");
                UnityEngine.GUI.DrawTextureWithTexCoords(new Rect(StartGame.FakeScreen.halfWidth - 221, 63, 172, 37),
                    GuiInterface.Textures[141], new Rect(0, 0, -1, 1));
                break;
        }

        Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 221, 100, GuiInterface.Textures[144]);
        if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth + 180, 107, 40, 40), GuiInterface.Textures[194], "label"))
        {
            DialogBox.Dequeue();
        }

        if (Event.current.isKey)
        if (Event.current.type == EventType.keyUp)
        {
            if (Event.current.keyCode == KeyCode.Escape)
            {
                // Dequeue is handed to a FrameTimer instead of running inside this GUI pass.
                new UnityTimer.FrameTimer(() => { DialogBox.Dequeue();},2);
            }
        }

        Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 150, 105, GuiInterface.Textures[142]);
        Drawing.DrawTexture(StartGame.FakeScreen.halfWidth + 150 - 20, 105, GuiInterface.Textures[143]);
        // Both halves of the mode header flip between the two modes, since Mode has only Normal
        // and Chaos; the new mode is then reloaded from storage or refetched from the server.
        if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 221, 107, 221, 50), string.Empty, "ItemText"))
        {
            if (mode == Mode.Normal)
            {
                mode = Mode.Chaos;
            }
            else
            {
                mode = Mode.Normal;
            }
            if (type == Type.Local)
            {
                Update();
            }
            else
            {
                StartGame.Self.StartCoroutine(GetNormal());
            }
        }
        if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth, 107, 221, 50), string.Empty, "ItemText"))
            {
                if (mode == Mode.Normal)
                {
                    mode = Mode.Chaos;
                }
                else
                {
                    mode = Mode.Normal;
                }
                if (type == Type.Local)
                {
                Update();
            }
                else
            {
                StartGame.Self.StartCoroutine(GetNormal());
            }
            }
        if (mode == Mode.Normal)
        {
            GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 221, 100, 443, 50),Localization.GetPhrase("normalmode").ToUpper(), "CreateCharText");
        }
        else
        {
            GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 221, 100, 443, 50), Localization.GetPhrase("chaosmode").ToUpper(), "CreateCharText");
        }
        
        GUI.DrawTexture(new Rect(StartGame.FakeScreen.halfWidth - 221, 145, 443, 5), GuiInterface.Textures[5]);

        for (var i = 0; i < LeaderList.Count; i++)
        {
            // Row i sits at y 128 + 29 * i, so the third entry is drawn at 186 and numbered 3.
            GUI.Label(new Rect(60 + StartGame.FakeScreen.halfWidth - 221 - 60, 130 + (i) * 29 - 2, 50, 50), (i + 1) + ".", "CreateCharText4");
            GUI.Label(new Rect(60 + StartGame.FakeScreen.halfWidth - 221, 130 + (i) * 29 - 2, 443, 50), LeaderList[i].Name, "CreateCharText2");
            GUI.Label(new Rect(260 + StartGame.FakeScreen.halfWidth - 221 + 50, 130 + (i) * 29 - 2, 100, 50), LeaderList[i].Days.ToString(), "CreateCharText4");
        }
    }

    /// <summary>
    /// Fetches the global board for the current mode and replaces LeaderList with the reply, parsed
    /// in the same "leaderboard" format as local storage.
    /// </summary>
    IEnumerator GetNormal()
    {
        Mode asked = mode;
        WWW www;
        if (mode == Mode.Normal)
        {
            www = new WWW(@"http://" + serverIP +"/[j]");
        }
        else
        {
            www = new WWW(@"http://" + serverIP +"/[i]");
        }
        // Cleared before waiting so the old rows are not shown while the request is pending.
        LeaderList.Clear();
        yield return www;
        // If the mode or tab changed during the wait, the reply is dropped so it can't overwrite
        // the list now on screen, which may come from a newer fetch or from storage. A failed
        // request leaves the list empty.
        if (asked != mode || type != Type.Global)
        {
            yield break;
        }
        LeaderList.Clear();

        if (string.IsNullOrEmpty(www.error))
        {
            MonoBehaviour.print(www.text);
            var data = new PushString(www.text);
            if (data.ContainKeyNew("leaderboard"))
            {
                var line = data.GetStringsNew("leaderboard");
                for (var i = 0; i < line.Length; i++)
                {
                    LeaderList.Add(new OneLine(new PushString(line[i])));
                }
            }
        }
    }

    /// <summary>
    /// One board row; the field initializers stay in place when a parsed line lacks that key.
    /// </summary>
    class OneLine
    {
        public string Name = "Zealot";
        public int Days = 50000;
        public bool OnServer = true;

        public OneLine(string name, int days, bool onServer)
        {
            Name = name;
            Days = days;
            OnServer = onServer;
        }

        public OneLine(PushString info)
        {
            if (info.ContainKeyNew(Alias.Name))
            {
                Name = info.GetStringNew(Alias.Name);
            }
            if (info.ContainKeyNew(Alias.Days))
            {
                var days = info.UnpackInt(Alias.Days);
                if (days.HasValue) Days = days.Value;
            }
            if (info.ContainKeyNew(Alias.OnServer))
            {
                // The default true applies only when the key is absent; a value that doesn't
                // unpack compares unequal to 1 and gives false.
                OnServer = (info.UnpackInt(Alias.OnServer) == 1);
            }
           
        }
    }
}
