using UnityEngine;

public class Rotation : MonoBehaviour
{
    Rigidbody fizik;
    public float Speed;

    



    // Start is called before the first frame update
    void Start()
    {
        fizik = GetComponent<Rigidbody>();
        // Gives each rock a random axis and a rate of at most Speed radians per second.
        fizik.angularVelocity = Random.insideUnitSphere * Speed;
    }

    
    
}
