/*
 * Moves the player from the cross-platform Horizontal and Vertical axes, clamps it to the Min/Max
 * bounds and tilts it with its sideways speed. It fires while Jump is held. Start raises the
 * stored reklamSayaci counter, as MoveTouch does.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    Rigidbody fizik;
    Vector3 vec;
    public Transform BulletPos;
    public GameObject Bullet;

    public float KarakterHiz;
    public float MinX;
    public float MaxX;
    public float MinZ;
    public float MaxZ;
    public float Eğim;
    public float FireNTime;
    float Horizontal;
    float Vertical;
    float FireTime;
    AudioSource Audio;
    int reklamSayaci;


    // Start is called before the first frame update
    void Start()
    {
        fizik = GetComponent<Rigidbody>();

        Audio = GetComponent<AudioSource>();

        reklamSayaci = PlayerPrefs.GetInt("reklamSayaci");
        reklamSayaci += 1;
        PlayerPrefs.SetInt("reklamSayaci",reklamSayaci);
    }

    void FixedUpdate()
    {

        Horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        Vertical = CrossPlatformInputManager.GetAxis("Vertical");
       
        vec = new Vector3(Horizontal, 0.0f, Vertical);
        // Velocity is overwritten each physics step, so centred axes stop the player at once.
        fizik.velocity = vec * KarakterHiz;

        fizik.position = new Vector3(Mathf.Clamp(fizik.position.x, MinX, MaxX),
                                         0.0f,
                                         Mathf.Clamp(fizik.position.z, MinZ, MaxZ));

        // Banks around Z against the sideways speed: a velocity.x of 5 with Eğim 4 gives -20
        // degrees.
        fizik.rotation = Quaternion.Euler(0.0f, 0.0f, fizik.velocity.x * -Eğim);

    }

    private void Update()
    {
        if (CrossPlatformInputManager.GetButton("Jump")) {
            // Limits shots to one every FireNTime seconds while the button is held.
            if (Time.time > FireTime)
            {
                FireTime = Time.time + FireNTime;
                Instantiate(Bullet, BulletPos.position, Quaternion.identity);
                Audio.Play();
            }

        }

    }
}
