/*
 * Tests DataAccess and DataUtility through the System.Data.SqlServerCe types, which pass SQL on to
 * SQLite. Every test runs in the shared ProgramDomain, where CreateDatabase builds the database
 * once: it deletes any old file, creates an empty one with SqlCeEngine and runs the table script.
 * InsertPages then clears the table and inserts numbered pages, so each test sees only its own
 * rows whatever order the tests run in.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using FaxReply.App_Code;
using FaxReply.Configuration;
using FaxReply.Configuration.App_Code;
using FaxReply.DataControl;
using Xunit;

namespace FaxReply.Tests
{
    /// <summary>
    /// DataAccess・DataUtility のテスト (SQL Server Compact の代替品を通す)
    /// </summary>
    public class DataAccessTests
    {
        /// <summary>
        /// The column order matches the 14 values that InsertPages gives for each row.
        /// </summary>
        private static readonly string[] Columns =
        {
            "PAGE_NO", "ORG_PATH", "THUMB_PATH", "ORG_WIDTH", "ORG_HEIGHT", "ORG_DPI_X", "ORG_DPI_Y",
            "ROTATE_ANGLE", "SELECTED", "IS_ENABLE", "IS_CURRENT", "IS_EDITED", "ZOOM_RATIO", "IS_THUMBNAIL_TOP",
        };

        /// <summary>データベースを作成済みか否か (共有の AppDomain で 1 回だけ作る)</summary>
        private static bool _isCreated;

        private static string Table
        {
            get { return Configurator.DB.WRK_RECEIVESHEET.ToString(); }
        }

        /// <summary>
        /// プログラムの起動と同じく、DataAccess を初期化し、データベースを作成してテーブルを作ります。
        /// </summary>
        private static void CreateDatabase()
        {
            // _isCreated is static and Run always uses the same domain, so later tests reuse the
            // database the first test made.
            if (_isCreated)
            {
                return;
            }

            DataAccess.Initialize();
            // File.Delete ignores a missing file. The delete is needed because
            // SqlCeEngine.CreateDatabase throws SqlCeException when the file already exists.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "FaxReply.sdf"));
            new SqlCeEngine(string.Format(ConfigurationManager.ConnectionStrings["FaxReply"].ConnectionString, Constant.DB_PASSWORD)).CreateDatabase();
            DataAccess.ExecuteSql(File.ReadAllText(ConfigConstant.RESOURCES_PATH + "WRK_RECEIVESHEET.sql"));
            _isCreated = true;
        }

        /// <summary>
        /// 空のテーブルにページを追加します。
        /// </summary>
        private static void InsertPages(params string[] orgPaths)
        {
            CreateDatabase();
            DataUtility.ExecuteDeleteAll(Table);
            for (int i = 0; i < orgPaths.Length; i++)
            {
                // Pages are numbered from 1, so three paths give PAGE_NO 1 to 3 and the maximum of
                // 3 that the tests expect.
                string pageNo = (i + 1).ToString();
                Assert.Equal(1, DataUtility.ExecuteInsertStr(Table, Columns,
                    new[] { pageNo, orgPaths[i], orgPaths[i], "1728", "2200", "204", "196", "0", "0", "1", "0", "0", "1", "0" }));
            }
        }

        [Fact]
        public void ExecuteInsertStr_StoresQuoteAsGiven_ReadTableFindsRowByParameter()
        {
            ProgramDomain.Run(() =>
            {
                // The apostrophe in the second path must be stored as given; the read passes page
                // 2 as the @pageNo parameter.
                InsertPages("first.tif", @"C:\Pic\Work\O'Brien-001s.tif");

                DataTable table = DataAccess.ReadTable("SELECT ORG_PATH FROM WRK_RECEIVESHEET WHERE PAGE_NO = @pageNo",
                    new[] { DataAccess.CreateParameter("@pageNo", DbType.Int32, 0, 2) });

                Assert.Equal(@"C:\Pic\Work\O'Brien-001s.tif", Assert.Single(table.Rows.Cast<DataRow>())["ORG_PATH"]);
            });
        }

        [Fact]
        public void ReadTable_FailingWithCallersCommand_LeavesCallersTransactionOpen()
        {
            ProgramDomain.Run(() =>
            {
                InsertPages("a.tif");
                IDbCommand cmd = DataAccess.OpenCommand(true);

                // The failing read uses the caller's command, which must stay usable: the DELETE
                // on it still affects 1 row, and the count is 0 after CloseCommand with true.
                Assert.ThrowsAny<Exception>(() => DataAccess.ReadTable("SELECT NO_SUCH_COLUMN FROM WRK_RECEIVESHEET", cmd));

                Assert.Equal(1, DataAccess.ExecuteSql("DELETE FROM WRK_RECEIVESHEET", cmd));
                DataAccess.CloseCommand(cmd, true);
                Assert.Equal(0, DataUtility.GetCountAll(Table));
            });
        }

        [Fact]
        public void CountMaxUpdateAll_AndIndicatedValue()
        {
            ProgramDomain.Run(() =>
            {
                InsertPages("a.tif", "b.tif", "c.tif");

                Assert.Equal(3, DataUtility.GetCountAll(Table));
                Assert.Equal(3, DataUtility.GetMaxAll(Table, "PAGE_NO"));
                Assert.Equal(3, DataUtility.ExecuteUpdateAllStr(Table, new[] { "ROTATE_ANGLE", "SELECTED" }, new[] { "90", "1" }));

                string val = null;
                // Reads a column of page 2 into val; the value comes back as a string, 90 after
                // the update.
                Assert.True(DataAccess.SqlGetIndicateVal(2, "ROTATE_ANGLE", ref val));
                Assert.Equal("90", val);
                Assert.True(DataAccess.SqlGetIndicateVal(2, "THUMB_PATH", ref val));
                Assert.Equal("b.tif", val);
            });
        }

        [Fact]
        public void ExecuteDeleteAll_EmptiesTable_MaxOfEmptyTableIsZero()
        {
            ProgramDomain.Run(() =>
            {
                InsertPages("a.tif", "b.tif");

                Assert.Equal(2, DataUtility.ExecuteDeleteAll(Table));
                Assert.Equal(0, DataUtility.GetCountAll(Table));
                // MAX over an empty table is NULL in SQL, and GetMaxAll reports that as 0.
                Assert.Equal(0, DataUtility.GetMaxAll(Table, "PAGE_NO"));
            });
        }

        [Fact]
        public void GetColumnMaxLength_ReadsDeclaredLengthFromInformationSchema()
        {
            ProgramDomain.Run(() =>
            {
                CreateDatabase();

                // SqlCeConnection fills CHARACTER_MAXIMUM_LENGTH only for types containing char(:
                // for nvarchar(260) it casts 260) to 260. PAGE_NO is not a char type, so its NULL
                // comes back as 0.
                Assert.Equal(260, DataUtility.GetColumnMaxLength(Table, "ORG_PATH"));
                Assert.Equal(0, DataUtility.GetColumnMaxLength(Table, "PAGE_NO"));
            });
        }

        [Fact]
        public void OpenCommand_OnMissingDatabase_ReturnsNull()
        {
            ProgramDomain.Run(() =>
            {
                CreateDatabase();
                // GetFilePath reads DataDirectory from the domain data, so the path now points
                // into the temp folder. Open finds no database file there and throws, and
                // OpenCommand returns null instead of throwing.
                AppDomain.CurrentDomain.SetData("DataDirectory", Path.GetTempPath());
                try
                {
                    Assert.Null(DataAccess.OpenCommand(false));
                }
                finally
                {
                    // With DataDirectory null, GetFilePath falls back to the domain's base
                    // directory for later tests.
                    AppDomain.CurrentDomain.SetData("DataDirectory", null);
                }
            });
        }
    }
}
