/*
 * Drives the pause panels. Stop freezes time and shows RaporPanel, and Continued restores time and
 * hides both. Rapor and Exit swap which panel is shown.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    public GameObject RaporPanel;
    public GameObject ExitPanel;


    public void Rapor()
    {
        RaporPanel.SetActive(true);
        ExitPanel.SetActive(false);

    }
    public void Exit()
    {
        ExitPanel.SetActive(true);
        RaporPanel.SetActive(false);
    }
    public void Stop()
    {
        Time.timeScale = 0f;
        RaporPanel.SetActive(true);
    }

    public void Continued()
    {
        Time.timeScale = 1f;
        RaporPanel.SetActive(false);
        ExitPanel.SetActive(false);
    }

    public void Menu()
    {
        // Time scale is left as is here; MenuControl.GamePlay resets it.
        Application.LoadLevel("MainMenu");
    }


}
