using UnityEngine;

public class NewGoogleAdMob : MonoBehaviour
{
    public NewGoogleAdMob()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// Unity calls this every frame even though the body is empty.
    /// </summary>
    void Update () {
	
	}
}
