/*
 * Runs one round of a space shooter: two background tiles scroll and wrap, two coroutines started
 * in Start spawn hazards and enemy ships, and other objects report score and kills through the
 * public methods. GameOverControl is the shared flag that halts spawning once GameOver runs. Score
 * is mirrored into PlayerPrefs "Scorekayit" on every change, and GameOver saves a new high score
 * before loading the main menu two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SpawnerControl : MonoBehaviour {

    Rigidbody fizikone;
    Rigidbody fiziktwo;
    public Vector3 RandomPos;
    public GameObject[] Enemies;
    public GameObject EnemyShip;

    public GameObject spaceBG;
    public GameObject spaceBGtwo;

    public Text ScoreText;
    public Text GameOverText;
    public Text AsteroidCountText;
    public Text EnemyCountText;

    public float StartWait;
    public float CreateWait;
    public float NexCreateWait;

    private int Score;
    private int HighScore;
    private int AsteroidDieCount;
    private int EnemyDieCount;


    public int EnemyCount;

    /// <summary>
    /// Scroll length taken from the first tile's localScale.y; both tiles are assumed to share it.
    /// </summary>
    private float spaceBGlong;

    private bool GameOverControl;

	// Use this for initialization
	void Start () {

        fizikone = spaceBG.GetComponent<Rigidbody>();
        fiziktwo = spaceBGtwo.GetComponent<Rigidbody>(); 
        fizikone.velocity = new Vector3(0.0F, 0.0F, -1.0F);
        fiziktwo.velocity = new Vector3(0.0F, 0.0F, -1.0F);

        // PlayerPrefs.GetInt below returns 0 when no "HighScore" key exists yet.
        spaceBGlong = spaceBG.GetComponent<Transform>().localScale.y;

        Score = 0;
        ScoreText.text = "SCORE : " + Score;
        PlayerPrefs.SetInt("Scorekayit", Score);
        AsteroidDieCount = 0;
        EnemyDieCount = 0;
        HighScore = PlayerPrefs.GetInt("HighScore");
        StartCoroutine(Create());
        StartCoroutine(EnemyCreate());


	}
	
	// Update is called once per frame
	void Update () {

        // Each tile drifts at -1 on z; once it passes -spaceBGlong it jumps ahead two lengths, so
        // the pair leapfrogs, e.g. length 20 moves a tile from -20 to 20.
        if (spaceBG.transform.position.z <= -spaceBGlong)
        {
            spaceBG.transform.position += new Vector3(0.0F, 0.0F, spaceBGlong * 2);
        }

        if (spaceBGtwo.transform.position.z <= -spaceBGlong)
        {
            spaceBGtwo.transform.position += new Vector3(0.0F, 0.0F, spaceBGlong * 2);
        }      

	}

    IEnumerator Create()
    {

        yield return new WaitForSeconds(StartWait);

        while (true)
        {
            // One pass spawns Enemies.Length hazards, each a random prefab, so repeats are
            // possible. After game over the pass runs without waiting.
            for (int i = 0; i < Enemies.Length; ++i)
            {
                if (GameOverControl == false)
                {
                    // Spawns at a random x within ±RandomPos.x, at y 0 and the fixed z
                    // RandomPos.z.
                    Vector3 vec = new Vector3(Random.Range(-RandomPos.x, RandomPos.x), 0, RandomPos.z);
                    Instantiate(Enemies[Random.Range(0, Enemies.Length)], vec, Quaternion.identity);
                    yield return new WaitForSeconds(CreateWait);
                }
                
            }
            yield return new WaitForSeconds(NexCreateWait);
        }
    }

    IEnumerator EnemyCreate()
    {

        yield return new WaitForSeconds(StartWait);

        while (true)
        {
            // Ships appear only past 100 points; each finished wave grows the next by one ship.
            if (GameOverControl == false && Score > 100)
            {

                for (int e = 0; e < EnemyCount; ++e)
                {
                    Vector3 vec = new Vector3(Random.Range(-RandomPos.x, RandomPos.x), 0, RandomPos.z);                   
                    yield return new WaitForSeconds(CreateWait);
                    // A wave under way when the game ends sends no more ships.
                    if (GameOverControl == false)
                    {
                        Instantiate(EnemyShip, vec, Quaternion.identity);
                    }
                }
                ++EnemyCount;
            }
            yield return new WaitForSeconds(NexCreateWait);
        }
    }

    public void ScoreUpgrade(int comeScore)
    {
        Score += comeScore;
        ScoreText.text = "SCORE :" + Score; 
        PlayerPrefs.SetInt("Scorekayit", Score);      
    }

    public void AstDieCount(int comeDie)
    {
        AsteroidDieCount += comeDie;
        AsteroidCountText.text = "YOK EDİLEN ASTEROİD     " + AsteroidDieCount;
    }

    public void EnyDieCount(int comeDie)
    {
        EnemyDieCount += comeDie;
        EnemyCountText.text = "YOK EDİLEN DÜŞMAN        " + EnemyDieCount;
    }

    public void GameOver()
    {
        GameOverText.text = "GAME OVER";
        GameOverControl = true;
        

        if (Score > HighScore)
        {
            HighScore = Score;
            PlayerPrefs.SetInt("HighScore", HighScore);
        }
           
        
        // MainMenu is called by name, so renaming it breaks this delay.
        Invoke("MainMenu", 2);
    }

    void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
