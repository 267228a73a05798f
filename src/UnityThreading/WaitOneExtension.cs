/*
 * Extension methods that wait on a ManualResetEvent for milliseconds or a TimeSpan, returning
 * whether it was signaled.
 */
using System;
using System.Threading;

namespace UnityThreading {
  public static class WaitOneExtension {
    public static Boolean InterWaitOne(this ManualResetEvent that, int ms) {
      return that.WaitOne (ms);
    }

    public static Boolean InterWaitOne(this ManualResetEvent that, TimeSpan duration) {
      return that.WaitOne (duration);
    }
  }
}
