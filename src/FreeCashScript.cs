/*
 * Shows a Unity rewarded video ad when the attached button is clicked, or briefly plays a toast
 * animation if no ad is ready. A finished ad adds 200 cash to the "ca" PlayerPrefs value and
 * refreshes the on-screen text. It reports an achievement at 5000 and another at 10000 for a
 * signed-in user. Start must run first to initialize ads, register the click listener and find the
 * animator.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class FreeCashScript : MonoBehaviour {

    public Text cashText;
    public Animator toastAnim;
    public bool testbool;


    string appID = "YOUR_UNITY_ADS_GAME_ID";

    // Use this for initialization
    void Start () {

        IntializeAds();
        gameObject.GetComponent<Button>().onClick.AddListener(() => FreecasClick());
        // This replaces any Animator assigned in the Inspector with the one on the second child,
        // so the object needs at least two children.
        toastAnim = transform.GetChild(1).GetComponent<Animator>();

    }
	
	// Update is called once per frame
	void Update () {
	}

    private void LateUpdate()
    {
        
    }

    //ALL FUNCTIONS

    public void FreecasClick() {
        Debug.Log("Show Rewarded Function called");
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
           
            Debug.Log("Is ready false");
            // Starts ToastMessage by name, which keeps the "toast" flag on for 0.55 seconds.
            StartCoroutine("ToastMessage");
        }
     
       
    }

    IEnumerator ToastMessage() {
            toastAnim.SetBool("toast", true);
        yield return new WaitForSeconds(0.55f);
        toastAnim.SetBool("toast", false);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a completed ad gives a reward. Skipped and failed results do nothing.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                RewardPlayer();
                break;
            case ShowResult.Skipped:

                break;
            case ShowResult.Failed:

                break;
        }
    }



    public void RewardPlayer()
    {
        // A missing key reads as 0, so the first reward stores 200.
        PlayerPrefs.SetInt("ca", PlayerPrefs.GetInt("ca") + 200);
        cashText.text = PlayerPrefs.GetInt("ca").ToString();
        // The flag is saved inside the callback whether or not the report succeeded, so each
        // achievement is reported at most once after the callback runs.
        if (PlayerPrefs.GetInt("ca") >= 10000 && !PlayerPrefs.HasKey("Jackpot") && Social.localUser.authenticated)
        {
            Social.ReportProgress("YOUR_JACKPOT_ACHIEVEMENT_ID", 100.0, (bool success) => {
                PlayerPrefs.SetInt("Jackpot", 1);
                PlayerPrefs.Save();
            });
        }

        if (PlayerPrefs.GetInt("ca") >= 5000 && !PlayerPrefs.HasKey("CoinedIt") && Social.localUser.authenticated)
        {
            Social.ReportProgress("YOUR_COINEDIT_ACHIEVEMENT_ID", 100.0, (bool success) => {
                PlayerPrefs.SetInt("CoinedIt", 1);
                PlayerPrefs.Save();
            });
        }

    }

    public void IntializeAds()
    {
        // False turns off test mode.
        Advertisement.Initialize(appID, false);

        
    }

    

}
