// Stand-in for the frame loop that Unity runs, the one part here that is not Unity's API. The
// example and the tests drive it: Frame runs one frame, Run a span of simulated time, and Reset
// clears the scene and every stand-in's state.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public float resumeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            var behaviours = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            // Every new behaviour gets its Start before any Update of the frame.
            foreach (MonoBehaviour b in behaviours.Where(b => Runs(b) && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => Runs(b) && b.started))
            {
                Call(b, "Update");
            }
            foreach (Routine r in invokes.Where(r => r.resumeAt <= Time.time).ToList())
            {
                invokes.Remove(r);
                if (r.owner)
                {
                    Call(r.owner, r.method);
                }
            }
            // A coroutine that waited on null goes on in the next frame, one on WaitForSeconds once
            // its time is up.
            foreach (Routine r in routines.Where(r => r.frame < frameCount && r.resumeAt <= Time.time).ToList())
            {
                routines.Remove(r);
                if (r.owner)
                {
                    Resume(r);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds / Time.deltaTime); i++)
            {
                Frame();
            }
        }

        public static void Reset()
        {
            objects.ToList().ForEach(g => g.Destroy());
            invokes.Clear();
            routines.Clear();
            frameCount = 0;
            Time.time = 0f;
            PlayerPrefs.values = null;
            Social.localUser = new SocialPlatforms.LocalUser();
            Social.reported.Clear();
            Advertisement.initialized = false;
            Advertisement.videoAvailable = true;
            Advertisement.nextResult = ShowResult.Finished;
            InterstitialAd.shown = 0;
        }

        static bool Runs(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        // Runs the coroutine up to its next yield and keeps it until that wait is over.
        internal static void Resume(Routine r)
        {
            if (r.body.MoveNext())
            {
                r.frame = frameCount;
                r.resumeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                routines.Add(r);
            }
        }

        // Unity finds its messages by name, private or not; a method with one parameter gets the value.
        internal static object Call(object target, string name, object value = null)
        {
            MethodInfo m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return null;
            }
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}
