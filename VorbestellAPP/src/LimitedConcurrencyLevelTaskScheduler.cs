/*
 * Funnels tasks through one shared linked list guarded by a lock. A count of the thread-pool
 * workers that drain the list decides whether a newly queued task needs another worker.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VorbestellAPP
{
    /// <summary>
    /// Runs the queued tasks on the thread pool, at most maxDegreeOfParallelism of them at a time,
    /// in the order they were queued.
    /// </summary>
    public class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Task> tasks = new LinkedList<Task>();
        private readonly int maxDegreeOfParallelism;
        /// <summary>
        /// Counts the active workers. It changes only inside lock (tasks), together with the
        /// empty-list check, so no task can be left in the list with no worker to run it.
        /// </summary>
        private int running;

        public LimitedConcurrencyLevelTaskScheduler(int maxDegreeOfParallelism)
        {
            this.maxDegreeOfParallelism = maxDegreeOfParallelism;
        }

        public override int MaximumConcurrencyLevel => maxDegreeOfParallelism;

        protected override void QueueTask(Task task)
        {
            lock (tasks)
            {
                tasks.AddLast(task);
                // With a limit of 2 and three tasks queued, the first two start workers and the
                // third waits for whichever finishes first. A limit below 1 never starts a worker.
                if (running >= maxDegreeOfParallelism)
                    return;
                running++;
            }
            ThreadPool.UnsafeQueueUserWorkItem(_ => RunQueuedTasks(), null);
        }

        private void RunQueuedTasks()
        {
            while (true)
            {
                Task task;
                lock (tasks)
                {
                    if (tasks.Count == 0)
                    {
                        running--;
                        return;
                    }
                    task = tasks.First!.Value;
                    tasks.RemoveFirst();
                }
                TryExecuteTask(task);
            }
        }

        /// <summary>
        /// Refusing inline execution keeps every task on the workers, so a waiting thread cannot
        /// run one beyond the limit.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (tasks)
                return tasks.ToArray();
        }
    }
}
