using UnityEngine;

public class TotalBonus : MonoBehaviour
{
    // Counts the total up on the level-complete panel once isActiveA is set. FinishScript waits
    // until counter reaches tmb, so it climbs for one second and stops exactly at tmb.
    public float tmb;
    public float counter;
    public bool isActiveA;

    void Update()
    {
        if (isActiveA)
        {
            counter = System.Math.Min(counter + tmb * Time.deltaTime, tmb);
        }
    }
}
