using UnityEngine;
using UnityEngine.Advertisements;

public class Reklam : MonoBehaviour
{

    // Called by MenuControl on every second return to the menu.
    public void reklamiGoster()
    {
        Advertisement.Show();
    }
}
