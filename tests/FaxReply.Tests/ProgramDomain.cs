using System;
using System.IO;

namespace FaxReply.Tests
{
    /// <summary>
    /// FaxReply のコードを、プログラムと同じく基底フォルダーが区切り文字で終わる AppDomain で実行します。
    /// (Mono で xunit が作る AppDomain の BaseDirectory は区切り文字で終わらず、Constant のパスがずれるため)
    /// </summary>
    internal static class ProgramDomain
    {
        /// <summary>テストの間で共有する AppDomain (プログラムの 1 回の実行に当たる)</summary>
        private static readonly AppDomain Shared = Create();

        /// <summary>
        /// 共有の AppDomain で実行します。
        /// </summary>
        public static void Run(CrossAppDomainDelegate test)
        {
            Shared.DoCallBack(new Test(test).Invoke);
        }

        /// <summary>
        /// 静的な状態のない新しい AppDomain で実行します。
        /// </summary>
        public static void RunFresh(CrossAppDomainDelegate test)
        {
            AppDomain domain = Create();
            try
            {
                domain.DoCallBack(new Test(test).Invoke);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// xunit の失敗は AppDomain を越えられない (シリアル化できない) ため、内容を Exception に移して投げ直す
        /// </summary>
        [Serializable]
        private sealed class Test
        {
            private readonly CrossAppDomainDelegate _test;

            public Test(CrossAppDomainDelegate test)
            {
                _test = test;
            }

            public void Invoke()
            {
                try
                {
                    _test();
                }
                catch (Exception e)
                {
                    throw new Exception(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
                }
            }
        }

        private static AppDomain Create()
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            return AppDomain.CreateDomain("FaxReply", null, setup);
        }
    }
}
