// Does Unity's part for one level: builds the scene as the scripts look for it, and plays the
// physics (the bike leaving and touching the ground, the finish line). The tests use it too.
using UnityEngine;
using UnityEngine.UI;

public class LevelScene
{
    public FinishScript finish;
    public FreeCashScript freeCash;
    public GameObject bike;
    public Collider bikeCollider;

    public LevelScene(int level, int lives, int world)
    {
        // The first three children of the canvas are the HUD panels that the finish hides.
        GameObject canvas = Tagged("Canvas");
        for (int i = 0; i < 3; i++)
        {
            Child(canvas);
        }
        GameObject button = Child(canvas);
        button.AddComponent<Button>();
        freeCash = button.AddComponent<FreeCashScript>();
        freeCash.cashText = Child(button).AddComponent<Text>();
        Child(button).AddComponent<Animator>();

        bike = Tagged("InputManager");
        AccordController accord = bike.AddComponent<AccordController>();
        accord.rearWheel = Child(bike).AddComponent<Rigidbody>();
        accord.frontWheel = Child(bike).AddComponent<Rigidbody>();
        accord.tyreBurnoutSmokeFront = Child(bike).AddComponent<ParticleSystem>();
        accord.tyreBurnoutSmokeRear = Child(bike).AddComponent<ParticleSystem>();
        bikeCollider = Child(bike).AddComponent<Collider>();
        bikeCollider.gameObject.tag = "MotorcycleM";

        // Three star slots, each holding a hidden star icon.
        GameObject lvc = Tagged("LVC");
        lvc.AddComponent<Animator>();
        GameObject slots = Child(Child(lvc));
        for (int i = 0; i < 3; i++)
        {
            GameObject star = Child(Child(slots));
            star.AddComponent<Animator>();
            star.SetActive(false);
        }

        // x is the level number for the star rules, z the level that a finish unlocks (key z^4),
        // and y the save key. A y ending in 3 has a square ending in 9, so neither y nor y^2
        // meets another level's y or any z^4.
        GameObject currentLevel = Tagged("currentLevel");
        currentLevel.transform.position = new Vector3(level, level * 10 + 3, level + 1);
        currentLevel.transform.rotation = Quaternion.Euler(world, 0f, 0f);

        new GameObject().AddComponent<LifeScript>().lives = lives;
        new GameObject().AddComponent<TimerScript>();
        new GameObject().AddComponent<LevelCompleteBonus>().gameObject.AddComponent<Animator>();
        new GameObject().AddComponent<AchieveMentBonus>().gameObject.AddComponent<Animator>();
        new GameObject().AddComponent<TotalBonus>().gameObject.AddComponent<Animator>();
        new GameObject().AddComponent<AdMobFinal>();

        // The other references are left empty for FinishScript.Update to find, as after a reload.
        finish = new GameObject().AddComponent<FinishScript>();
        finish.PannelBG = new GameObject();
        finish.PannelBG.SetActive(false);
        finish.psystemsEnd = new[] { new GameObject().AddComponent<ParticleSystem>(), new GameObject().AddComponent<ParticleSystem>() };
        finish.disablePannel = new GameObject[3];
        finish._curLevel = currentLevel;
    }

    // Runs the ride's frames, with one jump in the middle that turns the bike backwards (nose up)
    // by the given full turns.
    public void Ride(float seconds, int backflips, float airSeconds)
    {
        AccordController accord = bike.GetComponent<AccordController>();
        accord.rearWheel.angularVelocity = new Vector3(0f, 0f, -40f);
        accord.frontWheel.angularVelocity = new Vector3(0f, 0f, -40f);
        accord.tyreBurnoutSmokeRear.Play();
        int frames = (int)System.Math.Round(seconds / Time.deltaTime);
        int air = (int)System.Math.Round(airSeconds / Time.deltaTime);
        int takeoff = (frames - air) / 2;
        for (int i = 0; i < frames; i++)
        {
            if (i == takeoff)
            {
                bike.SendMessage("OnCollisionExit");
            }
            if (i >= takeoff && i < takeoff + air)
            {
                bike.transform.rotation = Quaternion.Euler(0f, 0f, 360f * backflips * (i - takeoff + 1) / air);
            }
            if (i == takeoff + air)
            {
                bike.SendMessage("OnCollisionEnter");
            }
            Engine.Frame();
        }
    }

    // The bike crosses the line. The finish waits 0.95 s, counts three bonus panels up for one
    // second each and shows a star every 0.45 s before it checks the achievements.
    public void Finish()
    {
        finish.gameObject.SendMessage("OnTriggerEnter", bikeCollider);
        Engine.Run(6f);
    }

    static GameObject Tagged(string tag)
    {
        return new GameObject { tag = tag };
    }

    static GameObject Child(GameObject parent)
    {
        GameObject child = new GameObject();
        child.transform.parent = parent.transform;
        return child;
    }
}
