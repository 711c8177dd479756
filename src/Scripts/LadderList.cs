/*
 * Draws two ranked lists, PvP rating and level, as switchable tabs with Unity's immediate-mode
 * GUI. The data arrives through the constructor as parallel name and value arrays, and the
 * constructor converts experience to a level once. Draw then runs on each GUI pass, and
 * CurrentTab, 0 or 1, picks which list is shown.
 */
using System;
using UnityEngine;

public class LadderList
{
    int[] _elos = {};
    string[] _names = {};

    int[] _exp = {};
    string[] _expNames = {};

    int CurrentTab;

    /// <summary>
    /// Leaves all arrays empty, so Draw shows the tabs with no rows.
    /// </summary>
    public LadderList()
    {
        
    }

    /// <summary>
    /// Keeps the given arrays instead of copying them, so the experience-to-level conversion below
    /// also changes the caller's exp array.
    /// </summary>
    public LadderList(int[] elos, string[] names, int[] exp, string[] expNames)
    {
        _elos = elos;
        _names = names;

        _exp = exp;
         _expNames = expNames;

         for (var i = 0; i < _exp.Length; i++)
         {
             // Level is (exp * 0.05) raised to the power 0.64, truncated and floored at 0: exp
             // 2000 gives 100^0.64 ≈ 19.05, shown as 19.
             _exp[i] = (int)Math.Max(0, Math.Pow(_exp[i] * 0.05f, 0.64f));//Lvl
         }
    }

    public void Draw()
    {
        if (CurrentTab != 0)
        {
            if (GUI.Button(new Rect(40, 63, 172, 37), string.Empty, "label"))
            {
                CurrentTab = 0;
            }
            if (GUI.Button(new Rect(40, 59, 269, 46), "PvP " +Localization.GetPhrase("rating").ToLower(), "BigTabButton"))
            {
                
            }
        }
        if (CurrentTab != 1)
        {
            if (GUI.Button(new Rect(40 + 173 + 95, 63, 172, 37), string.Empty, "label"))
            {
                CurrentTab = 1;
            }
            if (GUI.Button(new Rect(40 + 172 - 1, 59, 269, 46), Localization.GetPhrase("lvl"), "BigTabButton"))
            {
                
            }
        }
        switch (CurrentTab)
        {
            case 0:
                GUI.Button(new Rect(40, 55, 269, 46), "PvP " + Localization.GetPhrase("rating").ToLower(), "BigTabButtonActive");
                GUI.DrawTexture(new Rect(40 + 269 - 1, 63, 172, 37), GuiInterface.Textures[141]);
               break;
            case 1:
                 GUI.Button(new Rect(40 + 172 - 1, 55, 269, 46), Localization.GetPhrase("lvl"), "BigTabButtonActive");
                 GUI.DrawTextureWithTexCoords(new Rect(40, 63, 172, 37), GuiInterface.Textures[141],new Rect(0,0,-1,1));
               break;
        }

        Drawing.DrawTexture(40, 100, GuiInterface.Textures[144]);
       

        if (CurrentTab == 0)
        {
            GUI.Label(new Rect(40, 100, 443, 50), "PvP " + Localization.GetPhrase("rating").ToUpper(), "CreateCharText");
        }
        else
        {
            GUI.Label(new Rect(40, 100, 443, 50), Localization.GetPhrase("lvl").ToUpper(), "CreateCharText");
        }

        GUI.DrawTexture(new Rect(40, 145, 443, 5), GuiInterface.Textures[5]);
        // Rows are drawn bottom up: index i goes to row Length - i - 1 with rank Length - i. With
        // three names, the last element is rank 1 at the top and the first is rank 3 at the
        // bottom. Each value is read at the same index as its name.
        if (CurrentTab == 0)
        {
            for (var i = 0; i < _names.Length; i++)
            {
                GUI.Label(new Rect(40, 130 + (_names.Length - i - 1) * 29 - 2, 50, 50),
                    (_names.Length - i) + ".", "CreateCharText4");
                GUI.Label(new Rect(40 + 60, 130 + (_names.Length - i - 1) * 29 - 2, 443, 50), _names[i],
                    "CreateCharText2");
                GUI.Label(new Rect(40 + 60 + 250, 130 + (_names.Length - i - 1) * 29 - 2, 100, 50), _elos[i].ToString(),
                    "CreateCharText4");
            }
        }
        else
        {
             for (var i = 0; i < _expNames.Length; i++)
            {
                GUI.Label(new Rect(40, 130 + (_expNames.Length - i - 1) * 29 - 2, 50, 50),
                    (_expNames.Length - i) + ".", "CreateCharText4");
                GUI.Label(new Rect(40 + 60, 130 + (_expNames.Length - i - 1) * 29 - 2, 443, 50), _expNames[i],
                    "CreateCharText2");

                GUI.Label(new Rect(40 + 60 + 250, 130 + (_expNames.Length - i - 1) * 29 - 2, 100, 50), _exp[i].ToString(),
                    "CreateCharText4");
                
            }
        }
    }
}
