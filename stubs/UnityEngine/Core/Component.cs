// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (headless): lifecycle state, coroutines, Invoke, messages.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();

        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(go, methodName, new object[0], options, false);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && go.live && go.activeInHierarchy && b.awoken)
                {
                    if (value) Engine.Enable(b);
                    else Engine.Disable(b);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        /// <summary>Runs the routine to its first yield now, then on the engine's frames; null (with an error) if the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyed || !go.live || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopAllCoroutines() => Coroutines.StopAll(this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        /// <summary>A repeatRate of 0 calls once, as in Unity.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Coroutines.invokes.Add(new Coroutines.Invocation { owner = this, method = methodName, at = Time.now + time, rate = repeatRate });
    }
}
