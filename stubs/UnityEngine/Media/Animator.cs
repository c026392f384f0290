// Stand-in for UnityEngine.Animator (the Unity engine is not available here): there is no
// controller nor clip; the parameters are kept. In place of the missing clips, the start program
// gives an Animator the events its clip would fire (AddClipEvent): when the trigger is set, after
// the delay in game time (times speed), the method is called on the Animator's object, as the
// engine calls an animation event.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        struct ClipEvent
        {
            public int trigger;
            public float delay;
            public string method;
        }

        class Pending
        {
            public Animator animator;
            public string method;
            public float remaining;
        }

        static readonly List<Pending> pending = new List<Pending>();

        [SerializeField] List<ClipEvent> m_ClipEvents = new List<ClipEvent>();
        [NonSerialized] readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        public float speed = 1f;

        static Animator()
        {
            EngineLoop.onUpdate += Tick;
            EngineLoop.onReset += pending.Clear;
        }

        /// <summary>A fixed hash of the name (FNV-1a), the same on every run.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash ^= c;
                hash *= 16777619;
            }
            return (int)hash;
        }

        /// <summary>
        /// Not a Unity API: the start program says what the Animator's missing clip does: when the
        /// trigger is set, the clip fires the animation event method after delay seconds.
        /// </summary>
        public void AddClipEvent(string trigger, float delay, string method)
        {
            m_ClipEvents.Add(new ClipEvent { trigger = StringToHash(trigger), delay = delay, method = method });
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        /// <summary>Starts the clip events of the trigger; an Animator that is not active and enabled plays nothing.</summary>
        public void SetTrigger(int id)
        {
            if (!isActiveAndEnabled) return;
            foreach (var e in m_ClipEvents)
                if (e.trigger == id) pending.Add(new Pending { animator = this, method = e.method, remaining = e.delay });
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }

        public bool GetBool(string name) { return m_Bools.TryGetValue(StringToHash(name), out bool value) && value; }

        /// <summary>Pending events advance on game time while their Animator is active and enabled; they are dropped when it stops being so (the engine resets it).</summary>
        static void Tick()
        {
            foreach (var p in pending.ToArray())
            {
                if (!p.animator.isActiveAndEnabled || p.animator.isDestroyed)
                {
                    pending.Remove(p);
                    continue;
                }
                p.remaining -= Time.deltaTime * p.animator.speed;
                if (p.remaining > 0f) continue;
                pending.Remove(p);
                Fire(p.animator, p.method);
            }
        }

        /// <summary>Calls the method on every MonoBehaviour of the object that has it (with no argument, or its parameter's empty value).</summary>
        static void Fire(Animator animator, string method)
        {
            bool received = false;
            foreach (var c in animator.gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.isDestroyed) continue;
                if (EngineLoop.FindMethod(mb.GetType(), method, 0) != null)
                    EngineLoop.SendMessage(mb, method);
                else if (EngineLoop.FindMethod(mb.GetType(), method, 1) is System.Reflection.MethodInfo m)
                {
                    Type t = m.GetParameters()[0].ParameterType;
                    EngineLoop.SendMessage(mb, method, t == typeof(string) ? "" : t.IsValueType ? Activator.CreateInstance(t) : null);
                }
                else continue;
                received = true;
            }
            if (!received)
                Debug.LogError("'" + animator.name + "' AnimationEvent '" + method + "' has no receiver! Are you missing a component?");
        }
    }
}
