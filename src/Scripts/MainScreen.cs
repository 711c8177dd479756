/*
 * Draws the title menu on each GUI pass: a background and title image fitted to the screen, one
 * row for each of three save slots, a console switch behind the version label, and two store
 * buttons. Empty entries in StartGame.Names mark free slots, which offer a new game; filled slots
 * offer to continue or delete. Continue and delete work through StartGame.Slot, Player1.Load,
 * Saving keys and DialogBox.
 */
using UnityTimer;
using UnityEngine;
using System;

public class MainScreen
{
    public static string SavesText = string.Empty;
    /// <summary>
    /// Text typed in the console field; it is static so it persists while Draw rebuilds the field
    /// on each pass.
    /// </summary>
    public static string SavesCode = string.Empty;

    public static void Draw()
    {
        int y, y2;
        {
            // y and y2 lift the layout as the screen gets shorter than 1080. At height 540, y =
            // 200 - 100 = 100 and y2 = 500 - 250 = 250. At 1080 both are 0, and a taller screen
            // makes them negative, which moves things down.
            y = 200 - (int) (200f*(StartGame.FakeScreen.height/1080f));
            y2 = 500 - (int) (500f*(StartGame.FakeScreen.height/1080f));
            // 1920x1080
            Drawing.DrawTexture(-960 + StartGame.FakeScreen.halfWidth, 0 - y, GuiInterface.Textures[63]);
            // Shrinks the 1487-wide title image only on screens narrower than 1504; at width 752,
            // xx is 0.5 and the image is drawn about 744 wide, still centred.
            float xx = StartGame.FakeScreen.width < 1504 ? (float)StartGame.FakeScreen.width /1504 : 1;
            GUI.DrawTexture(new Rect(StartGame.FakeScreen.halfWidth - 752*xx, 153 - y, 1487*xx, 172*xx), GuiInterface.Textures[78]);
        }



        // An empty name means slot 0 is unused; choosing it sets Slot before CreateChar so the new
        // character goes into that slot. Slots 1 and 2 below repeat this layout, each 80 units
        // lower.
        if (string.IsNullOrEmpty(StartGame.Names[0]))
        {
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 165, 707 - y2 - 230, 331, 56), "<color=#dab876><size=15>" + Localization.GetPhrase("newgame") + "</size></color>"))
            {
                StartGame.Slot = 0;
                GuiInterface.CreateChar();
            }
        }
        else
        {
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 165, 707 - y2 - 230, 331, 56), "<color=#dab876><size=15>" + Localization.GetPhrase("continue").ToUpper() + StartGame.Names[0] + "</size></color>"))
            {
                // The overlay is set at once, Load goes through a FrameTimer with 2, and hiding
                // the overlay goes through one with 4, so LoadingShow is already on when Load
                // runs.
                GuiInterface.LoadingShow = true;
                new FrameTimer(() =>
                {
                    StartGame.Slot = 0;
                    StartGame.Player1.Status = Mob.BasicStatus.InTown;
                    StartGame.Player1.Load();
                }, 2);
                new FrameTimer(() =>
                {
                    GuiInterface.LoadingShow = false;
                }, 4);
            }

            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth + 165 + 20, 707 - y2 - 230, 100, 56), "<color=#dab876>Del.</color>", "MiniButton"))
            {
                // Deletion waits for OK in the dialog. It then removes the slot's save and OpenMap
                // keys, clears its Portals days and refreshes Names so the slot shows as free. The
                // last callback lets Escape close the dialog by handing Dequeue to a FrameTimer.
                DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("delDialog") + "</size>", "OK", () =>
                {

                    Saving.DeleteKey("slot0");
                    Portals.ClearDays(0);
                    Saving.DeleteKey("OpenMap0");
                    StartGame.Self.UpdateNames();

                }, Localization.GetPhrase("cancel"), null, 5, 2, (x, yy, a, b) =>
                {

                    if (Event.current.isKey)
                        if (Event.current.type == EventType.keyUp)
                        {
                            if (Event.current.keyCode == KeyCode.Escape)
                            {
                                new FrameTimer(() => { DialogBox.Dequeue(); }, 2);
                            }
                        }

                });
            }
        }
        if (string.IsNullOrEmpty(StartGame.Names[1]))
        {
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 165, 707 - y2 - 230 + 80, 331, 56), "<color=#dab876><size=15>" + Localization.GetPhrase("newgame") + "</size></color>"))
            {
                StartGame.Slot = 1;
                GuiInterface.CreateChar();
            }
        }
        else
        {
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 165, 707 - y2 - 230 + 80, 331, 56), "<color=#dab876><size=15>" + Localization.GetPhrase("continue").ToUpper() + StartGame.Names[1] + "</size></color>"))
            {
                GuiInterface.LoadingShow = true;
                new FrameTimer(() =>
                {
                    StartGame.Slot = 1;
                    StartGame.Player1.Status = Mob.BasicStatus.InTown;
                    StartGame.Player1.Load();
                }, 2);
                new FrameTimer(() =>
                {
                    GuiInterface.LoadingShow = false;
                }, 4);
            }

            // Removes only slot 1's keys and days; the other slots' saves stay as they are.
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth + 165 + 20, 707 - y2 - 230 + 80, 100, 56), "<color=#dab876>Del.</color>", "MiniButton"))
            {
                DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("delDialog") + "</size>", "OK", () =>
                {

                    Saving.DeleteKey("slot1");
                    Portals.ClearDays(1);
                    Saving.DeleteKey("OpenMap1");

                    StartGame.Self.UpdateNames();

                }, Localization.GetPhrase("cancel"), null, 5, 2, (x, yy, a, b) =>
                {

                    if (Event.current.isKey)
                        if (Event.current.type == EventType.keyUp)
                        {
                            if (Event.current.keyCode == KeyCode.Escape)
                            {
                                new FrameTimer(() =>
                                {
                                    DialogBox.Dequeue();
                                }, 2);
                            }
                        }

                });
            }
        }
        if (string.IsNullOrEmpty(StartGame.Names[2]))
        {
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 165, 707 - y2 - 230 + 160, 331, 56), "<color=#dab876><size=15>" + Localization.GetPhrase("newgame") + "</size></color>"))
            {
                StartGame.Slot = 2;
                GuiInterface.CreateChar();
            }
        }
        else
        {
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 165, 707 - y2 - 230 + 160, 331, 56), "<color=#dab876><size=15>" + Localization.GetPhrase("continue").ToUpper() + StartGame.Names[2] + "</size></color>"))
            {
                GuiInterface.LoadingShow = true;
                new FrameTimer(() =>
                {
                    StartGame.Slot = 2;
                    StartGame.Player1.Status = Mob.BasicStatus.InTown;
                    StartGame.Player1.Load();
                }, 2);
                new FrameTimer(() =>
                {
                    GuiInterface.LoadingShow = false;
                }, 4);
            }

            // Same confirmation flow, applied to slot 2's keys.
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth + 165 + 20, 707 - y2 - 230 + 160, 100, 56), "<color=#dab876>Del.</color>", "MiniButton"))
            {
                DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("delDialog") +"</size>", "OK", () =>
                {

                    Saving.DeleteKey("slot2");
                    Portals.ClearDays(2);
                    Saving.DeleteKey("OpenMap2");

                    StartGame.Self.UpdateNames();

                },Localization.GetPhrase("cancel"), null, 5, 2, (x, yy, a, b) =>
                {

                    if (Event.current.isKey)
                        if (Event.current.type == EventType.keyUp)
                        {
                            if (Event.current.keyCode == KeyCode.Escape)
                            {
                                new FrameTimer(() => { DialogBox.Dequeue(); }, 2);
                            }
                        }

                });
            }
        }


        // The version label is an invisible button; clicking it swaps the label for a text area
        // whose contents persist in SavesCode.
        if (!GuiInterface.SaveDebug)
        {
            if (GUI.Button(new Rect(5, 5, 110, 30), "<size=15>" + Constants.Version + "</size>", "Label"))
            {
                GuiInterface.SaveDebug = true;
                SavesCode = string.Empty;
            }
        }
        else
        {
            SavesCode = GUILayout.TextArea(SavesCode, GUILayout.Width(200));
            // Only the exact, case-sensitive text "dev on" or "dev off" acts: it switches
            // CheatMachine.ConsoleOn, stores the choice as the "console" int (1 or 0) and returns
            // to the version label. Any other text leaves the field open.
            if (SavesCode == "dev on")
            {
                GuiInterface.SaveDebug = false;
                CheatMachine.ConsoleOn = true;
                Saving.SetInt("console", 1);
            }
            if (SavesCode == "dev off")
            {
                GuiInterface.SaveDebug = false;
                CheatMachine.ConsoleOn = false;
                Saving.SetInt("console", 0);
            }
        }

            // Both store buttons run JavaScript in the page hosting the game through
            // Application.ExternalEval, opening the store page in the top window.
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 172-20, StartGame.FakeScreen.height - 80, 172, 60), GuiInterface.Textures[197], "label"))
            {
                Application.ExternalEval("window.open('https://play.google.com/store/apps/details?id=com.example.rencounter','_top')");
            }
            if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth + 20, StartGame.FakeScreen.height - 80, 172, 60), GuiInterface.Textures[198], "label"))
            {
                Application.ExternalEval("window.open('https://itunes.apple.com/us/app/rencounter/id000000000?mt=8','_top')");
            }
    }
}
