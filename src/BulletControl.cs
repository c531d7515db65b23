using UnityEngine;

public class BulletControl : MonoBehaviour
{

    Rigidbody fizik;
    public float Speed;
    public GameObject PlayerExplosion;

    // Start is called before the first frame update
    void Start()
    {
        fizik = GetComponent<Rigidbody>();
        // Set once at spawn; the spawn rotation decides which way the bullet flies.
        fizik.velocity = transform.forward * Speed;
    }
}
