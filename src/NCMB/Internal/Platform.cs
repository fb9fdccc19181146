/*
 * Lets any thread queue actions that are later run in batches, one batch per frame, on whatever
 * thread iterates the RunLoop coroutine. RunOnMainThread appends under the write lock of a shared
 * ReaderWriterLockSlim. RunLoop then drains only the count present at the start of each pass and
 * yields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace NCMB.Internal
{
    internal class Platform
    {
        static readonly ReaderWriterLockSlim QueueLock = new ReaderWriterLockSlim();

        static readonly Queue<System.Action> Queue = new Queue<System.Action>();

        internal static void RunOnMainThread(System.Action action)
        {
            // This is true only when this thread already holds the write lock, as when an action
            // running inside RunLoop queues another. Entering again would throw, since
            // ReaderWriterLockSlim refuses recursive entry by default.
            if (QueueLock.IsWriteLockHeld)
            {
                Queue.Enqueue(action);
            }
            else
            {
                QueueLock.EnterWriteLock();
                try
                {
                    Queue.Enqueue(action);
                }
                finally
                {
                    QueueLock.ExitWriteLock();
                }
            }
        }

        internal static IEnumerator RunLoop()
        {
            while (true)
            {
                QueueLock.EnterUpgradeableReadLock();
                try
                {
                    // Only actions queued before this count was read run this pass; any they add
                    // wait for the next frame.
                    int count = Queue.Count;
                    if (count > 0)
                    {
                        QueueLock.EnterWriteLock();
                        try
                        {
                            while (count > 0)
                            {
                                try
                                {
                                    // An action that throws is dropped and the rest of the batch
                                    // still runs.
                                    Queue.Dequeue()();
                                }
                                catch (System.Exception)
                                {
                                }

                                count--;
                            }
                        }
                        finally
                        {
                            QueueLock.ExitWriteLock();
                        }
                    }
                }
                finally
                {
                    QueueLock.ExitUpgradeableReadLock();
                }

                yield return null;
            }
        }
    }
}
