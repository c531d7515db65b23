/*
 * Destroys any object whose collider leaves this trigger volume.
 */
using UnityEngine;

public class BorderControl : MonoBehaviour
{
   void OnTriggerExit(Collider col) {
        Destroy(col.gameObject);
    }
}
