/*
 * Shows the saved score and high score from PlayerPrefs and starts or quits the game from menu
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuControl : MonoBehaviour
{

    public Text ScoreText;
    public Text HighScoreText;

   
    // Start is called before the first frame update
    void Start()
    {
        int kayitScore = PlayerPrefs.GetInt("Scorekayit");
        int highscore = PlayerPrefs.GetInt("HighScore");
        int reklamSayac = PlayerPrefs.GetInt("reklamSayaci");
        ScoreText.text = "SCORE  :  " + kayitScore;
        HighScoreText.text = "HIGHSCORE : " + highscore;

        // MoveTouch and PlayerControl raise this counter in Start. At 2 it calls reklamiGoster and
        // resets the counter to 0.
        if (reklamSayac == 2)
        {
            GameObject.FindGameObjectWithTag("reklamtag").GetComponent<Reklam>().reklamiGoster();
            PlayerPrefs.SetInt("reklamSayaci", 0);
        }

    }
    public void GamePlay()
    {
        SceneManager.LoadScene("Level 1");
        // Resets the time scale that Pause.Stop sets to 0.
        Time.timeScale = 1f;

    }
    public void GameQuit()
    {
        Application.Quit();
    }
   



}
