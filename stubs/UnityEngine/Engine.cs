// Stand-in for the Unity engine's player loop: Awake, Start and Update called by name as Unity
// does (Update only while the object is active), and coroutines that wait on WaitForSeconds.
// The example and the tests call Step() for each frame; Clear() drops the loaded scene.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30;
        public static float time;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();

        public static void Clear()
        {
            behaviours.Clear();
            routines.Clear();
            time = 0;
        }

        internal static void Register(MonoBehaviour b)
        {
            b.awoken = b.started = false;
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy)
                Awake(b);
        }

        public static void Step()
        {
            time += FrameTime;
            var live = behaviours.FindAll(b => b.gameObject.activeInHierarchy);
            foreach (var b in live)
            {
                Awake(b);
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in live)
            {
                if (b.gameObject.activeInHierarchy)
                    Call(b, "Update");
            }
            foreach (var r in routines.ToArray())
            {
                // Unity stops a behaviour's coroutines when its object is deactivated. This stub
                // keeps them and resumes them once the owner is active again.
                if (r.resumeAt <= time && r.owner.gameObject.activeInHierarchy)
                    Resume(r);
            }
            Input.EndFrame();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            var wait = r.body.Current as WaitForSeconds;
            r.resumeAt = time + (wait == null ? 0 : wait.seconds);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken)
                return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static void Call(MonoBehaviour b, string method)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            try
            {
                if (m != null)
                    m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception from Awake, Start or Update leaves Step here. Unity would instead
                // log it and go on with the other behaviours.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
