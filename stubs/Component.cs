// Stands in for the Unity engine's Component, MonoBehaviour, ScriptableObject and coroutines; it is not the engine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        /// <summary>
        /// Runs the coroutine through at once, waiting out any AsyncOperation it yields.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is AsyncOperation operation)
                    operation.Wait();
                else if (routine.Current is IEnumerator inner)
                    StartCoroutine(inner);
            }
            return new Coroutine();
        }
    }

    public class Coroutine
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class WaitForEndOfFrame
    {
    }

    public class AsyncOperation
    {
        internal System.Threading.Tasks.Task task;
        public bool isDone => task.IsCompleted;
        internal void Wait() => task.Wait();
    }
}
