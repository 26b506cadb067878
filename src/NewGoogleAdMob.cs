/*
 * A Unity component whose Start and Update callbacks are both empty, so attaching it does nothing.
 */
using UnityEngine;

public class NewGoogleAdMob : MonoBehaviour
{
    void Start()
    {
    }

    void Update () {
	
	}
}
