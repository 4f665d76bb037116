/*
 * Tests Configurator loading, wording lookup, CriticalError captions and messages, and DB
 * definition names. Each runs inside the shared ProgramDomain, so static state and base-folder
 * paths behave as in the program. Settings tests first delete the default settings folder so that
 * Load takes the first-start path. The domain and its files outlive each test, so tests that
 * change a setting or move a file put it back in finally.
 */
using System;
using System.IO;
using FaxReply.App_Code;
using FaxReply.Configuration;
using FaxReply.Configuration.App_Code;
using Xunit;

namespace FaxReply.Tests
{
    /// <summary>
    /// 構成情報 (Configurator・WordingConfig)、クリティカル エラーの文言、DB 定義名のテスト
    /// </summary>
    public class ConfigurationTests
    {
        private static string SettingsFile
        {
            get { return ConfigConstant.APP_CONFIG_PATH + ConfigConstant.APP_CONFIG_NAME; }
        }

        /// <summary>
        /// Removes the whole default folder, not only the file, so the next Load sees a first
        /// start.
        /// </summary>
        private static void DeleteSettings()
        {
            if (Directory.Exists(ConfigConstant.DEFAULT_APP_CONFIG_PATH))
            {
                Directory.Delete(ConfigConstant.DEFAULT_APP_CONFIG_PATH, true);
            }
        }

        [Fact]
        public void Load_FirstStart_SavesSettingsAndFillsFormalTextsFromWording()
        {
            ProgramDomain.Run(() =>
            {
                DeleteSettings();

                // On a first start, Load must write the settings file and fill the Formal texts
                // from the wording file.
                Assert.Equal(Configurator.LoadError.Success, Configurator.Load());

                Assert.True(File.Exists(SettingsFile));
                Assert.Equal("カスタマイズが必要なシステムによって帳票利用を禁止します", Configurator.App.Formal1.Data);
                Assert.Equal("カスタマイズが必要なシステムによって3項目のサイズオーバーとなっているか、手入力されています", Configurator.App.Formal3.Data);
                Assert.Equal("カスタマイズが必要なシステムによって10項目のサイズオーバーとなっているか、手入力されています", Configurator.App.Formal10.Data);
            });
        }

        [Fact]
        public void Load_LaterStart_LoadsSavedValues()
        {
            ProgramDomain.Run(() =>
            {
                DeleteSettings();
                Configurator.Load();
                // Flips ShowDetail from 0 to 1 in the saved XML, so the second Load can only
                // report 1 by reading the file.
                File.WriteAllText(SettingsFile, File.ReadAllText(SettingsFile).Replace("<ShowDetail>0</ShowDetail>", "<ShowDetail>1</ShowDetail>"));

                try
                {
                    Assert.Equal(Configurator.LoadError.Success, Configurator.Load());
                    Assert.Equal(1, Configurator.App.ShowDetail.Data);
                }
                finally
                {
                    // Configurator keeps this value in the shared domain, so it is reset for tests
                    // that run later.
                    Configurator.App.ShowDetail.Data = 0;
                    DeleteSettings();
                }
            });
        }

        [Fact]
        public void Load_WithoutWordingFile_FailsToReadWordingFile()
        {
            ProgramDomain.Run(() =>
            {
                string wording = ConfigConstant.RESOURCES_PATH + ConfigConstant.WORDING_FILE_NAME_UI;
                // With the UI wording file renamed away, Load reports FailedToReadWordingFile.
                // Finally renames it back so later tests can load wording.
                File.Move(wording, wording + ".bak");
                try
                {
                    Assert.Equal(Configurator.LoadError.FailedToReadWordingFile, Configurator.Load());
                }
                finally
                {
                    File.Move(wording + ".bak", wording);
                }
            });
        }

        [Fact]
        public void GetWording_TurnsStoredLineBreaksIntoNewLinesAndUnknownIdIntoEmpty()
        {
            ProgramDomain.Run(() =>
            {
                Assert.True(Configurator.Wording.Load());

                // Stored line breaks come back as Environment.NewLine, and an unknown ID gives an
                // empty string rather than null or an exception.
                Assert.Equal("システムエラーが発生しました。" + Environment.NewLine + "アプリケーションを再起動してください。",
                             Configurator.Wording.GetWording("MSG00001"));
                Assert.Equal("", Configurator.Wording.GetWording("XX99999"));
            });
        }

        [Fact]
        public void GetErrorWording_GivesCaptionAndMessageOfEachError()
        {
            ProgramDomain.Run(() =>
            {
                Assert.True(Configurator.Wording.Load());
                // エラー、キャプションの ID (null はキャプションを変えない)、メッセージの ID
                var cases = new[]
                {
                    Tuple.Create(CriticalError.ID.SystemError, "MSG00000", "MSG00001"),
                    Tuple.Create(CriticalError.ID.NotExistIndicatedDocument, "MSG03013", "MSG03002"),
                    Tuple.Create(CriticalError.ID.CommunicationError, "MSG04002", "MSG03014"),
                    Tuple.Create(CriticalError.ID.FailedToReadWordingFile, (string)null, "MSG03011"),
                    Tuple.Create(CriticalError.ID.ApplicationDupulication, (string)null, "MSG03010"),
                };

                foreach (var c in cases)
                {
                    // A sentinel caption shows whether GetErrorWording changed it; cases with a
                    // null caption ID expect it unchanged.
                    string caption = "caller's caption";
                    string message = "";

                    new CriticalError(c.Item1).GetErrorWording(ref caption, ref message);

                    Assert.Equal(c.Item2 == null ? "caller's caption" : Configurator.Wording.GetWording(c.Item2), caption);
                    Assert.Equal(Configurator.Wording.GetWording(c.Item3), message);
                    // Guards against both sides being empty, which an ID missing from the wording
                    // file would give.
                    Assert.NotEqual("", message);
                }
            });
        }

        [Fact]
        public void DbDefine_NamesTableViewAndColumns()
        {
            ProgramDomain.Run(() =>
            {
                Assert.Equal("WRK_RECEIVESHEET", Configurator.DB.WRK_RECEIVESHEET.ToString());
                // The qualified name matches the INFORMATION_SCHEMA database that SqlCeConnection
                // attaches on Open, together with its COLUMNS table.
                Assert.Equal("INFORMATION_SCHEMA.COLUMNS", Configurator.DB.INFO_SCHEMA_COLUMNS.ToString());
                Assert.Equal("TABLE_NAME", Configurator.DB.INFO_SCHEMA_COLUMNS.TABLE_NAME);
                Assert.Equal("CHARACTER_MAXIMUM_LENGTH", Configurator.DB.INFO_SCHEMA_COLUMNS.CHARACTER_MAXIMUM_LENGTH);
            });
        }
    }
}
