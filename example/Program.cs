// The start: does Unity's part for one level, then prints what the scripts did.
// dotnet run --project example -- [level] [lives] [seconds] [backflips] [airSeconds] [world] [double]
using System;
using System.Globalization;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

string[] given = { "1", "3", "60", "1", "2", "1", "0" };
args.CopyTo(given, 0);
int[] whole = Array.ConvertAll(given, s => (int)float.Parse(s, CultureInfo.InvariantCulture));
var scene = new LevelScene(whole[0], whole[1], whole[5]);

// A level starts anew, and the player is signed in.
PlayerPrefs.SetInt("DoubleCoins", 0);
Social.localUser.Authenticate(success => { });
scene.Ride(float.Parse(given[2], CultureInfo.InvariantCulture), whole[3], float.Parse(given[4], CultureInfo.InvariantCulture));
scene.Finish();
if (whole[6] == 1)
{
    // As the level-complete panel's double-coins button does.
    PlayerPrefs.SetInt("DoubleCoins", 2);
    Engine.Frame();
}
scene.freeCash.GetComponent<Button>().onClick.Invoke();
Engine.Run(1f);

// Unity saves PlayerPrefs as the app quits.
PlayerPrefs.Save();
Console.WriteLine("starsEarned=" + scene.finish.starsEarned);
foreach (string line in File.ReadAllLines(PlayerPrefs.path))
{
    Console.WriteLine(line);
}
foreach (var report in Social.reported)
{
    Console.WriteLine("achievement=" + report.id);
}
Console.WriteLine("interstitialsShown=" + InterstitialAd.shown);
