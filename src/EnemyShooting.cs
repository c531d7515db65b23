/*
 * Fires EnemyBullet from EnemyBulletPos on a coroutine started in Start, which runs until the
 * object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShooting : MonoBehaviour
{
    public GameObject EnemyBullet;
    public Transform EnemyBulletPos;

   

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CreateBullet());
    }

    IEnumerator CreateBullet() {
        yield return new WaitForSeconds(1);
      
        while (true) {
            
            // The loop body runs once, so together with the wait below each cycle takes two
            // seconds: bullets fire at 1s, 3s, 5s after Start.
            for(int i =0;i<1;i++) { 
                Instantiate(EnemyBullet, EnemyBulletPos.position, EnemyBulletPos.rotation);
                yield return new WaitForSeconds(1);
                

            }

            yield return new WaitForSeconds(1);
        }

    }
}
