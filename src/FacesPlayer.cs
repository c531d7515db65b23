/*
 * Each frame, turns this object about Y toward the object tagged Player at a capped rate, after
 * flipping it 180 degrees in Start.
 */
using UnityEngine;

public class FacesPlayer : MonoBehaviour
{
    Transform Player;
    public float rotSpeed = 90f;
  

    // Start is called before the first frame update
    void Start()
    {
        transform.Rotate(0, 180, 0);
      
    }

    // Update is called once per frame
    void Update()
    {
        FollowPlayer();
    }


    void FollowPlayer() {

        if (Player == null) {
           
           
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            if (playerObject != null) { 
            this.Player = playerObject.transform;
            }
            
        }

        if (Player == null) {
            return;
        }


        Vector3 dir = Player.position -transform.position;
        dir.Normalize();

        // Turns the XZ direction into a yaw. A player along +z gives atan2(1,0)=90, zAngle 0, yaw
        // 0. A player along +x gives zAngle -90, yaw 90.
        float zAngle = Mathf.Atan2(dir.z, dir.x) * Mathf.Rad2Deg - 90;
        Quaternion desiredRot = Quaternion.Euler(0, -zAngle, 0);

        // Turns at most rotSpeed*deltaTime degrees per frame, e.g. 90*0.02 = 1.8.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, desiredRot, rotSpeed * Time.deltaTime);
        

    }

}
