/*
 * Draws a help panel with Unity's immediate-mode GUI and shows one reference page per call. Pages
 * are in Russian when Localization.Language is "ru" and in English otherwise. The caller names an
 * entry page on each call. A shared static stack records the pages opened from it, and while that
 * stack is not empty its top is shown in place of the caller's page. Menu and next buttons push
 * page keys, the back button pops one, and a call with a different entry page empties the stack.
 * Because both fields are static, every caller of Draw shares one navigation state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Класс подсказок
/// </summary>
public class Help {
    /// <summary>
    /// Holds the page key from the previous call, so Draw can tell a repeated entry page (the same
    /// panel redrawn on each GUI event) from a new one that must reset navigation.
    /// </summary>
    private static string entryPage=string.Empty;
    /// <summary>
    /// Holds the keys of the pages opened from the entry page, with the page on screen on top. When
    /// the stack is empty, the caller's own page is shown. Every key pushed below matches one of
    /// the page tests in both language branches. That lets a language switch during navigation
    /// still land on a drawable page.
    /// </summary>
    private static Stack<string> history = new Stack<string>();
    /// <summary>
    /// Отображение подсказки
    /// </summary>
    public static void Draw(string page,int x=40,int y=100) {
        // Compares the keys by value. Repeating the same key on every frame keeps the user's
        // place. Passing a new key, for example "main" and then "perks", drops the old history so
        // the new entry page is shown rather than a page left over from the old one.
        if (entryPage != page) {
            history.Clear();
            entryPage = page;
        }
        // Drawn first, so the text and buttons drawn after it appear on top, since immediate-mode
        // GUI paints in call order. It is drawn even when the page key matches no page below.
        Drawing.DrawTexture(x,y,GuiInterface.Textures[144]);
        // While any page has been pushed, the caller's page is ignored and the top of the stack is
        // shown instead. Peek leaves that key in place, so the same page returns on every redraw
        // until Back is pressed or the entry page changes.
        if (history.Count > 0) {
            page = history.Peek();
            // The back button, 300 by 50 at the panel's top-left corner, only appears while there
            // is history, because on the entry page there is nothing to return to. Its caption
            // comes from the localization table rather than from the language branches below.
            if (GUI.Button(new Rect(x,y,300,50),"<"+Localization.GetPhrase("back"),"LobbyTinyButtonText")) {
                // page was read before this pop, so this call still draws the page being left. The
                // next call shows the key underneath, or the entry page once the stack is empty.
                // For example, main, then actions, then actions2, then Back shows actions on the
                // next frame.
                history.Pop();
            }
        }
        // Only the exact value "ru" selects Russian; every other language value falls through to
        // the English pages. Within each branch the pages are separate if tests, not else-if, but
        // only one can match because page is not reassigned after this point.
        if (Localization.Language == "ru") {
            // The topic menu, in which each button pushes one topic key. No button anywhere pushes
            // "perks", so that page is reached only when the caller passes it as the entry page.
            if (page == "main") {
                GUI.Label(new Rect(x+40, y + 40 - 10, (368 + 30), 50), "  <color=#d5b372><size=20>КРАТКАЯ СПРАВКА</size></color>", "HelpText");
                // Each button is 300 wide at x+172, which centres it on x+322, and each sits 50
                // below the one before, starting at y+100. With the defaults x=40 and y=100, the
                // first is Rect(212, 200, 300, 50) and the seventh is Rect(212, 500, 300, 50).
                if (GUI.Button(new Rect(x+(322) -150,y+(100),300,50),"- ХАРАКТЕРИСТИКИ -","LobbyTinyButtonText")) {
                    // Pushing rather than replacing keeps "main" underneath the topic, so Back
                    // returns to this menu.
                    history.Push("attributes");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50),300,50),"- УМЕНЯ -","LobbyTinyButtonText")) {
                    history.Push("skills");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50),300,50),"- ДОПОЛНИТЕЛЬНЫЕ ХАРАКТЕРИСТИКИ -","LobbyTinyButtonText")) {
                    history.Push("attdefetc");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50+50),300,50),"- ПАРАМЕТРЫ ПРЕДМЕТОВ -","LobbyTinyButtonText")) {
                    history.Push("item qualities1");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50+50+50),300,50),"- АТАКА И ЗАЩИТА -","LobbyTinyButtonText")) {
                    history.Push("attdefbattle");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50+50+50+50),300,50),"- ДЕЙСТВИЯ -","LobbyTinyButtonText")) {
                    history.Push("actions");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50+50+50+50+50),300,50),"- ИНДАКАЦИЯ В БОЮ -","LobbyTinyButtonText")) {
                    history.Push("bars");
                }
            }
            // Draws a sample of the marks shown under a fighter in battle: a name, a frame holding
            // three bars, and a team icon. These sit to the left of the text, whose '<' markers
            // point at them.
            if (page == "bars") {
                // The name is drawn twice. This black copy sits one pixel right of and below the
                // uncoloured copy on the next line, and drawing it first leaves it underneath as a
                // shadow.
                GUI.Label(new Rect(x-49+100, y+(1-10+150), 100, 60), "<color=black><size=18>Name</size></color>");
                GUI.Label(new Rect(x-50+100, y+(0-10+150), 100, 60), "<size=18>Name</size>");
                // The frame is 119 wide, from x+41 to x+160, so it sits roughly centred on x+100,
                // with its top at y+194 (35-1+150+10).
                GUI.DrawTexture(new Rect((x-59+100),(y+(35-1+150+10)),119,19),GuiInterface.Textures[(int)GuiInterface.Drawings.StandartBorder]);
                // The team icon is 32 wide and centred on x+100, with its top at y+327
                // (35+22+230+20+30-10).
                GUI.DrawTexture(new Rect((x-16+100),y+(35+22+230+20+30-10),32,15),GuiInterface.Textures[(int)GuiInterface.Drawings.RedTeam]);
                // All three sample bars share the anchor (x+100, y+195). Each following bar adds
                // another 6 along Vector2.up, and the last argument picks which bar texture is
                // drawn.
                Location.DrawBar(new Vector2(x+(100),y+(150+35+10)),89,89,(int)GuiInterface.Drawings.StandartLifeBar);
                Location.DrawBar(new Vector2(x+(100),y+(150+35+10))+(Vector2.up*6),34,34,(int)GuiInterface.Drawings.StandartEnergyBar);
                Location.DrawBar(new Vector2(x+(100),y+(150+35+10))+(Vector2.up*12),44,44,(int)GuiInterface.Drawings.StandartTimeTurnBar);
                // The leading spaces inside this string place each '<' beside a sample element
                // drawn above. Moving a sample element therefore needs a matching change to the
                // spacing here.
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ИНДИКАЦИЯ В БОЮ</size></color>\r\n\r\n    В бою под каждым персонажем отображается следующая информация:\r\n\r\n                            < Ник.\r\n                                    < Три полоски:\r\n                                    Красная - очки жизни;\r\n                                    Синяя - очки выносливости;\r\n                                    Коричневая - время до\r\n                                    следующего хода.\r\n                     < Иконка показывающая союзный персонаж или вражеский. Красная иконка - враг, а зеленая - союзник.\r\n","HelpText");
            }
            if (page == "attributes") {
                // A single label holds the whole page. The colour and size tags rely on rich text
                // in the "HelpText" style, and the \r\n pairs break the lines.
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ХАРАКТЕРИСТИКИ</size></color>\r\n\r\n    <color=#386db4>СИЛА</color>\r\n    Влияет на <color=#386db4>урон</color> наносимый оружием, эффективность использования некоторых видов мечей и щитов, затраты <color=#386db4>очков выносливости</color> при беге, и <color=#386db4>скорость</color> персонажа при использовании тяжелой экипировки.\r\n\r\n    <color=#386db4>ЛОВКОСТЬ</color>\r\n    Определяет <color=#386db4>скорость</color> персонажа и способность уклоняться от атак. Также влияет на <color=#386db4>урон</color> наносимый оружием.\r\n\r\n    <color=#386db4>ВЫНОСЛИВОСТЬ</color>\r\n    Определяет количество <color=#386db4>очков выносливости</color>, и скорость их регенерации.\r\n\r\n    <color=#386db4>ЖИВУЧЕСТЬ</color>\r\n    Определяет количество <color=#386db4>очков здоровья</color>, скорость их регенерации, и сопротивляемость критическим повреждениям.\r\n","HelpText");
            }
            // The perks page hands all of its drawing to the first player's perks object at the
            // same corner and adds no help text. The back button drawn earlier can still appear
            // with it.
            if (page == "perks") {
                StartGame.Player1.SelfPerks.Draw(x,y);
            }
            if (page == "actions") {
                // The return values of these buttons are ignored, so clicking them does nothing.
                // They act as icons beside the two action entries, at y+200 and y+375.
                GUI.Button(new Rect(x+50,y+(250-50),98,98),GuiInterface.Textures[156],"ActionButton");
                GUI.Button(new Rect(x+50,y+(400-25),98,98),GuiInterface.Textures[54],"ActionButton");
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ДЕЙСТВИЯ 1/3</size></color>\r\n\r\n    В бою если кликнуть на гекс появляется меню с возможными действиями, далее идут короткие описания этих действий.\r\n    \r\n                            <color=#386db4>ЗАЩИТА</color>\r\n                            Затраты ОВ: 0\r\n                            Скорость: 100% от базовой\r\n                            Увеличивает защиту и регенерацию ОВ до следующего хода и поворачивает персонажа лицом к выбранному гексу.\r\n\r\n                            <color=#386db4>ПЕРЕМЕЩЕНИЕ</color>\r\n                            Затраты ОВ: 0\r\n                            Скорость: 100% от базовой\r\n                            Персонаж перемещается в выбраный гекс и становится лицом по направлению движения. Если повреждены ноги скорость перемещения будет снижена.\r\n","HelpText");
                // Both "next" buttons in the action pages sit at y+570 (470+50+50), below the
                // text. Each one pushes the following part, so Back walks through the parts in
                // reverse.
                if (GUI.Button(new Rect(x+(322) -150,y+470+50+50,300,50),"- "+Localization.GetPhrase("next").ToUpper()+" -","LobbyTinyButtonText")) {
                    history.Push("actions2");
                }
            }
            if (page == "actions2") {
                // The icons for parts two and three sit at y+80 and y+320, beside the two entries
                // in each of those texts.
                GUI.Button(new Rect(x+50,y+(0+80),98,98),GuiInterface.Textures[155],"ActionButton");
                GUI.Button(new Rect(x+50,y+(200+120),98,98),GuiInterface.Textures[170],"ActionButton");
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ДЕЙСТВИЯ 2/3</size></color>\r\n\r\n                            <color=#386db4>СПРИНТ</color>\r\n                            Затраты ОВ: 100+\r\n                            Скорость: 200% от базовой\r\n                            Персонаж перемещается в выбраный гекс и становится лицом по направлению движения. Если повреждены ноги спринт становится недоступным. Затраты ОВ зависят от загруженности персонажа и его силы.\r\n\r\n                            <color=#386db4>ОТСТУПЛЕНИЕ</color>\r\n                            Затраты ОВ: 0\r\n                            Скорость: 66% от базовой\r\n                            Персонаж перемещается в выбраный гекс и становится лицом против направления движения. Если повреждены ноги скорость перемещения будет снижена.\r\n                            \r\n","HelpText");
                if (GUI.Button(new Rect(x+(322) -150,y+470+50+50,300,50),"- "+Localization.GetPhrase("next").ToUpper()+" -","LobbyTinyButtonText")) {
                    history.Push("actions3");
                }
            }
            if (page == "actions3") {
                // Same positions as part two, with the icon textures for the two attack entries.
                GUI.Button(new Rect(x+50,y+(0+80),98,98),GuiInterface.Textures[157],"ActionButton");
                GUI.Button(new Rect(x+50,y+(200+120),98,98),GuiInterface.Textures[158],"ActionButton");
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ДЕЙСТВИЯ 3/3</size></color>\r\n                                                       \r\n                            <color=#386db4>ТОЧНАЯ АТАКА</color>\r\n                            Затраты ОВ: 100% затрат ОВ оружия\r\n                            Скорость: 100% скорости оружия\r\n                            Атака: 100%\r\n                            Урон: 100%\r\n    Персонаж атакует врага в выбранную часть тела. При выборе части тела ,чтобы атаковать левые конечности нужно выбирать иконки находящиеся левее и наоборот.\r\n                            <color=#386db4>МОЩНАЯ АТАКА</color>\r\n                            Затраты ОВ: 150% затрат ОВ оружия\r\n                            Скорость: 100% скорости оружия\r\n                            Атака: 50%\r\n                            Урон: 200%\r\n    Персонаж атакует врага в случайную часть тела.\r\n\r\n\r\n\r\n","HelpText");
            }
            // A text-only page with no buttons of its own, so only Back leaves it.
            if (page == "attdefetc") {
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ДОПОЛНИТЕЛЬНЫЕ ХАРАКТЕРИСТИКИ</size></color>\r\n\r\n    <color=#386db4>СКОРОСТЬ</color>\r\n    Определяет как быстро персонаж может выполнять <color=#386db4>действия</color> в бою.\r\n\r\n    <color=#386db4>АТАКА</color>\r\n    Влияет на шанс попадения по врагу.\r\n\r\n    <color=#386db4>ЗАЩИТА</color>\r\n    Влияет на шанс уклонения, персонажа от атаки, а также ее блокирования и парирования.\r\n\r\n    <color=#386db4>ОЧКИ ЗДОРОВЬЯ (ОЗ)</color>\r\n    Количество повреждений, которое может выдержать персонаж прежде чем умрет. Если <color=#386db4>ОЗ</color> опускается ниже половины, на атаку, защиту и регенерацию <color=#386db4>ОВ</color> накладывается штраф, чем ближе <color=#386db4>ОЗ</color> к нулю, тем он больше.\r\n\r\n    <color=#386db4>ОЧКИ ВЫНОСЛИВОСТИ (ОВ)</color>\r\n    Расходуются на выполнение <color=#386db4>действий</color> в бою.\r\n","HelpText");
            }
            if (page == "item qualities1") {
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ПАРАМЕТРЫ ПРЕДМЕТОВ 1/2</size></color>\r\n\r\n    <color=#386db4>УРОН</color>\r\n    Примерное количество повреждений которое можно нанести врагу при атаке этим оружием.\r\n\r\n    <color=#386db4>ЗАТРАТЫ ОВ</color>\r\n    Базовое значение затрат <color=#386db4>ОВ</color> на атаку этим оружием.\r\n\r\n    <color=#386db4>АТАКА</color>\r\n    Атака при использовании этого оружия.\r\n\r\n    <color=#386db4>ЗАЩИТА</color>\r\n    Защита при использовании этого оружия или щита.\r\n\r\n    <color=#386db4>СКОРОСТЬ</color>\r\n    Скорость атаки этим оружием. \r\n    (Зависит от базовой скорости персонажа)\r\n\r\n","HelpText");
                // On the item pages the "next" button sits lower, at y+600, clear of the longer
                // first part.
                if (GUI.Button(new Rect(x+(322) -150,y+(600),300,50),"- "+Localization.GetPhrase("next").ToUpper()+" -","LobbyTinyButtonText")) {
                    history.Push("item qualities2");
                }
            }
            // The last item part has no "next" button, so Back is the only way out.
            if (page == "item qualities2") {
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ПАРАМЕТРЫ ПРЕДМЕТОВ 2/2</size></color>\r\n\r\n    <color=#386db4>ЗАЩИЩЕННОСТЬ</color>\r\n    Чем выше защищенность, тем меньше шанс нанести повреждения игнорируя поглощение урона.\r\n\r\n    <color=#386db4>ТРЕБУЕТСЯ СИЛЫ</color>\r\n    Если сила персонажа меньше требуемой, то накладываюстя штрафы на атаку и защиту этим предметом. Чем больше разница между требуемой силой и силой персонажа, тем больше штраф.\r\n\r\n    <color=#386db4>ПРОЧНОСТЬ</color>\r\n    Показывает износ предмета. Если  прочность опускается ниже половины, на некоторые параметры предмета накладываются штрафы. Чем ближе прочность к нулю тем больше штраф.\r\n\r\n","HelpText");
            }
            if (page == "attdefbattle") {
                // This label starts at y+40, ten pixels lower than the other pages, which start at
                // y+30.
                GUI.Label(new Rect(x+(40),y+(40),(368+20),50),"  <color=#d5b372><size=20>АТАКА И ЗАЩИТА</size></color>\r\n\r\n    Защита состоит из трех частей: парирование (при использовании мечей), блок (при использовании щитов), и уклонение (работает всегда).\r\n    Защита блоком или парированием возможна только один раз до следующего хода персонажа и только если персонажа атакуют спереди. Если атака была парирована, то атакующий сам не сможет парировать до следующего своего хода.\r\n    Защита зависит от угла атаки относительно взгляда атакуемого персонажа, чем больше угол, тем меньше защита. Также защита зависит от частей тела у ног, рук и головы, защита увеличена.\r\n\r\n","HelpText");
            }
            if (page == "skills") {
                // The last page test in the Russian branch. A key that matches no test leaves only
                // the background and the back button on screen.
                GUI.Label(new Rect(x+(40),y+(40-10),368+20,50),"  <color=#d5b372><size=20>УМЕНИЯ</size></color>\r\n\r\n    <color=#386db4>МЕЧИ</color>\r\n    Определяет <color=#386db4>атаку</color> и <color=#386db4>защиту</color> при использовании мечей, и увеличивает время их износа.\r\n\r\n    <color=#386db4>ЩИТЫ</color>\r\n    Определяет <color=#386db4>защиту</color> при использовании щитов, и увеличивает время их износа.\r\n","HelpText");
            }
        } else {
            // Here the perks test comes before the menu. The order of tests changes nothing,
            // because only one key can match.
            if (page == "perks") {
                StartGame.Player1.SelfPerks.Draw(x,y);
            }
            // The English menu uses the same positions and pushes the same keys as the Russian
            // one. That keeps history valid across a language switch.
            if (page == "main") {
                GUI.Label(new Rect(x+40, y + 40 - 10, (368 + 30), 50), "  <color=#d5b372><size=20>QUICK REFERENCE</size></color>", "HelpText");
                if (GUI.Button(new Rect(x+(322) -150,y+(100),300,50),"- ATTRIBUTES -","LobbyTinyButtonText")) {
                    history.Push("attributes");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50),300,50),"- SKILLS -","LobbyTinyButtonText")) {
                    history.Push("skills");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50),300,50),"- DERIVED ATTRIBUTES -","LobbyTinyButtonText")) {
                    history.Push("attdefetc");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50+50),300,50),"- ITEM QUALITIES -","LobbyTinyButtonText")) {
                    history.Push("item qualities1");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50+50+50),300,50),"- ATTACK AND DEFENCE -","LobbyTinyButtonText")) {
                    history.Push("attdefbattle");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50+50+50+50),300,50),"- ACTIONS -","LobbyTinyButtonText")) {
                    history.Push("actions");
                }
                if (GUI.Button(new Rect(x+(322) -150,y+(100+50+50+50+50+50+50),300,50),"- DESIGNATIONS IN BATTLE -","LobbyTinyButtonText")) {
                    history.Push("bars");
                }
            }
            // The English sample is drawn higher than the Russian one: the name and frame by 30,
            // and the team icon by 50.
            if (page == "bars") {
                // Shadow copy, one pixel right of and below the plain name on the next line.
                GUI.Label(new Rect(x-49+100, y+(1-10-30+150), 100, 60), "<color=black><size=18>Name</size></color>");
                GUI.Label(new Rect(x-50+100, y+(0-10-30+150), 100, 60), "<size=18>Name</size>");
                // The frame's top is at y+164, and the icon on the next line is at y+277
                // (327-30-20).
                GUI.DrawTexture(new Rect((x-59+100),(y+(35-1+150+10-30)),119,19),GuiInterface.Textures[(int)GuiInterface.Drawings.StandartBorder]);
                GUI.DrawTexture(new Rect((x-16+100),y+(35+22+230+20+30-10-30-20),32,15),GuiInterface.Textures[(int)GuiInterface.Drawings.RedTeam]);
                // The bar anchor is (x+100, y+165), with the same 6-unit steps as the Russian
                // page.
                Location.DrawBar(new Vector2(x+(100),y+(150+35+10-30)),89,89,(int)GuiInterface.Drawings.StandartLifeBar);
                Location.DrawBar(new Vector2(x+(100),y+(150+35+10-30))+(Vector2.up*6),34,34,(int)GuiInterface.Drawings.StandartEnergyBar);
                Location.DrawBar(new Vector2(x+(100),y+(150+35+10-30))+(Vector2.up*12),44,44,(int)GuiInterface.Drawings.StandartTimeTurnBar);
                // The '<' markers in this string line up with the shifted sample. If the sample
                // moves, this spacing must be changed to match.
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>DESIGNATIONS IN BATTLE</size></color>\r\n\r\n    In battle of each character display information:\r\n\r\n                            < Nickname.\r\n                                    < Three bars:\r\n                                    green - hit points;\r\n                                    blue - stamina points;\r\n                                    brown - time to next turn.\r\n                     < The icon shows enemy character or not. Red - enemy, green - ally.\r\n","HelpText");
            }
            if (page == "attributes") {
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ATTRIBUTES</size></color>\r\n\r\n    <color=#386db4>STRENGTH</color>\r\n    Affects <color=#386db4>damage</color> dealt by weapons, efficient use of some kinds of swords and shields, costs <color=#386db4>stamina points</color> while running, and <color=#386db4>speed</color> of character using heavy equipment.\r\n\r\n    <color=#386db4>AGILITY</color>\r\n    Determines <color=#386db4>speed</color> of character and ability to evade attacks. Also affects <color=#386db4>damage</color> dealt by weapons.\r\n\r\n    <color=#386db4>ENDURANCE</color>\r\n    Determines numbers of  <color=#386db4>stamina points</color> and regeneration speed of it.\r\n\r\n    <color=#386db4>VITALITY</color>\r\n    Determines numbers of  <color=#386db4>hit points</color>, regeneration speed of it, and critical damage resistance.\r\n","HelpText");
            }
            if (page == "actions") {
                GUI.Button(new Rect(x+50,y+(250-50),98,98),GuiInterface.Textures[156],"ActionButton");
                // Click results are ignored here as in the Russian branch, and the icon positions
                // are the same, y+200 and y+375.
                GUI.Button(new Rect(x+50,y+(400-25),98,98),GuiInterface.Textures[54],"ActionButton");
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ACTIONS 1/3</size></color>\r\n\r\n    In battle, if you click on hex appears  menu with possible actions. Followed by a short description of these actions.\r\n    \r\n                            <color=#386db4>SHIELD</color>\r\n                            SP cost: 0\r\n                            Speed: 100% base speed\r\n                            Increases defence and regeneration of SP to next turn and turns character's face to selected hex.\r\n\r\n                            <color=#386db4>MOVEMENT</color>\r\n                            SP cost: 0\r\n                            Speed: 100% base speed\r\n                            Character moves in chosen hex \u200B\u200Band becomes face of direction of motion. If damaged leg movement speed will be reduced.\r\n","HelpText");
                // Pushes "actions2", the same key as the Russian branch, at y+570.
                if (GUI.Button(new Rect(x+(322) -150,y+470+50+50,300,50),"- "+Localization.GetPhrase("next").ToUpper()+" -","LobbyTinyButtonText")) {
                    history.Push("actions2");
                }
            }
            if (page == "actions2") {
                // The icons sit at y+80 and y+320, matching the layout of the Russian page.
                GUI.Button(new Rect(x+50,y+(0+80),98,98),GuiInterface.Textures[155],"ActionButton");
                GUI.Button(new Rect(x+50,y+(200+120),98,98),GuiInterface.Textures[170],"ActionButton");
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ACTIONS 2/3</size></color>\r\n\r\n                            <color=#386db4>SPRINT</color>\r\n                            SP cost: 100+\r\n                            Speed: 200% base speed\r\n                            Character moves in chosen hex \u200B\u200Band becomes face of direction of motion. If damaged leg sprint becomes unavailable. SP cost depend on weight of equipment  of character and strength.\r\n\r\n\r\n                            <color=#386db4>RETREAT</color>\r\n                            SP cost: 0\r\n                            Speed: 66% base speed\r\n                            Character moves in chosen hex \u200B\u200Band becomes face opposite to direction of motion. If damaged leg movement speed will be reduced.\r\n                            \r\n","HelpText");
                // Pushes the third part. Part three has no "next" button, so Back is the only way
                // out of it.
                if (GUI.Button(new Rect(x+(322) -150,y+470+50+50,300,50),"- "+Localization.GetPhrase("next").ToUpper()+" -","LobbyTinyButtonText")) {
                    history.Push("actions3");
                }
            }
            if (page == "actions3") {
                GUI.Button(new Rect(x+50,y+(0+80),98,98),GuiInterface.Textures[157],"ActionButton");
                GUI.Button(new Rect(x+50,y+(200+120),98,98),GuiInterface.Textures[158],"ActionButton");
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ACTIONS 3/3</size></color>\r\n                                                       \r\n                            <color=#386db4>ACCURATE ATTACK</color>\r\n                            SP cost: 100% weapon SP cost\r\n                            Speed: 100% weapon speed\r\n                            Attack: 100%\r\n                            Damage: 100%\r\n    Character attacks enemy in selected part of body. To attack left limb is necessary to choose icons are to left and vice versa.\r\n\r\n                            <color=#386db4>HEAVY SLASH</color>\r\n                            SP cost: 150% weapon SP cost\r\n                            Speed: 100% weapon speed\r\n                            Attack: 50%\r\n                            Damege: 200%\r\n    Character attacks enemy in random part of body.\r\n\r\n","HelpText");
            }
            if (page == "attdefetc") {
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>DERIVED ATTRIBUTES</size></color>\r\n\r\n    <color=#386db4>SPEED</color>\r\n    Determines how fast character can perform <color=#386db4>actions</color> in battle.\r\n\r\n    <color=#386db4>ATTACK</color>\r\n    Affects chance you hit enemy.\r\n\r\n    <color=#386db4>DEFENCE</color>\r\n    Affects chance of evading attacks, as well as block and parry.\r\n\r\n    <color=#386db4>HIT POINTS (HP)</color>\r\n    Amount of damage character can stand before he dies. If <color=#386db4>HP</color> is below half, to attack, defence and regeneration of <color=#386db4>SP</color> suffers penalty, <color=#386db4>HP</color> closer to zero, more penalty.\r\n\r\n    <color=#386db4>STAMINA POINTS (SP)</color>\r\n    Spent to perform <color=#386db4>actions</color> in battle.\r\n","HelpText");
            }
            // The English speed entry leaves out the Russian note about base speed. The "next"
            // button still sits at y+600.
            if (page == "item qualities1") {
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ITEM QUALITIES 1/2</size></color>\r\n\r\n    <color=#386db4>DAMAGE</color>\r\n    Approximate amount of damage that will take enemy when attacking with this weapon.\r\n\r\n    <color=#386db4>SP COST</color>\r\n    Base value of SP cost to attack with this weapon.\r\n\r\n    <color=#386db4>ATTACK</color>\r\n    Attack when using this weapon.\r\n\r\n    <color=#386db4>DEFENCE</color>\r\n    Defence when using this weapon or shield.\r\n\r\n    <color=#386db4>SPEED</color>\r\n    Attack speed with this weapon. \r\n\r\n","HelpText");
                if (GUI.Button(new Rect(x+(322) -150,y+(600),300,50),"- "+Localization.GetPhrase("next").ToUpper()+" -","LobbyTinyButtonText")) {
                    history.Push("item qualities2");
                }
            }
            if (page == "item qualities2") {
                GUI.Label(new Rect(x+(40),y+(40-10),(368+20),50),"  <color=#d5b372><size=20>ITEM QUALITIES 2/2</size></color>\r\n\r\n    <color=#386db4>PROTECTION</color>\r\n    Higher protection, less chance of deal damage ignoring damage absorption.\r\n\r\n    <color=#386db4>STR. REQUIREMENTS</color>\r\n    If strength of character is less than required, then imposed penalties on attack and defence this item. Greater difference between required strength and strength of character, greater penalty.\r\n\r\n    <color=#386db4>DURABILITY</color>\r\n    Indicates wear item. If the durability drops below half, item to certain parameters imposed penalties. Durability closer to zero, greater penalty.\r\n\r\n","HelpText");
            }
            // As in Russian, this label starts at y+40 instead of y+30.
            if (page == "attdefbattle") {
                GUI.Label(new Rect(x+(40),y+(40),(368+20),50),"  <color=#d5b372><size=20>ATTACK AND DEFENCE IN BATTLE</size></color>\r\n\r\n    Defence consists of three parts: parry (using swords), block (using shields) and evasion (always works).\r\n    Defence block or parry possible only once before next turn of character and only if attacking  to character from front. If attack was parried, attacker is not itself able to parry his next turn.\r\n    Defence is dependent on angle of attack relative to attacked character view, larger the angle, less protection. Also defence of legs, arms and head increased.\r\n\r\n","HelpText");
            }
            // The final English page test. Any other key draws only the background and the back
            // button.
            if (page == "skills") {
                GUI.Label(new Rect(x+(40),y+(40-10),368+20,50),"  <color=#d5b372><size=20>SKILLS</size></color>\r\n\r\n    <color=#386db4>SWORDS</color>\r\n    Defines <color=#386db4>attack</color> and <color=#386db4>defence</color> when using a swords, and increases their time of wear.\r\n\r\n    <color=#386db4>SHIELDS</color>\r\n    Defines <color=#386db4>defence</color> when using shields and increases their time of wear.\r\n","HelpText");
            }
        }
    }
}
