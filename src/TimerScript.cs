using UnityEngine;

public class TimerScript : MonoBehaviour
{
    public float internalTimer;
    // The level is timed from its start; FinishScript stops the timer at the line.
    public bool timeDisplaying = true;

    void Update()
    {
        if (timeDisplaying)
        {
            internalTimer += Time.deltaTime;
        }
    }
}
