/*
 * Moves the player toward the first touch and fires automatically. A touch sets the Rigidbody
 * velocity toward the touched world point. Update stops it once the distance to that point starts
 * growing. FixedUpdate keeps the body inside the Min/Max bounds with y fixed at 0. Start also
 * raises the stored reklamSayaci counter that MenuControl reads.
 */
using UnityEngine;

public class MoveTouch : MonoBehaviour
{

    Rigidbody fizik;

    [SerializeField]
    private float moveSpeed;

    AudioSource Audio;

    public Transform BulletPos;
    public GameObject Bullet;
    public float MinX;
    public float MaxX;
    public float MinZ;
    public float MaxZ;
    public float FireNTime;

    private float previousDistanceToTouchPos;
    private float currentDistanceToTouchPos;
    private float FireTime;
    Touch touch;
    Vector3 touchPosition;
    Vector3 whereToMove;
    bool isMoving;
    int reklamSayaci;

    // Start is called before the first frame update
    void Start()
    {
        fizik = GetComponent<Rigidbody>();

        Audio = GetComponent<AudioSource>();

        reklamSayaci = PlayerPrefs.GetInt("reklamSayaci");
        reklamSayaci += 1;
        PlayerPrefs.SetInt("reklamSayaci", reklamSayaci);
    }

    void FixedUpdate()
    {
        fizik.position = new Vector3(Mathf.Clamp(fizik.position.x, MinX, MaxX),
                                         0.0f,
                                         Mathf.Clamp(fizik.position.z, MinZ, MaxZ));
    }

    void Update()
    {
        // FireTime starts at 0, so the first shot comes on the first frame. After that, one bullet
        // fires every FireNTime seconds.
        if (Time.time > FireTime)
        {
            FireTime = Time.time + FireNTime;
            Instantiate(Bullet, BulletPos.position, Quaternion.identity);
            Audio.Play();
        }
    


        if (isMoving) { 

        currentDistanceToTouchPos = (touchPosition - transform.position).magnitude;
        }

        if (Input.touchCount > 0)
        {
          

            touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began) {

                // Zeroing both distances makes the overshoot check below compare 0 > 0, so
                // movement continues on the frame a touch starts.
                previousDistanceToTouchPos =0f;
                currentDistanceToTouchPos =0f;

                isMoving = true;

                touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
                whereToMove = (touchPosition - transform.position).normalized;
                fizik.velocity = new Vector3(whereToMove.x * moveSpeed, 0, whereToMove.z * moveSpeed);
                           
           }

            if (touch.phase == TouchPhase.Moved) {


                previousDistanceToTouchPos = 0f;
                currentDistanceToTouchPos = 0f;

                isMoving = true;

                touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
                // Unlike on Began, this is not normalized, so speed grows with the distance to the
                // finger.
                whereToMove = (touchPosition - transform.position);
                fizik.velocity = new Vector3(whereToMove.x * moveSpeed, 0, whereToMove.z * moveSpeed);

            }


           }

        // Stops once the body passes the target. For example, a previous distance of 0.1 and a
        // current distance of 0.3 means it is moving away.
        if (currentDistanceToTouchPos > previousDistanceToTouchPos) {
            isMoving = false;
            fizik.velocity = Vector3.zero;
        }

        if (isMoving)
        {
            // Stored for the next frame, where the start of Update recomputes the current distance
            // to compare against it.
            previousDistanceToTouchPos = (touchPosition - transform.position).magnitude;
        }
       

    }
}
