// Stand-in for Unity's UnityEngine.Events: the UnityAction delegates and the UnityEvent listener lists.
// Listeners are called in the order they were added; Invoke works on a snapshot, so a listener that adds or
// removes listeners changes the next Invoke, not the running one. An exception thrown by a listener goes to the
// caller of Invoke, as in Unity (the event system's ExecuteEvents catches and logs it).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>The listener list that every UnityEvent keeps. There are no inspector-wired (persistent) calls in
    /// the stand-in, so RemoveAllListeners empties the list.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> calls = new List<Delegate>();

        /// <summary>The component whose serialized field holds this event (stand-in bookkeeping, see Claim).</summary>
        [NonSerialized] internal object owner;

        protected UnityEventBase() { }

        public void RemoveAllListeners() { calls.Clear(); }

        protected void AddCall(Delegate call)
        {
            if (call == null) throw new ArgumentNullException("call");
            calls.Add(call);
        }

        /// <summary>Removes every registration of the delegate (same target and method), as Unity does.</summary>
        protected void RemoveCall(Delegate call)
        {
            if (call == null) return;
            calls.RemoveAll(c => c.Equals(call));
        }

        protected Delegate[] Snapshot() { return calls.ToArray(); }

        /// <summary>A fresh, empty event of the same type: what a copy made by Instantiate gets, since listeners
        /// added at run time are not serialized in Unity.</summary>
        internal UnityEventBase FreshCopy() { return (UnityEventBase)Activator.CreateInstance(GetType(), true); }

        /// <summary>Stand-in bookkeeping for components' serialized events. Instantiate copies a component's fields,
        /// so a clone would share its original's event object; the component that reads it first owns it and any
        /// other holder gets a fresh one. Returns the event the caller should keep.</summary>
        internal static T Claim<T>(ref T field, object holder) where T : UnityEventBase
        {
            if (field == null)
            {
                field = (T)Activator.CreateInstance(typeof(T), true);
                field.owner = holder;
            }
            else if (field.owner == null)
            {
                field.owner = holder;
            }
            else if (!ReferenceEquals(field.owner, holder))
            {
                field = (T)field.FreshCopy();
                field.owner = holder;
            }
            return field;
        }

        // Hooks for the engine core (stand-in only) -----------------------------------------------------------

        static readonly Dictionary<Type, FieldInfo[]> serializedEventFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Gives every serialized UnityEvent field of a new component that is still null a new event, as
        /// Unity's serializer does (so `public UnityEvent ClickEvent;` is never null). Serialized: public or
        /// [SerializeField], not static and not [NonSerialized]. For the core to call when it makes a component.</summary>
        internal static void InitializeSerializedEvents(object component)
        {
            if (component == null) return;
            FieldInfo[] fields;
            lock (serializedEventFields)
            {
                Type type = component.GetType();
                if (!serializedEventFields.TryGetValue(type, out fields))
                {
                    var found = new List<FieldInfo>();
                    for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && !f.FieldType.ContainsGenericParameters &&
                                !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
                                (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                                found.Add(f);
                    fields = found.ToArray();
                    serializedEventFields[type] = fields;
                }
            }
            foreach (var f in fields)
                if (f.GetValue(component) == null) f.SetValue(component, Activator.CreateInstance(f.FieldType, true));
        }

        /// <summary>What a copy made by Instantiate should hold for an event field of the original: a fresh event of
        /// the same type, since the listeners added at run time are not serialized in Unity. For the core's field copy.</summary>
        internal static UnityEventBase CopyForInstantiate(UnityEventBase original)
        {
            return original == null ? null : original.FreshCopy();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (var d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
