/*
 * Ends a level when the player's motorcycle enters this trigger. It grades the run from zero to
 * three stars, records the result in PlayerPrefs and plays the level-complete sequence.
 * OnTriggerEnter first calls FinishStarSystem, which checks lives, timer, air time and backflips
 * against thresholds for each level. It then calls FinishFunc, which freezes the bike, opens the
 * results panel and starts the starsFunc coroutine. That coroutine unlocks the next level, saves
 * best time and stars, counts up three bonus panels in turn, lights the star icons and reports
 * platform achievements. The current level object's transform works as a data record: position x
 * is the level number used for grading, y is the base of the save keys, z is the unlock index, and
 * the x rotation angle names the world.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Per-run results such as stars, air time, backflips and bonus totals are kept as public fields,
/// so they can be inspected after a run. The finished flag makes the whole finish sequence happen
/// once per instance.
/// </summary>
public class FinishScript : MonoBehaviour
{
    public int streak;
    /// <summary>
    /// Object tagged InputManager. Its AccordController supplies the air-time and backflip figures
    /// for grading and is disabled at the finish. Update finds it by tag while this field is empty.
    /// </summary>
    public GameObject _inputManginstance;
    /// <summary>
    /// Effects started together in FinishFunc when the finish triggers. An empty array simply plays
    /// nothing.
    /// </summary>
    public ParticleSystem[] psystemsEnd;
    /// <summary>
    /// Object tagged LVC. Its Animator receives the lvComp bool, and its child hierarchy holds the
    /// star icons that starsFunc turns on one by one.
    /// </summary>
    public GameObject _lvComp;
    /// <summary>
    /// Stars for this run, from 0 to 3, written by FinishStarSystem before FinishFunc starts the
    /// coroutine that reads it. For a level number with no rule in FinishStarSystem, the field
    /// keeps whatever value it already held.
    /// </summary>
    public int starsEarned;
    public bool flag;
    public GameObject PannelBG;
    /// <summary>
    /// Object tagged currentLevel. Position x is the level number for grading and the unlock skip,
    /// y builds the best-time and best-stars keys, z builds the unlock key, and the whole-number x
    /// rotation selects world 1 or world 3.
    /// </summary>
    public GameObject _curLevel;
    /// <summary>
    /// Timer whose internalTimer is compared against the time thresholds and saved as a best time.
    /// Setting timeDisplaying to false at the finish is the only write this class makes to it.
    /// </summary>
    public TimerScript _tmins;
    /// <summary>
    /// Lives counter. Lives of exactly 3 meet the no-life-lost criterion, and the value also picks
    /// the life bonus in starsFunc.
    /// </summary>
    public LifeScript _lmins;
    /// <summary>
    /// Gain in stars over the stored best for this level. It is reset to 0 on each repeat save, and
    /// it is the amount added to the world total, so replays never count the same star twice.
    /// </summary>
    public int extraStars;
    /// <summary>
    /// UI objects hidden when the results panel opens. Update fills slots 0 to 2 from the canvas's
    /// first three children when slot 0 is empty, so the array needs at least three elements for
    /// that to work.
    /// </summary>
    public GameObject[] disablePannel;
    /// <summary>
    /// Snapshot of the controller's maxAirTIme, taken when grading runs. Thresholds compare it
    /// against 2 or 3.
    /// </summary>
    public float maxAirTimeRecorded;
    /// <summary>
    /// Set on the first qualifying trigger entry and never cleared here, so grading, saving and
    /// payout run once per finish object.
    /// </summary>
    public bool finished;
    /// <summary>
    /// Snapshot of the controller's backfC at grading time. Thresholds compare it against 1, 2 or
    /// 3.
    /// </summary>
    public float backFlipCount;
    /// <summary>
    /// The four bonus panels each expose a target tmb and a counter. starsFunc sets every target
    /// and then waits on each panel's counter in turn.
    /// </summary>
    public AchieveMentBonus _achM;
    public StuntBonus _stuN;
    public TimeTaken _timeT;
    public TotalBonus _totB;
    public LevelCompleteBonus _lvCompBonus;
    /// <summary>
    /// Canvas found by tag. Its first three children supply the disablePannel entries.
    /// </summary>
    public GameObject CanvasReference;
    /// <summary>
    /// Total coin bonus for the run: starsEarned times 300 plus the life bonus. The same sum is
    /// placed in _totB.tmb after a short delay.
    /// </summary>
    public int cashBonuesEarned;
    bool _once;

    // Use this for initialization
    // Called before the first time Update is called
    private void Start()
    {
        _once = false;
        // Seeds the streak at 0 only when the key is absent, so a streak stored by earlier
        // sessions is kept.
        if (!PlayerPrefs.HasKey("streak"))
        {
            PlayerPrefs.SetInt("streak", 0);
        }

        // Start runs before the first Update, so _curLevel has to be assigned in the Inspector for
        // this log of the world angle to work. The tag lookup in Update has not happened yet at
        // this point.
        Debug.Log(_curLevel.transform.rotation.eulerAngles.x);
    }

    // Update is called once per frame
    private void Update()
    {
        // Each lookup in this method runs only while its reference is empty. Once the scene
        // objects are found, a frame costs just a series of null checks. A failed tag or type
        // search returns null and is simply retried on the next frame.
        if (CanvasReference == null)
        {
            CanvasReference = GameObject.FindGameObjectWithTag("Canvas");
        }

        // An empty slot 0 is taken to mean that none of the three panel slots is set. Canvas
        // children 0, 1 and 2 fill slots 0, 1 and 2 in that order.
        if (disablePannel[0] == null)
        {
            for (int i = 0; i <= 2; i++)
            {
                disablePannel[i] = CanvasReference.transform.GetChild(i).gameObject;
            }
        }

        if (_inputManginstance == null)
        {
            _inputManginstance = GameObject.FindGameObjectWithTag("InputManager");
        }

        if (_lvComp == null)
        {
            _lvComp = GameObject.FindGameObjectWithTag("LVC");
        }

        if (_curLevel == null)
        {
            _curLevel = GameObject.FindGameObjectWithTag("currentLevel");
        }
        if (_lmins == null)
        {
            _lmins = FindObjectOfType<LifeScript>();
        }

        if (_tmins == null)
        {
            _tmins = FindObjectOfType<TimerScript>();
        }

        if (_lvCompBonus == null)
        {
            _lvCompBonus = FindObjectOfType<LevelCompleteBonus>();
        }

        if (_achM == null)
        {
            _achM = FindObjectOfType<AchieveMentBonus>();
        }

        if (_totB == null)
        {
            _totB = FindObjectOfType<TotalBonus>();
        }
        // When DoubleCoins reads 2, the second half of the finish bonus is paid here. Setting it
        // to 3 straight afterwards stops the next frame from paying again. With a total of 1300,
        // "ca" rises by 650 once.
        if (PlayerPrefs.GetInt("DoubleCoins") == 2)
        {
            // The cast applies before the division, so tmb is truncated first and then halved with
            // integer division. Totals built in starsFunc are multiples of 100, so the half comes
            // out exact.
            PlayerPrefs.SetInt("ca", PlayerPrefs.GetInt("ca") + ((int)_totB.tmb / 2));
            PlayerPrefs.SetInt("DoubleCoins", 3);
        }
    }

    /// <summary>
    /// Grading runs before FinishFunc because FinishFunc starts starsFunc, and starsFunc reads
    /// starsEarned at once to unlock and save.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Only the first entry finishes, so a second bike collider does not pay or save again.
        if (other.gameObject.tag == "MotorcycleM" && !finished)
        {
            // The level number passed in is the x position of the current level object, such as 6
            // for the rules under currentLevel == 6.
            FinishStarSystem(_curLevel.transform.position.x);
            // Set before FinishFunc runs, so any further trigger entries from other bike colliders
            // are ignored from here on.
            finished = true;
            FinishFunc();
        }
    }

    /// <summary>
    /// Freezes the bike, starts the finish effects, opens the results panel and hands off to
    /// starsFunc. It expects _inputManginstance to carry an AccordController and _lvComp to carry
    /// an Animator.
    /// </summary>
    private void FinishFunc()
    { 
   
        // The streak goes up by one on every finish. Starting from the 0 seeded in Start, the
        // third finish stores 3, which is the exact value Achievements checks for Invincible.
        int streakEarned = PlayerPrefs.GetInt("streak");
        streakEarned = streakEarned + 1;
        PlayerPrefs.SetInt("streak", streakEarned);
        // Saved at once so the new streak persists even if the coroutine below never completes.
        PlayerPrefs.Save();
        // Disabling the controller stops player input, and zeroing both wheels' angular velocity
        // stops them spinning on under the results panel.
        _inputManginstance.GetComponent<AccordController>().enabled = false;
        _inputManginstance.GetComponent<AccordController>().rearWheel.angularVelocity = Vector3.zero;
        _inputManginstance.GetComponent<AccordController>().frontWheel.angularVelocity = Vector3.zero;
        _tmins.timeDisplaying = false;
        foreach (ParticleSystem pp in psystemsEnd)
        {
            pp.Play();
        }

        // Burnout smoke is stopped only when it is playing, so a finish with no burnout leaves
        // both systems untouched.
        if (_inputManginstance.GetComponent<AccordController>().tyreBurnoutSmokeFront.isPlaying)
        {
            _inputManginstance.GetComponent<AccordController>().tyreBurnoutSmokeFront.Stop();
        }
        if (_inputManginstance.GetComponent<AccordController>().tyreBurnoutSmokeRear.isPlaying)
        {
            _inputManginstance.GetComponent<AccordController>().tyreBurnoutSmokeRear.Stop();
        }

        // The panel background is shown and the lvComp animation bool is set before starsFunc
        // starts filling in the bonus numbers.
        PannelBG.SetActive(true);
        _lvComp.GetComponent<Animator>().SetBool("lvComp", true);
        // StartCoroutine runs starsFunc straight away up to its first yield. The unlock, the stats
        // save and the interstitial request in SaveStats therefore happen before the loop below
        // hides the panels.
        StartCoroutine(starsFunc());
        // Every entry is deactivated, including the three filled in by Update, so the gameplay UI
        // disappears behind the results panel.
        foreach (GameObject g in disablePannel)
        {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the results sequence over several frames. It first persists the unlock and the stats,
    /// then works out the bonus, waits 0.95 seconds, and counts up the life bonus, the star bonus
    /// and the total one after another. After that it reveals one star icon every 0.45 seconds and
    /// finally checks achievements.
    /// </summary>
    IEnumerator starsFunc()
    { 
        // A level whose x position is 20 writes no unlock key. Every other level number unlocks,
        // even on a zero-star finish.
        if (_curLevel.transform.position.x != 20)
        {
            UnlockNextLevel(starsEarned);
        }
        SaveStats(starsEarned);
        // Life bonus by remaining lives: 3 gives 1000, 2 gives 700, 1 gives 400, and any other
        // value keeps 0.
        int lifeBonus = 0;
        if (_lmins.lives == 3f)
        {
            lifeBonus = 1000;
        }
        else
        {
            if (_lmins.lives == 2f)
            {
                lifeBonus = 700;
            }
            else
            {
                if (_lmins.lives == 1f)
                {
                    lifeBonus = 400;
                }
            }
        }

        // Stars are worth 300 each. Two stars with two lives left gives 2 * 300 + 700 = 1300.
        cashBonuesEarned = starsEarned * 300 + lifeBonus;
        // The delay lets the level-complete animation play before the bonus panels receive their
        // targets.
        yield return new WaitForSeconds(0.95f);
        _lvCompBonus.tmb = lifeBonus;
        _achM.tmb = starsEarned * 300;
        // The total target is the sum of the two panel targets, matching cashBonuesEarned. For the
        // example above: 700 + 600 = 1300.
        _totB.tmb = _lvCompBonus.tmb + _achM.tmb;

        // With DoubleCoins at 0, half the total is added to "ca" now, so 1300 adds 650. At other
        // values nothing is added here, and the second half is paid by Update once DoubleCoins
        // reads 2.
        if (PlayerPrefs.GetInt("DoubleCoins") == 0)
        {
            PlayerPrefs.SetInt("ca", PlayerPrefs.GetInt("ca") + ((int)_totB.tmb / 2));
        }
        
        // The panels are started one at a time. Each loop yields a frame at a time until that
        // panel's counter reaches its target, so the next panel starts only after the previous one
        // has caught up. A counter that never reaches its target holds the coroutine here, and the
        // stars and achievements are never reached.
        _lvCompBonus.isActive = true;
        _lvCompBonus.gameObject.GetComponent<Animator>().SetBool("starTrig", true);
        while (_lvCompBonus.counter < _lvCompBonus.tmb)
        {
            yield return null;
        }
        _achM.isActive = true;
        _achM.gameObject.GetComponent<Animator>().SetBool("starTrig", true);
        while (_achM.counter < _achM.tmb)
        {
            yield return null;
        }
        _totB.isActiveA = true;
        _totB.gameObject.GetComponent<Animator>().SetBool("starTrig", true);
        while (_totB.counter < _totB.tmb)
        {
            yield return null;
        }

        

        // Star icon i sits at _lvComp child 0, its child 0, then child i, then that child's child
        // 0. The hierarchy must hold at least starsEarned slots. With 0 stars the loop is skipped
        // and achievements are checked straight away.
        for (int i = 0; i < starsEarned; i++)
        {
            GameObject starIcon = _lvComp.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            starIcon.SetActive(true);
            starIcon.GetComponent<Animator>().SetBool("starTrig", true);
            // The icons appear 0.45 seconds apart, so three stars take about 1.35 seconds before
            // achievements are checked.
            yield return new WaitForSeconds(0.45f);
        }
        Achievements();
    }

    /// <summary>
    /// Marks a level as unlocked by writing 1 under a key made from the current level's z position
    /// raised to the fourth power. Example: z of 3 gives 3 * 3 * 3 * 3 = 81, so key "81" is set.
    /// The z value is truncated to an int first, so 2.9 counts as 2 and writes "16". It writes
    /// whenever the star count is zero or more.
    /// </summary>
    public void UnlockNextLevel(float starsEarnedE)
    {
        if(starsEarnedE >= 0)
        {
            var levelIndex = (int)_curLevel.transform.position.z;
            var nextLevel = levelIndex * levelIndex * levelIndex * levelIndex;
            PlayerPrefs.SetInt(nextLevel.ToString(), 1);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Shows an interstitial, then stores the best time and best stars for this level and updates
    /// the star total of its world. The time key is the level's y position as text, and the stars
    /// key is y squared as text. A first save stores the run as it is. A repeat save keeps the
    /// lower time and higher stars and adds only the star gain to the world total. The world-two
    /// unlock check runs afterwards.
    /// </summary>
    public void SaveStats(float starsEarnedE)
    {
        // Requested before any saving, through a static instance that is expected to exist in the
        // scene.
        AdMobFinal.admob_AdsInstance.showInterstitialAd();
        Debug.Log("Save Stats Function Called");
        // Example: y of 4 gives time key "4" and stars key "16". A fractional y such as 2.5 gives
        // "2.5" and "6.25", so distinct y values are needed to keep the levels apart.
        var nameOfLevel = _curLevel.transform.position.y;
        Debug.Log(nameOfLevel);
        var bestTimeKey = nameOfLevel.ToString();
        var bestStarsKey = (nameOfLevel * nameOfLevel).ToString();

        // The time key decides between first save and repeat save. It is written together with the
        // stars key in the else branch, so both are expected to exist together.
        if (PlayerPrefs.HasKey(bestTimeKey))
        {
            Debug.Log("Desert checking not first save");
            // The lower time wins, stored as an int, so a run of 75.8 seconds stores 75. A slower
            // run leaves the stored best unchanged.
            if (PlayerPrefs.GetInt(bestTimeKey) > _tmins.internalTimer)
            {
                PlayerPrefs.SetInt(bestTimeKey, (int)_tmins.internalTimer);
            }

            // Stars only ever rise. extraStars is the gain over the stored best, so the world
            // totals grow by the improvement rather than by the full count. Example: a stored 1
            // and now 3 add 2; no gain adds 0.
            extraStars = 0;
            if (PlayerPrefs.GetInt(bestStarsKey) < starsEarnedE)
            {
                extraStars = (int)starsEarnedE - PlayerPrefs.GetInt(bestStarsKey);
                PlayerPrefs.SetInt(bestStarsKey, (int)starsEarnedE);
            }

            Debug.Log("Executed here");
            Debug.Log((int)_curLevel.transform.rotation.eulerAngles.x);
            // The world comes from the x rotation in degrees, truncated. Only worlds 1 and 3 keep
            // a star total here, and other angles update nothing.
            if ((int)_curLevel.transform.rotation.eulerAngles.x == 1)
            {
                // A level with a saved best but no world-one total yet seeds the total with this
                // run's full star count.
                if (PlayerPrefs.HasKey("wones"))
                {
                    PlayerPrefs.SetInt("wones", PlayerPrefs.GetInt("wones") + extraStars);
                    PlayerPrefs.Save();
                }
                else
                {
                    PlayerPrefs.SetInt("wones", (int)starsEarnedE);
                    PlayerPrefs.Save();
                }
            }
            if ((int)_curLevel.transform.rotation.eulerAngles.x == 3)
            {
                Debug.Log("Call to world three system");
                // The world-three total follows the same pattern: add the gain when the key
                // exists, otherwise seed it with this run's full count.
                if (PlayerPrefs.HasKey("wthrees"))
                {
                    Debug.Log("Block One Already have key called");
                    PlayerPrefs.SetInt("wthrees", PlayerPrefs.GetInt("wthrees") + extraStars);
                    PlayerPrefs.Save();
                }
                else
                {
                    Debug.Log(" No key , creation on called");
                    PlayerPrefs.SetInt("wthrees", (int)starsEarnedE);
                    PlayerPrefs.Save();
                }
            }
        }
        else
        {//If no key available
            // First clear of this level: both bests are written as they are, with no comparison.
            PlayerPrefs.SetInt(bestTimeKey, (int)_tmins.internalTimer);
            PlayerPrefs.SetInt(bestStarsKey, (int)starsEarnedE);
            // The full star count goes into the world total on a first clear, since nothing was
            // counted before. Example: wones at 10 plus a first clear with 2 stars gives 12.
            // GetInt returns 0 for a missing key, so this also creates the total.
            if ((int)_curLevel.transform.rotation.eulerAngles.x == 1)
            {
                // Adds the starsEarned field rather than the parameter. starsFunc passes that same
                // field, so the two values agree on this path.
                PlayerPrefs.SetInt("wones", PlayerPrefs.GetInt("wones") + starsEarned);
                PlayerPrefs.Save();
            }
            if ((int)_curLevel.transform.rotation.eulerAngles.x == 3)
            {
                Debug.Log("New level desert key called");
                PlayerPrefs.SetInt("wthrees", PlayerPrefs.GetInt("wthrees") + starsEarned);
                PlayerPrefs.Save();
            }
        }
        PlayerPrefs.Save();
        // World totals are final at this point, so the unlock check sees this run's stars.
        WorldUnlocKFunction();
    }

    /// <summary>
    /// Sets wtwo to 1 once the world-one star total reaches 15: a total of 14 leaves it unset,
    /// while 15 sets it. Later finishes rewrite the same 1.
    /// </summary>
    public void WorldUnlocKFunction()
    {
        if(PlayerPrefs.GetInt("wones") >= 15)
        {
            PlayerPrefs.SetInt("wtwo", 1);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Grades the run by level number. Most levels use three criteria, such as keeping all 3 lives,
    /// a time limit, air time or backflips. Meeting all three gives 3 stars, any two give 2, one
    /// gives 1, and none gives 0. Levels 1, 2 and 20 use their own two-criterion rules with a
    /// minimum of 1. A level number not listed leaves starsEarned unchanged.
    /// </summary>
    public void FinishStarSystem(float currentLevel)
    {
        // Air time and backflips are copied from the controller once, at grading, into fields that
        // stay visible after the run.
        maxAirTimeRecorded = _inputManginstance.GetComponent<AccordController>().maxAirTIme;
        backFlipCount = _inputManginstance.GetComponent<AccordController>().backfC;
        // Level 6 criteria: 3 lives, at least 1 backflip, and at least 3 seconds of air. Trace: 2
        // lives, 1 backflip and 3.4 seconds of air fail the first three tests, because each needs
        // 3 lives, then pass the backflip-and-air pair, giving 2.
        if (currentLevel == 6f)
        {
            if (_lmins.lives == 3f && backFlipCount >= 1f && maxAirTimeRecorded >= 3f)
            {
                starsEarned = 3;
            }
            else
            {
                if ((_lmins.lives == 3f) && (maxAirTimeRecorded >= 3f))
                {
                    starsEarned = 2;
                }
                else
                {
                    if ((_lmins.lives == 3f) && (backFlipCount >= 1f))
                    {
                        starsEarned = 2;
                    }
                    else
                    {
                        if ((backFlipCount >= 1f) && (maxAirTimeRecorded >= 3f))
                        {
                            starsEarned = 2;
                        }
                        else
                        {
                            if (_lmins.lives == 3f)
                            {
                                starsEarned = 1;
                            }
                            else
                            {
                                if (backFlipCount >= 1f)
                                {
                                    starsEarned = 1;
                                }
                                else
                                {
                                    if (maxAirTimeRecorded >= 3f)
                                    {
                                        starsEarned = 1;
                                    }
                                    else
                                    {
                                        starsEarned = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Level 7 criteria: 3 lives, a timer of at most 110, and at least 2 seconds of air.
            if (currentLevel == 7f)
            {
                if ((_lmins.lives == 3f) && ((int)_tmins.internalTimer <= 110) && (maxAirTimeRecorded >= 2f))
                {
                    starsEarned = 3;
                }
                else
                {
                    if ((_lmins.lives == 3f) && (maxAirTimeRecorded >= 2f))
                    {
                        starsEarned = 2;
                    }
                    else
                    {
                        if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 110f))
                        {
                            starsEarned = 2;
                        }
                        else
                        {
                            if ((_tmins.internalTimer <= 110f) && (maxAirTimeRecorded >= 2f))
                            {
                                starsEarned = 2;
                            }
                            else
                            {
                                if (_lmins.lives == 3f)
                                {
                                    starsEarned = 1;
                                }
                                else
                                {
                                    if (_tmins.internalTimer <= 110f)
                                    {
                                        starsEarned = 1;
                                    }
                                    else
                                    {
                                        if (maxAirTimeRecorded >= 2f)
                                        {
                                            starsEarned = 1;
                                        }
                                        else
                                        {
                                            starsEarned = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Level 8 criteria: 3 lives, a timer of at most 90, and at least 3 backflips.
                if (currentLevel == 8f)
                {
                    if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 90f) && (backFlipCount >= 3f))
                    {
                        starsEarned = 3;
                    }
                    else
                    {
                        if ((_lmins.lives == 3f) && (backFlipCount >= 3f))
                        {
                            starsEarned = 2;
                        }
                        else
                        {
                            if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 90f))
                            {
                                starsEarned = 2;
                            }
                            else
                            {
                                if ((_tmins.internalTimer <= 90f) && (backFlipCount >= 3f))
                                {
                                    starsEarned = 2;
                                }
                                else
                                {
                                    if (_lmins.lives == 3f)
                                    {
                                        starsEarned = 1;
                                    }
                                    else
                                    {
                                        if (_tmins.internalTimer <= 90f)
                                        {
                                            starsEarned = 1;
                                        }
                                        else
                                        {
                                            if (backFlipCount >= 3f)
                                            {
                                                starsEarned = 1;
                                            }
                                            else
                                            {
                                                starsEarned = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Level 17 criteria: 3 lives, a timer of at most 90, and at least 2 seconds of
                    // air.
                    if (currentLevel == 17f)
                    {
                        if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 90f) && (maxAirTimeRecorded >= 2f))
                        {
                            starsEarned = 3;
                        }
                        else
                        {
                            if ((_lmins.lives == 3f) && (maxAirTimeRecorded >= 2f))
                            {
                                starsEarned = 2;
                            }
                            else
                            {
                                if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 90f))
                                {
                                    starsEarned = 2;
                                }
                                else
                                {
                                    if ((_tmins.internalTimer <= 90f) && (maxAirTimeRecorded >= 2f))
                                    {
                                        starsEarned = 2;
                                    }
                                    else
                                    {
                                        if (_lmins.lives == 3f)
                                        {
                                            starsEarned = 1;
                                        }
                                        else
                                        {
                                            if (_tmins.internalTimer <= 90f)
                                            {
                                                starsEarned = 1;
                                            }
                                            else
                                            {
                                                if (maxAirTimeRecorded >= 2f)
                                                {
                                                    starsEarned = 1;
                                                }
                                                else
                                                {
                                                    starsEarned = 0;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Level 18 criteria: 3 lives, a timer of at most 60, and at least 3
                        // seconds of air.
                        if (currentLevel == 18f)
                        {
                            if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 60f) && (maxAirTimeRecorded >= 3f))
                            {
                                starsEarned = 3;
                            }
                            else
                            {
                                if ((_lmins.lives == 3f) && (maxAirTimeRecorded >= 3f))
                                {
                                    starsEarned = 2;
                                }
                                else
                                {
                                    if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 60f))
                                    {
                                        starsEarned = 2;
                                    }
                                    else
                                    {
                                        if ((_tmins.internalTimer <= 60f) && (maxAirTimeRecorded >= 3f))
                                        {
                                            starsEarned = 2;
                                        }
                                        else
                                        {
                                            if (_lmins.lives == 3f)
                                            {
                                                starsEarned = 1;
                                            }
                                            else
                                            {
                                                if (_tmins.internalTimer <= 60f)
                                                {
                                                    starsEarned = 1;
                                                }
                                                else
                                                {
                                                    if (maxAirTimeRecorded >= 3f)
                                                    {
                                                        starsEarned = 1;
                                                    }
                                                    else
                                                    {
                                                        starsEarned = 0;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Level 19 criteria: 3 lives, at least 2 backflips, and a timer of at
                            // most 120.
                            if (currentLevel == 19f)
                            {
                                if ((_lmins.lives == 3f) && (backFlipCount >= 2f) && (_tmins.internalTimer <= 120f))
                                {
                                    starsEarned = 3;
                                }
                                else
                                {
                                    if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 120f))
                                    {
                                        starsEarned = 2;
                                    }
                                    else
                                    {
                                        if ((_lmins.lives == 3f) && (backFlipCount >= 2f))
                                        {
                                            starsEarned = 2;
                                        }
                                        else
                                        {
                                            if ((backFlipCount >= 2f) && (_tmins.internalTimer <= 120f))
                                            {
                                                starsEarned = 2;
                                            }
                                            else
                                            {
                                                if (_lmins.lives == 3f)
                                                {
                                                    starsEarned = 1;
                                                }
                                                else
                                                {
                                                    if (backFlipCount >= 2f)
                                                    {
                                                        starsEarned = 1;
                                                    }
                                                    else
                                                    {
                                                        if (_tmins.internalTimer <= 120f)
                                                        {
                                                            starsEarned = 1;
                                                        }
                                                        else
                                                        {
                                                            starsEarned = 0;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Level 20: 3 lives and a timer of at most 60 give 3 stars, either
                                // one alone gives 2, and finishing gives at least 1.
                                if (currentLevel == 20f)
                                {
                                    if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 60f))
                                    {
                                        starsEarned = 3;
                                    }
                                    else
                                    {
                                        if (_tmins.internalTimer <= 60f)
                                        {
                                            starsEarned = 2;
                                        }
                                        else
                                        {
                                            if (_lmins.lives == 3f)
                                            {
                                                starsEarned = 2;
                                            }
                                            else
                                            {
                                                starsEarned = 1;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Level 1: at least one backflip with 3 lives gives 3 stars,
                                    // either one alone gives 2, and finishing gives at least 1.
                                    if (currentLevel == 1f)
                                    {
                                        if ((backFlipCount >= 1f) && (_lmins.lives == 3f))
                                        {
                                            starsEarned = 3;
                                        }
                                        else
                                        {
                                            if (_lmins.lives == 3f)
                                            {
                                                starsEarned = 2;
                                            }
                                            else
                                            {
                                                if (backFlipCount >= 1f)
                                                {
                                                    starsEarned = 2;
                                                }
                                                else
                                                {
                                                    starsEarned = 1;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Level 2: at least one backflip with a timer of at most
                                        // 90 gives 3 stars, whatever the lives. Otherwise 3 lives
                                        // or the time alone gives 2, and anything else gives 1. A
                                        // backflip alone with lives lost and a slow time therefore
                                        // earns 1.
                                        if (currentLevel == 2f)
                                        {
                                            if ((backFlipCount >= 1f) && (_tmins.internalTimer <= 90f))
                                            {
                                                starsEarned = 3;
                                            }
                                            else
                                            {
                                                if (_lmins.lives == 3f)
                                                {
                                                    starsEarned = 2;
                                                }
                                                else
                                                {
                                                    if (_tmins.internalTimer <= 90f)
                                                    {
                                                        starsEarned = 2;
                                                    }
                                                    else
                                                    {
                                                        starsEarned = 1;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Level 3 criteria: 3 lives, at least 1 backflip, and
                                            // a timer of at most 80.
                                            if (currentLevel == 3f)
                                            {
                                                if ((_lmins.lives == 3f) && (backFlipCount >= 1f) && (_tmins.internalTimer <= 80f))
                                                {
                                                    starsEarned = 3;
                                                }
                                                else
                                                {
                                                    if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 80f))
                                                    {
                                                        starsEarned = 2;
                                                    }
                                                    else
                                                    {
                                                        if ((_lmins.lives == 3f) && (backFlipCount >= 1f))
                                                        {
                                                            starsEarned = 2;
                                                        }
                                                        else
                                                        {
                                                            if ((backFlipCount >= 1f) && (_tmins.internalTimer <= 80f))
                                                            {
                                                                starsEarned = 2;
                                                            }
                                                            else
                                                            {
                                                                if (_lmins.lives == 3f)
                                                                {
                                                                    starsEarned = 1;
                                                                }
                                                                else
                                                                {
                                                                    if (backFlipCount >= 1f)
                                                                    {
                                                                        starsEarned = 1;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (_tmins.internalTimer <= 80f)
                                                                        {
                                                                            starsEarned = 1;
                                                                        }
                                                                        else
                                                                        {
                                                                            starsEarned = 0;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Level 4 criteria: 3 lives, at least 2 backflips,
                                                // and a timer of at most 50.
                                                if (currentLevel == 4f)
                                                {
                                                    if ((_lmins.lives == 3f) && (backFlipCount >= 2f) && (_tmins.internalTimer <= 50f))
                                                    {
                                                        starsEarned = 3;
                                                    }
                                                    else
                                                    {
                                                        if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 50f))
                                                        {
                                                            starsEarned = 2;
                                                        }
                                                        else
                                                        {
                                                            if ((_lmins.lives == 3f) && (backFlipCount >= 2f))
                                                            {
                                                                starsEarned = 2;
                                                            }
                                                            else
                                                            {
                                                                if ((backFlipCount >= 2f) && (_tmins.internalTimer <= 50f))
                                                                {
                                                                    starsEarned = 2;
                                                                }
                                                                else
                                                                {
                                                                    if (_lmins.lives == 3f)
                                                                    {
                                                                        starsEarned = 1;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (backFlipCount >= 2f)
                                                                        {
                                                                            starsEarned = 1;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (_tmins.internalTimer <= 50f)
                                                                            {
                                                                                starsEarned = 1;
                                                                            }
                                                                            else
                                                                            {
                                                                                starsEarned = 0;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Level 5 criteria: 3 lives, a timer of at most 60,
                                                    // and at least 2 seconds of air.
                                                    if (currentLevel == 5f)
                                                    {
                                                        if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 60f) && (maxAirTimeRecorded >= 2f))
                                                        {
                                                            starsEarned = 3;
                                                        }
                                                        else
                                                        {
                                                            if ((_lmins.lives == 3f) && (maxAirTimeRecorded >= 2f))
                                                            {
                                                                starsEarned = 2;
                                                            }
                                                            else
                                                            {
                                                                if ((_lmins.lives == 3f) && (_tmins.internalTimer <= 60f))
                                                                {
                                                                    starsEarned = 2;
                                                                }
                                                                else
                                                                {
                                                                    if ((_tmins.internalTimer <= 60f) && (maxAirTimeRecorded >= 2f))
                                                                    {
                                                                        starsEarned = 2;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (_lmins.lives == 3f)
                                                                        {
                                                                            starsEarned = 1;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (_tmins.internalTimer <= 60f)
                                                                            {
                                                                                starsEarned = 1;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (maxAirTimeRecorded >= 2f)
                                                                                {
                                                                                    starsEarned = 1;
                                                                                }
                                                                                else
                                                                                {
                                                                                    starsEarned = 0;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks saved progress against each achievement and reports it to the Social API at 100
    /// percent. Each check runs only when its local flag key is absent, and only while the local
    /// user is authenticated. A signed-out finish records nothing, so the same achievement is
    /// checked again on the next finish. The callback writes the flag whatever success reports.
    /// </summary>
    public void Achievements()
    {
        // The numeric key is passed as text and has the same form as the fourth-power unlock keys
        // that UnlockNextLevel writes. For comparison, position z of 3 produces "81", the key
        // checked for EasyRide.
        if(PlayerPrefs.HasKey(28561.ToString()) && !PlayerPrefs.HasKey("KeenRider"))
        {
            if (Social.localUser.authenticated == true)
            {
                // The flag key is written inside the callback, so it exists only after the
                // platform has answered the report.
                Social.ReportProgress("ACHIEVEMENT_KEEN_RIDER_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("KeenRider", 1);
                    PlayerPrefs.Save();
                });
            }
        }
        if (PlayerPrefs.HasKey(130321.ToString()) && !PlayerPrefs.HasKey("NailedIt"))
        {
            if (Social.localUser.authenticated == true)
            {
                Social.ReportProgress("ACHIEVEMENT_NAILED_IT_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("NailedIt", 1);
                    PlayerPrefs.Save();
                });
            }
        }
        // Matches a streak of exactly 3, so a stored streak of 4 or more does not qualify here.
        if (PlayerPrefs.GetInt("streak") == 3 && !PlayerPrefs.HasKey("Invincible"))
        {
            if (Social.localUser.authenticated == true)
            {
                Social.ReportProgress("ACHIEVEMENT_INVINCIBLE_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("Invincible", 1);
                    PlayerPrefs.Save();
                });
            }
        }
        if (PlayerPrefs.HasKey(81.ToString()) && !PlayerPrefs.HasKey("EasyRide"))
        {
            if (Social.localUser.authenticated == true)
            {
                Social.ReportProgress("ACHIEVEMENT_EASY_RIDE_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("EasyRide", 1);
                    PlayerPrefs.Save();
                });
            }
        }
        // wtwo is the key WorldUnlocKFunction writes once world one holds 15 stars.
        if (PlayerPrefs.HasKey("wtwo") && !PlayerPrefs.HasKey("Daring"))
        {
            if (Social.localUser.authenticated == true)
            {
                Social.ReportProgress("ACHIEVEMENT_DARING_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("Daring", 1);
                    PlayerPrefs.Save();
                });
            }
        }
        if (PlayerPrefs.HasKey("wthree") && !PlayerPrefs.HasKey("ExpertRider"))
        {
            if (Social.localUser.authenticated == true)
            {

                Social.ReportProgress("ACHIEVEMENT_EXPERT_RIDER_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("ExpertRider", 1);
                    PlayerPrefs.Save();
                });
            }
        }
        if (PlayerPrefs.HasKey("53") && !PlayerPrefs.HasKey("Thriller"))
        {
            if (Social.localUser.authenticated == true)
            {
                Social.ReportProgress("ACHIEVEMENT_THRILLER_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("Thriller", 1);
                    PlayerPrefs.Save();
                });
            }
        }
        // The coin thresholds are checked independently, so a total of 10000 or more can report
        // both Jackpot and CoinedIt on the same finish.
        if (PlayerPrefs.GetInt("ca") >= 10000 && !PlayerPrefs.HasKey("Jackpot"))
        {
            if (Social.localUser.authenticated == true)
            {
                Social.ReportProgress("ACHIEVEMENT_JACKPOT_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("Jackpot", 1);
                    PlayerPrefs.Save();
                });
            }
        }
        // A total from 5000 up to 9999 qualifies only for CoinedIt. For example, 6200 reports
        // CoinedIt and skips Jackpot.
        if (PlayerPrefs.GetInt("ca") >= 5000 && !PlayerPrefs.HasKey("CoinedIt"))
        {
            if (Social.localUser.authenticated == true)
            {
                Social.ReportProgress("ACHIEVEMENT_COINED_IT_ID", 100.0f, (bool success) => {
                    PlayerPrefs.SetInt("CoinedIt", 1);
                    PlayerPrefs.Save();
                });
            }
        }
    }
}
