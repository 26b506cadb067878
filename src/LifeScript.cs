using UnityEngine;

public class LifeScript : MonoBehaviour
{
    // A level starts with three lives; the star rules and the life bonus read what is left.
    public int lives = 3;
}
