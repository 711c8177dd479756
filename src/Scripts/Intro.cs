/*
 * Steps through comic pages, one per left-click release, then sets the loading flag and, through a
 * timer, removes the intro, equips and saves the player and loads Lvl0.
 */
using UnityEngine;
using UnityTimer;

public class Intro : MonoBehaviour
{
    public GameObject[] ComixPages;
    public TextMesh[] Texts;
    /// <summary>
    /// Starts at zero, so page 0 is expected to be the page already visible.
    /// </summary>
    int index;

    private void Start()
    {
        Texts[0].text = Localization.GetPhrase("intromsg1");
        Texts[1].text = Localization.GetPhrase("intromsg2");
        Texts[2].text = Localization.GetPhrase("intromsg3");
        GuiInterface.IntroShow = true;
    }


    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            ComixPages[index].SetActive(false);
            index++;
            // Once index reaches ComixPages.Length, the last page has just been hidden.
            if (index < ComixPages.Length)
            {
                ComixPages[index].SetActive(true);
            }
            else
            {
                GuiInterface.LoadingShow = true;
                // Teardown runs in the timer callback, after LoadingShow is set.
                new FrameTimer(() =>
                {
                    Destroy(this.gameObject);
                    StartGame.Player1.GiveEquip();
                    StartGame.Player1.Save();
                    GuiInterface.IntroShow = false;
                    Lobby.self.CurrentLocation.Load("Lvl0");
                }, 2);
            }
        }
    }

}
