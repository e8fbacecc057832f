/*
 * Polls a condition every 20 ms until it holds or time runs out, then asserts it.
 */
using System;
using System.Threading;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    public static class Wait
    {
        public static void Until(Func<bool> done, int milliseconds = 8000)
        {
            for (int i = 0; i < milliseconds / 20 && !done(); i++)
                Thread.Sleep(20);
            Assert.True(done());
        }
    }
}
