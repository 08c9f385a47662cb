// Stand-in for the Unity engine: the part a host drives. It keeps the loaded scene's objects,
// runs Awake, Start and Update on the scripts of active objects, steps coroutines in game time,
// holds the keys pressed for one frame and delivers trigger contacts. No rendering, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string sceneName;
        internal static string pendingScene;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static double time;
        private static long frameCount;

        internal class Coroutine
        {
            public IEnumerator routine;
            public double resumeTime;
            public long resumeFrame;
        }

        /// <summary>
        /// One frame: a scene asked for by LoadScene replaces the current one, then Awake, Start
        /// and Update run on the scripts of active objects, then waiting coroutines go on.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            if (pendingScene != null)
            {
                sceneName = pendingScene;
                pendingScene = null;
                objects.Clear();
                coroutines.Clear();
                if (SceneManager.registered.TryGetValue(sceneName, out var build))
                {
                    build();
                }
                else
                {
                    Debug.Log("Scene '" + sceneName + "' is not registered: the scene is empty");
                }
            }
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frameCount++;

            var scripts = Scripts();
            foreach (var script in scripts)
            {
                if (script.gameObject.activeInHierarchy && !script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            }
            foreach (var script in scripts)
            {
                if (script.gameObject.activeInHierarchy && script.enabled && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (var script in scripts)
            {
                if (script.gameObject.activeInHierarchy && script.enabled && script.started)
                {
                    Call(script, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (frameCount >= coroutine.resumeFrame && time >= coroutine.resumeTime)
                {
                    Resume(coroutine);
                }
            }
            keysDown.Clear();
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>
        /// The host reports that collider touches (enter) or leaves (exit) other: the scripts on
        /// collider's object get OnTriggerEnter2D or OnTriggerExit2D with other.
        /// </summary>
        public static void Touch(Collider2D collider, Collider2D other, bool enter)
        {
            foreach (var component in collider.gameObject.components.ToArray())
            {
                if (component is MonoBehaviour script)
                {
                    Call(script, enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", other);
                }
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds game time.
        /// </summary>
        internal static void Resume(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeTime = time + (wait != null ? wait.seconds : 0);
            coroutine.resumeFrame = frameCount + 1;
            coroutines.Add(coroutine);
        }

        private static List<MonoBehaviour> Scripts()
        {
            var scripts = new List<MonoBehaviour>();
            foreach (var obj in objects.ToArray())
            {
                foreach (var component in obj.components)
                {
                    if (component is MonoBehaviour script)
                    {
                        scripts.Add(script);
                    }
                }
            }
            return scripts;
        }

        private static void Call(MonoBehaviour script, string message, params object[] args)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
