using UnityEngine;

public class EffectDel : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Removes the effect three seconds after it appears, whether or not it has finished.
        Destroy(this.gameObject,3);
    }


}
