using UnityEngine;

public class AccordController : MonoBehaviour
{
    public Rigidbody rearWheel;
    public Rigidbody frontWheel;
    public ParticleSystem tyreBurnoutSmokeFront;
    public ParticleSystem tyreBurnoutSmokeRear;
    // The longest time, in seconds, that the bike was off the ground.
    public float maxAirTIme;
    // Full backward turns made while off the ground.
    public int backfC;
    bool inAir;
    float airTime;
    float lastAngle;
    float turned;

    void OnCollisionExit()
    {
        // Leaving the ground starts a jump, so the air time and the turn are counted from here.
        inAir = true;
        airTime = 0f;
        turned = 0f;
        lastAngle = transform.rotation.eulerAngles.z;
    }

    void OnCollisionEnter()
    {
        inAir = false;
    }

    void Update()
    {
        if (inAir)
        {
            airTime += Time.deltaTime;
            if (airTime > maxAirTIme)
            {
                maxAirTIme = airTime;
            }

            // The angle reads in 0..360, so a step across 0 is unwrapped. Nose up is a positive
            // turn about z.
            float angle = transform.rotation.eulerAngles.z;
            float step = angle - lastAngle;
            if (step < -180f)
            {
                step += 360f;
            }
            if (step > 180f)
            {
                step -= 360f;
            }
            lastAngle = angle;
            turned += step;
            if (turned >= 360f)
            {
                backfC++;
                turned -= 360f;
            }
        }
    }
}
