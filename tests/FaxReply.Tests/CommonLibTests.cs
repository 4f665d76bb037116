/*
 * Checks CommonLib.Utility helpers and ThreadBase directly in the runner's domain, without
 * ProgramDomain. xunit makes a new CommonLibUtilityTests for each test, so each test works in its
 * own temporary folder, which the constructor makes and Dispose removes with its contents.
 * ThreadBaseTests uses a subclass that signals when it starts and then blocks on the base's Event,
 * which keeps the thread alive until Stop.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;
using Utility = CommonLib.Utility;

namespace FaxReply.Tests
{
    /// <summary>
    /// CommonLib のファイル操作・パス・タイマー・エラーメッセージ・文字列のテスト
    /// </summary>
    public class CommonLibUtilityTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "CommonLibTests" + Guid.NewGuid().ToString("N"));

        public CommonLibUtilityTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void DeleteFilesInDir_DeletesMatchingFiles()
        {
            File.WriteAllText(Path.Combine(_dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(_dir, "b.txt"), "b");
            File.WriteAllText(Path.Combine(_dir, "c.log"), "c");

            Assert.True(Utility.DeleteFilesInDir(_dir, "*.txt"));
            Assert.Equal(new[] { Path.Combine(_dir, "c.log") }, Directory.GetFiles(_dir));
        }

        [Fact]
        public void FileChecksAndDeletes_FailWithoutThrowing()
        {
            string missing = Path.Combine(_dir, "missing.txt");

            // The folder is still empty, so this returns false, as do a missing folder and a blank
            // path; none of these calls throws.
            Assert.False(Utility.DeleteFilesInDir(_dir));
            Assert.False(Utility.DeleteFilesInDir(Path.Combine(_dir, "none")));
            Assert.False(Utility.DeleteFiles(" "));
            Assert.False(Utility.DeleteFile(missing));
            Assert.False(Utility.IsValidFile(missing));

            string path = Path.Combine(_dir, "kept.txt");
            Utility.MakeFile(path, "first", System.Text.Encoding.UTF8);
            // MakeFile on a file that already exists leaves it alone, so the file still reads
            // first.
            Utility.MakeFile(path, "second", System.Text.Encoding.UTF8);
            Assert.True(Utility.IsValidFile(path));
            Assert.Equal("first", File.ReadAllText(path));
        }

        [Fact]
        public void CorrectFolderPath_AddsTrailingBackslashOnce()
        {
            Assert.Equal(@"C:\temp\", Utility.CorrectFolderPath(@"C:\temp"));
            Assert.Equal(@"C:\temp\", Utility.CorrectFolderPath(@"C:\temp\"));
        }

        [Fact]
        public void StopTimer_ReturnsInnerThenOuterAndZeroWithoutTimer()
        {
            // Timers nest like a stack: the outer starts, 30 ms pass, then the inner starts. The
            // first StopTimer gives the inner, near zero, and the second gives the outer, at least
            // 30 ms. A third, with nothing running, gives zero.
            Utility.StartTimer();
            Thread.Sleep(30);
            Utility.StartTimer();
            TimeSpan inner = Utility.StopTimer();
            TimeSpan outer = Utility.StopTimer();

            Assert.True(outer >= TimeSpan.FromMilliseconds(30));
            Assert.True(inner < outer);
            Assert.Equal(TimeSpan.Zero, Utility.StopTimer());
        }

        [Fact]
        public void CreateErrorMessage_HeadsWithExtraMessageAndAddsStackTraceOfThrownException()
        {
            Exception thrown;
            // The exception is really thrown so that its StackTrace is filled in. The never-thrown
            // one below has none, and its message starts with Error Occurred. and has no stack
            // trace section.
            try
            {
                throw new InvalidOperationException("boom");
            }
            catch (Exception e)
            {
                thrown = e;
            }

            string withExtra = Utility.CreateErrorMessage(thrown, "extra");
            Assert.StartsWith("extra" + Environment.NewLine + "――――――――", withExtra);
            Assert.Contains("boom", withExtra);
            Assert.Contains("***** Stack Trace *****", withExtra);

            string neverThrown = Utility.CreateErrorMessage(new InvalidOperationException("quiet"));
            Assert.StartsWith("Error Occurred.", neverThrown);
            Assert.DoesNotContain("***** Stack Trace *****", neverThrown);
        }

        [Fact]
        public void ByteLengthsAndAngle()
        {
            // aあ counts as 3 bytes, 2 of them for あ, where UTF-8 would give 4. Split on CRLF or
            // LF, the longest line is あいう at 6 bytes. 350 + 20 degrees wraps to 10.
            Assert.Equal(3, Utility.GetByteLength("aあ"));
            Assert.Equal(6, Utility.GetMaxByteLengthOfLine("ab\r\nあいう\ncd"));
            Assert.Equal(10d, Utility.AddAngle(350d, 20d));
        }
    }

    /// <summary>
    /// ThreadBase の開始・停止・再始動のテスト
    /// </summary>
    public class ThreadBaseTests
    {
        private sealed class WaitingThread : CommonLib.ThreadBase
        {
            /// <summary>
            /// An AutoResetEvent resets after each successful wait, so the second Start must set it
            /// again.
            /// </summary>
            public readonly AutoResetEvent Ran = new AutoResetEvent(false);

            public int RunCount;

            public int RunThreadId;

            protected override void RunMethod()
            {
                RunThreadId = Thread.CurrentThread.ManagedThreadId;
                Interlocked.Increment(ref RunCount);
                Ran.Set();
                // Stop が Event をセットするまで待つ
                Event.WaitOne();
            }
        }

        [Fact]
        public void Start_RunsOnOwnThread_Stop_Joins_StartAgain_Reruns()
        {
            var thread = new WaitingThread();

            thread.Start();
            Assert.True(thread.Ran.WaitOne(5000));
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, thread.RunThreadId);
            Assert.True(thread.IsAlive);

            // IsAlive is false right after Stop returns, so Stop must release Event and wait for
            // the thread to end.
            thread.Stop();
            Assert.False(thread.IsAlive);

            thread.Start();
            Assert.True(thread.Ran.WaitOne(5000));
            Assert.Equal(2, thread.RunCount);

            thread.Stop();
            thread.Dispose();
        }
    }
}
