using UnityEngine;

public class AsteroidMovement : MonoBehaviour
{
    Rigidbody fizik;
    public float Speed;

    // Start is called before the first frame update
    void Start()
    {
        fizik = GetComponent<Rigidbody>();
        // Velocity is set once, so the spawn rotation alone decides the travel direction.
        fizik.velocity = transform.forward * Speed;
    }
}
