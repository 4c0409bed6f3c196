/*
 * Measures how long an action takes. It raises process and thread priority, calls the action once
 * to warm up and forces garbage collection. It then returns the total milliseconds for
 * `iterations` further calls, not a per-call average.
 */
using System;
using System.Diagnostics;

namespace Assets.Assets.UnitySkidmarks
{
    public class BenchMark
    {
        public static double Profile(string description, int iterations, Action func)
        {
            //Run at highest priority to minimize fluctuations caused by other processes/threads
            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Highest;

            // warm up 
            func();

            var watch = new Stopwatch();

            // clean up
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // The second collect reclaims objects released by the finalizers that just ran.
            GC.Collect();

            watch.Start();
            for (int i = 0; i < iterations; i++)
            {
                func();
            }

            watch.Stop();
            return watch.Elapsed.TotalMilliseconds;
        }
    }
}
