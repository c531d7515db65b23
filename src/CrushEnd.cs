/*
 * Handles hits on asteroids, mini asteroids and enemies. Each trigger contact from a non-border
 * object costs one Health and destroys that object. At zero Health this object explodes and
 * reports score and a kill count to the SpawnerControl found in Start. Touching the player also
 * spawns the player explosion and calls GameOver on that SpawnerControl.
 */
using UnityEngine;

public class CrushEnd : MonoBehaviour
{
    GameObject Spawner;
    SpawnerControl Spawn;
    public GameObject Explosion;
    public GameObject PlayerExplosion;
    public int Health;


    void Start()
    {
        // Needs an object tagged spawnertag with a SpawnerControl before any hit is handled.
        Spawner = GameObject.FindGameObjectWithTag("spawnertag");
        Spawn = Spawner.GetComponent<SpawnerControl>();
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.tag != "bordertag") {
            Health -= 1;
            Destroy(col.gameObject);

            if (Health <= 0) {

                if (gameObject.tag == "asteroidtag")
                {
                    // Destroy takes effect at the end of the frame, so transform is still readable
                    // for the explosion below.
                    Destroy(this.gameObject);

                    Instantiate(Explosion, transform.position, transform.rotation);

                    Spawn.ScoreUpgrade(5);
                    Spawn.AstDieCount(1);
                    
                }

                if (gameObject.tag == "miniasteroidtag")
                {
                    Destroy(this.gameObject);
                    Instantiate(Explosion, transform.position, transform.rotation);
                    Spawn.ScoreUpgrade(10);
                    Spawn.AstDieCount(1);
                }

                if (gameObject.tag == "Enemy")
                {
                    Destroy(this.gameObject);
                    Instantiate(Explosion, transform.position, transform.rotation);
                    Spawn.ScoreUpgrade(20);
                    Spawn.EnyDieCount(1);
                }

            }
        }

        if (col.tag == "Player")
        {

            Instantiate(PlayerExplosion, col.transform.position, col.transform.rotation);
            Spawn.GameOver();

        }

        
    }
}
