/*
 * Tests for ApplicationTrace that check which files it writes to. Each test runs inside
 * ProgramDomain.RunFresh and points the shared "FileLog" listener of the trace source named by
 * Constant.ASSEMBLY_NAME at a new temp folder. It then writes and closes through ApplicationTrace
 * and inspects the log files it finds there. The tests call Close between writes so that the next
 * Write opens the log again, which is when size rotation and old-file cleanup are expected to
 * happen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using FaxReply.App_Code;
using FaxReply.Trace;
using Microsoft.VisualBasic.Logging;
using Xunit;

namespace FaxReply.Tests
{
    /// <summary>
    /// ApplicationTrace のテスト。ApplicationTrace の状態は AppDomain ごとのため、テストごとに新しい AppDomain で実行します。
    /// </summary>
    public class TraceTests
    {
        /// <summary>
        /// 構成の共有リスナー FileLog の出力先を新しい一時フォルダーにします。
        /// (Mono の FileLogTraceListener は構成の Location・CustomLocation・BaseFileName を反映しないため、ここで設定する)
        /// </summary>
        private static FileLogTraceListener PointLogAtNewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FaxReplyLog" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            var listener = (FileLogTraceListener)new TraceSource(Constant.ASSEMBLY_NAME).Listeners["FileLog"];
            listener.Location = LogFileLocation.Custom;
            // The trailing separator is required because LogPath joins CustomLocation and the file
            // name by plain string concatenation.
            listener.CustomLocation = folder + Path.DirectorySeparatorChar;
            listener.BaseFileName = "FaxReply";
            return listener;
        }

        private static string LogPath(FileLogTraceListener log, string suffix)
        {
            // For example, suffix "" gives <folder>/FaxReply.log and suffix "20000101000001" gives
            // <folder>/FaxReply20000101000001.log.
            return log.CustomLocation + log.BaseFileName + suffix + ".log";
        }

        [Fact]
        public void Write_GoesToConfiguredFileLogWithBeginBannerOnce()
        {
            ProgramDomain.RunFresh(() =>
            {
                FileLogTraceListener log = PointLogAtNewFolder();

                ApplicationTrace.Write("first entry");
                ApplicationTrace.Write(TraceEventType.Error, "second entry");
                ApplicationTrace.Close();

                string text = File.ReadAllText(LogPath(log, ""));
                Assert.Contains("first entry", text);
                Assert.Contains("second entry", text);
                // Two writes under one open should produce exactly one begin banner, not one per
                // entry.
                Assert.Single(Regex.Matches(text, "B e g i n   T r a c e"));
                // Cleanup runs inside the fresh domain, after Close has released the file.
                Directory.Delete(log.CustomLocation, true);
            });
        }

        [Fact]
        public void OpeningTrace_RenamesLogOver519168BytesWithTimeStamp()
        {
            ProgramDomain.RunFresh(() =>
            {
                FileLogTraceListener log = PointLogAtNewFolder();
                string current = LogPath(log, "");

                // ちょうど上限のログはそのまま使う
                File.WriteAllText(current, new string('x', 519168));
                ApplicationTrace.Write("kept");
                // After this write the file holds more than 519168 bytes, so the next open should
                // rotate it.
                ApplicationTrace.Close();
                Assert.Single(Directory.GetFiles(log.CustomLocation));

                // 上限を超えたログは日時付きの名前に変え、新しいログに書く
                ApplicationTrace.Write("renamed");
                ApplicationTrace.Close();
                // The predicate skips the current log, so Assert.Single returns the one rotated
                // file.
                string renamed = Assert.Single(Directory.GetFiles(log.CustomLocation), path => path != current);
                // The rotated name carries a 14-digit time stamp in place of a suffix.
                Assert.Matches(@"FaxReply\d{14}\.log$", renamed);
                Assert.Contains("kept", File.ReadAllText(renamed));
                string text = File.ReadAllText(current);
                Assert.Contains("renamed", text);
                Assert.DoesNotContain("kept", text);
                Directory.Delete(log.CustomLocation, true);
            });
        }

        [Fact]
        public void OpeningTrace_DeletesOldestLogsWhenMoreThanFive()
        {
            ProgramDomain.RunFresh(() =>
            {
                FileLogTraceListener log = PointLogAtNewFolder();
                File.WriteAllText(LogPath(log, ""), "current");
                // This creates six dated logs from FaxReply20000101000001.log to
                // FaxReply20000101000006.log next to the current one. The oldest stamp should be
                // deleted and the newest kept.
                for (int i = 1; i <= 6; i++)
                {
                    File.WriteAllText(LogPath(log, "2000010100000" + i), "old");
                }

                ApplicationTrace.Write("entry");
                ApplicationTrace.Close();

                Assert.False(File.Exists(LogPath(log, "20000101000001")));
                Assert.True(File.Exists(LogPath(log, "20000101000006")));
                Assert.Contains("entry", File.ReadAllText(LogPath(log, "")));
                Directory.Delete(log.CustomLocation, true);
            });
        }
    }
}
