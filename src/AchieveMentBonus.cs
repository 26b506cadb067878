using UnityEngine;

public class AchieveMentBonus : MonoBehaviour
{
    // Counts the star bonus up on the level-complete panel once isActive is set. FinishScript
    // waits until counter reaches tmb, so it climbs for one second and stops exactly at tmb.
    public float tmb;
    public float counter;
    public bool isActive;

    void Update()
    {
        if (isActive)
        {
            counter = System.Math.Min(counter + tmb * Time.deltaTime, tmb);
        }
    }
}
