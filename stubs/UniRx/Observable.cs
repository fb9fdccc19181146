// Stand-in for UniRx's Observable: sources fed by the engine stand-in's frame loop and the operators the scripts chain.
// Where, Select and DistinctUntilChanged hand on to System.Reactive; Throttle counts game time (Time.time) frame by frame.
using System;
using System.Collections;
using System.Reactive;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        static FrameRunner runner;

        /// <summary>Sends Time.frameCount once a frame, after the Update calls, until disposed.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer =>
            {
                return OnEveryFrame(() => observer.OnNext(Time.frameCount));
            });
        }

        /// <summary>Calls body once a frame from the frame loop, each call guarded; returns the unhooking action.</summary>
        static Action OnEveryFrame(Action body)
        {
            Action tick = () =>
            {
                try { body(); }
                catch (Exception e) { Debug.LogException(e); }
            };
            PlayerLoop.Updated += tick;
            return () => PlayerLoop.Updated -= tick;
        }

        /// <summary>Runs the coroutine on a hidden runner object kept across scene loads; sends one Unit when it ends.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return Rx.Create<Unit>(observer =>
            {
                var cancel = new BooleanDisposable();
                Runner.StartCoroutine(Run(coroutine(), observer, cancel));
                return cancel;
            });
        }

        static IEnumerator Run(IEnumerator routine, IObserver<Unit> observer, BooleanDisposable cancel)
        {
            while (!cancel.IsDisposed)
            {
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }
                if (!more)
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    yield break;
                }
                yield return routine.Current;
            }
        }

        static FrameRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    var go = new GameObject("UniRxCoroutineRunner");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<FrameRunner>();
                }
                return runner;
            }
        }

        sealed class FrameRunner : MonoBehaviour { }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector)
        {
            return Rx.Select(source, selector);
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Rx.DistinctUntilChanged(source);
        }

        /// <summary>Sends a value once dueTime of game time has passed with no newer value; checked once a frame.</summary>
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Create<T>(observer =>
            {
                bool pending = false;
                T latest = default(T);
                float due = 0f;
                Action unhook = OnEveryFrame(() =>
                {
                    if (!pending || Time.time + 1e-6f < due) return;
                    pending = false;
                    observer.OnNext(latest);
                });
                var subscription = source.Subscribe(
                    x =>
                    {
                        latest = x;
                        pending = true;
                        due = Time.time + (float)dueTime.TotalSeconds;
                    },
                    observer.OnError,
                    () =>
                    {
                        if (pending) observer.OnNext(latest);
                        pending = false;
                        observer.OnCompleted();
                    });
                return () =>
                {
                    unhook();
                    subscription.Dispose();
                };
            });
        }
    }
}
