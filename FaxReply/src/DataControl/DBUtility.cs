/*
 * Keeps one shared Entity Framework context over the WRK_RECEIVESHEET table and offers static
 * calls that read and update per-page rows: enable and selection flags, edited state, rotation,
 * zoom, the current page and the thumbnail top page. CreateEntity must succeed before most other
 * calls do anything; until then they return a failure value at once. Every database access runs
 * between WaitOne and ReleaseMutex on one named mutex, and queries are enumerated inside that
 * window so the SQL runs while the lock is held. Exceptions raised inside the try blocks are
 * written to ApplicationTrace at Critical level and turned into false, null, 0, -1 or 1.0,
 * depending on the method.
 */
using System;
using System.Linq;
using FaxReply.App_Data;
using FaxReply.Trace;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Threading;

namespace FaxReply.DataControl
{
    /// <summary>
    /// Static-only helper: all state lives in the two static fields, so every caller in the process
    /// shares one context and one lock.
    /// </summary>
    class DBUtility
    {
        /// <summary>
        /// Shared context used by every method; it is null until CreateEntity succeeds, and
        /// isCreate tests only this reference. Entity rows read through it stay tracked, so any
        /// SaveChanges here writes every pending edit on the context, not only the ones the calling
        /// method made.
        /// </summary>
        private static FaxReplyEntities ent = null;
        /// <summary>
        /// Named system mutex, not owned at creation; because it is named, other processes that
        /// open the same name wait on the same lock. A Windows mutex can be re-entered by the
        /// thread that holds it, and each WaitOne needs its own ReleaseMutex.
        /// </summary>
        private static Mutex dbmtx = new Mutex(false, "frdbmtx");

        /// <summary>
        /// Replaces the shared context with a new one under the lock, so a second call discards the
        /// earlier context and whatever it was tracking. Returns false after logging when
        /// construction throws.
        /// </summary>
        public static bool CreateEntity()
        {
            try
            {
                dbmtx.WaitOne();
                ent = new FaxReplyEntities();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                // The finally releases the lock on both paths; the return false in the catch still
                // runs it first.
                dbmtx.ReleaseMutex();
            }

            if (ent == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only tests whether CreateEntity has set the context; it does not check that the database
        /// is reachable.
        /// </summary>
        public static bool isCreate()
        {
            if (ent == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the original pixel size of the row with the given PAGE_NO, disabled rows included.
        /// Both outputs are zeroed first, so with no entity, no matching row or any error the
        /// caller gets 0 and 0 along with false.
        /// </summary>
        public static bool GetImageOrgWidth(int pageNo, ref int target_width, ref int target_height)
        {
            target_width = 0;
            target_height = 0;

            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                WRK_RECEIVESHEET sheet = null;

                // First throws InvalidOperationException when no row has this PAGE_NO; the catch
                // logs it as Critical and returns false.
                sheet = (from sheet1 in ent.WRK_RECEIVESHEET
                         where sheet1.PAGE_NO.Equals(pageNo)
                         select sheet1).First();

                target_width = sheet.ORG_WIDTH;
                target_height = sheet.ORG_HEIGHT;

                return true;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Counts rows whose IS_ENABLE is 1; it returns 0 both when none are enabled and on
        /// failure, so a caller cannot tell those cases apart.
        /// </summary>
        public static int GetEnablePageCount()
        {
            if (!DBUtility.isCreate())
            {
                return 0;
            }

            try
            {
                dbmtx.WaitOne();
                var imageSheets = from x in ent.WRK_RECEIVESHEET
                                  where x.IS_ENABLE == 1
                                  select x;

                // Count executes the query here, inside the locked region.
                return imageSheets.Count();
            }

            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return 0;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns every PAGE_NO in ascending order regardless of IS_ENABLE. Null means no entity
        /// or an error, while an empty list means an empty table.
        /// </summary>
        public static List<int> GetPageNoList()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<int> lst = new List<int>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             select x.PAGE_NO;

                // Enumerating inside the try runs the query while the mutex is held; returning the
                // deferred query instead would run it after the lock is released.
                foreach (int p_no in sheets)
                {
                    lst.Add(p_no);
                }

                // Return to caller.
                return lst;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Same as GetPageNoList but keeps only rows with IS_ENABLE equal to 1. For example, pages
        /// 1 to 4 with page 3 disabled give [1, 2, 4].
        /// </summary>
        public static List<int> GetEnablePageNoList()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<int> lst = new List<int>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_ENABLE == 1
                             select x.PAGE_NO;

                foreach (int p_no in sheets)
                {
                    lst.Add(p_no);
                }

                // Return to caller.
                return lst;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Lists pages that are both enabled and selected (SELECTED equal to 1), in ascending
        /// order. This is the ordered counterpart of GetEnablePageSheetsForPrinting.
        /// </summary>
        public static List<int> GetSelectedPageNoList()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<int> lst = new List<int>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_ENABLE == 1 && x.SELECTED == 1
                             select x.PAGE_NO;

                foreach (int p_no in sheets)
                {
                    lst.Add(p_no);
                }

                // Return to caller.
                return lst;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Pairs each enabled page number with its THUMB_PATH, in ascending page order. The path is
        /// passed through as stored.
        /// </summary>
        public static List<KeyValuePair<int, string>> GetThumbnailList()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<KeyValuePair<int, string>> lst = new List<KeyValuePair<int, string>>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_ENABLE == 1
                             select new { No = x.PAGE_NO, Path = x.THUMB_PATH };

                foreach (var sheet in sheets)
                {
                    KeyValuePair<int, string> pair = new KeyValuePair<int, string>(sheet.No, sheet.Path);
                    lst.Add(pair);
                }

                // Return to caller.
                return lst;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gives the original pixel sizes of enabled pages in page order. Position i here matches
        /// position i in GetThumbnailList and GetImageResolutionList, since all three filter and
        /// sort the same way.
        /// </summary>
        public static List<Size> GetImageSizeList()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<Size> lst = new List<Size>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_ENABLE == 1
                             select new { Width = x.ORG_WIDTH, Height = x.ORG_HEIGHT };

                foreach (var sheet in sheets)
                {
                    // The int width and height widen to the double fields of the WPF Size struct.
                    Size s = new Size();
                    s.Width = sheet.Width;
                    s.Height = sheet.Height;
                    lst.Add(s);
                }

                // Return to caller.
                return lst;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Puts the horizontal and vertical DPI of each enabled page into a Size, with Width
        /// carrying DPI_X and Height carrying DPI_Y, in ascending page order.
        /// </summary>
        public static List<Size> GetImageResolutionList()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<Size> lst = new List<Size>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_ENABLE == 1
                             select new { DPI_X = x.ORG_DPI_X, DPI_Y = x.ORG_DPI_Y };

                foreach (var sheet in sheets)
                {
                    Size s = new Size();
                    s.Width = sheet.DPI_X;
                    s.Height = sheet.DPI_Y;
                    lst.Add(s);
                }

                // Return to caller.
                return lst;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Sets SELECTED to 1 or 0 on every enabled row in one SaveChanges; disabled rows keep
        /// their old value. When no row is enabled, the call succeeds with nothing changed.
        /// </summary>
        public static bool SetImageSelectedAll(bool is_selected)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            // The bool is mapped to the int column value before the lock is taken.
            int selTarg = 1;
            if (is_selected == false)
            {
                selTarg = 0;
            }

            try
            {
                dbmtx.WaitOne();

                var sheets = from sheet in ent.WRK_RECEIVESHEET
                             where sheet.IS_ENABLE.Equals(1)
                             select sheet;

                foreach (WRK_RECEIVESHEET s in sheets)
                {
                    s.SELECTED = selTarg;
                }

                ent.SaveChanges();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Sets SELECTED on the row with the given PAGE_NO whether or not it is enabled. A missing
        /// page makes First throw, which is logged and returns false.
        /// </summary>
        public static bool SetImageSelected(int target_page_no, bool is_selected)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                int intEnable = 1;
                if (is_selected == false)
                {
                    intEnable = 0;
                }

                WRK_RECEIVESHEET target_sheet = null;

                target_sheet = (from sheet in ent.WRK_RECEIVESHEET
                                where sheet.PAGE_NO.Equals(target_page_no)
                                select sheet).First();

                target_sheet.SELECTED = intEnable;
                ent.SaveChanges();
                return true;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Sets IS_ENABLE to 1 or 0 on one page. Enabled state decides membership in nearly every
        /// list and index here, so changing it shifts the positions of later pages; OrderPageNumber
        /// can then renumber the enabled pages.
        /// </summary>
        public static bool SetImageEnable(int target_page_no, bool is_enable)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            int enableValue = 1;
            if (is_enable == false)
            {
                enableValue = 0;
            }

            try
            {
                dbmtx.WaitOne();

                WRK_RECEIVESHEET target_sheet = null;

                target_sheet = (from sheet in ent.WRK_RECEIVESHEET
                                where sheet.PAGE_NO.Equals(target_page_no)
                                select sheet).First();

                target_sheet.IS_ENABLE = enableValue;
                ent.SaveChanges();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Writes IS_EDITED for one page and returns true only when the value actually changed. An
        /// unchanged value returns false without saving, the same result as a missing page or an
        /// error.
        /// </summary>
        public static bool SetImageEdited(int target_page_no, bool is_edited)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                WRK_RECEIVESHEET target_sheet = null;

                target_sheet = (from sheet in ent.WRK_RECEIVESHEET
                                where sheet.PAGE_NO.Equals(target_page_no)
                                select sheet).First();

                // This early return is inside the try, so the finally still releases the mutex.
                if (target_sheet.IS_EDITED == is_edited)
                {
                    return false;
                }

                target_sheet.IS_EDITED = is_edited;
                ent.SaveChanges();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Returns the edited flags of enabled pages in ascending page order, without page numbers;
        /// position i matches position i in the other enabled-page lists.
        /// </summary>
        public static List<bool> GetImageEditedState()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<bool> lst = new List<bool>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_ENABLE == 1
                             select x.IS_EDITED;

                foreach (bool editSt in sheets)
                {
                    lst.Add(editSt);
                }

                // Return to caller.
                return lst;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Same data as GetImageEditedState, but paired with PAGE_NO so callers need not rely on
        /// list position.
        /// </summary>
        public static List<KeyValuePair<int, bool>> GetImageEditedStateWithPageNo()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<KeyValuePair<int, bool>> lst = new List<KeyValuePair<int, bool>>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_ENABLE == 1
                             select new { PAGE_NO = x.PAGE_NO, IS_EDITED = x.IS_EDITED};

                foreach (var editSt in sheets)
                {
                    lst.Add(new KeyValuePair<int,bool>(editSt.PAGE_NO, editSt.IS_EDITED));
                }

                // Return to caller.
                return lst;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reports IS_EDITED of the current page through the ref argument. When several rows are
        /// current, the lowest PAGE_NO wins. When none is current, the method returns false and
        /// leaves isEdited as it was passed in.
        /// </summary>
        public static bool IsEditedCurrentPage(ref bool isEdited)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                List<bool> lst = new List<bool>();

                // Sort by PageNo.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_CURRENT == true
                             select x;

                // The return inside the loop stops after the first row; reaching the end of the
                // loop means no current row exists.
                foreach (WRK_RECEIVESHEET sheet in sheets)
                {
                    isEdited = sheet.IS_EDITED;
                    return true;
                }
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
            return false;
        }

        /// <summary>
        /// Adds the given angle to the stored rotation of one page, wraps the sum with modulo 360,
        /// stores it and hands the new total back through rotate_angle. Example: stored 270 and
        /// argument 180 give 450 % 360 = 90, which is saved and returned.
        /// </summary>
        public static bool AddRotateAngle(int page_no, ref int rotate_angle)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                WRK_RECEIVESHEET sheet = null;

                sheet = (from sheet1 in ent.WRK_RECEIVESHEET
                        where sheet1.PAGE_NO.Equals(page_no)
                        select sheet1).First();

                rotate_angle = rotate_angle + sheet.ROTATE_ANGLE;
                // The C# remainder keeps the sign of the sum, so a total of -90 stays -90 rather
                // than becoming 270; the stored value lies between -359 and 359.
                rotate_angle = rotate_angle % 360;

                sheet.ROTATE_ANGLE = rotate_angle;
                ent.SaveChanges();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Returns the stored rotation of one page; -1 signals no entity, a missing page or an
        /// error.
        /// </summary>
        public static int GetRotateAngle(int page_no)
        {
            if (!DBUtility.isCreate())
            {
                return -1;
            }

            int rotate_angle = 0;

            try
            {
                dbmtx.WaitOne();

                WRK_RECEIVESHEET sheet = null;

                sheet = (from sheet1 in ent.WRK_RECEIVESHEET
                        where sheet1.PAGE_NO.Equals(page_no)
                        select sheet1).First();

                rotate_angle = sheet.ROTATE_ANGLE;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return -1;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return rotate_angle;
        }

        /// <summary>
        /// Returns the tracked row with the given PAGE_NO, or null when it is absent or on error.
        /// The row stays attached to the shared context, so edits made to it are written by the
        /// next SaveChanges any method here performs, such as the one in SetPageSheet.
        /// </summary>
        public static WRK_RECEIVESHEET GetIndicatedPageSheet(int page_key)
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                return (from sheet1 in ent.WRK_RECEIVESHEET
                        where sheet1.PAGE_NO.Equals(page_key)
                        select sheet1).First();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns all enabled rows as an array. The query has no orderby, so the order is whatever
        /// the store returns.
        /// </summary>
        public static WRK_RECEIVESHEET[] GetEnablePageSheets()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                var sheetList = from x in ent.WRK_RECEIVESHEET
                                where x.IS_ENABLE.Equals(1)
                                select x;

                // ToArray materializes the rows while the lock is held.
                return sheetList.ToArray();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns rows that are both enabled and selected, unordered. An empty array means nothing
        /// qualifies; null means failure.
        /// </summary>
        public static WRK_RECEIVESHEET[] GetEnablePageSheetsForPrinting()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                var sheetList = from x in ent.WRK_RECEIVESHEET
                                where x.IS_ENABLE.Equals(1) && x.SELECTED.Equals(1)
                                select x;

                return sheetList.ToArray();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns the first current row, or null. With no current row, First throws and the case
        /// is logged at Critical before null comes back.
        /// </summary>
        public static WRK_RECEIVESHEET GetCurrentPageSheet()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                return (from sheet1 in ent.WRK_RECEIVESHEET
                         where sheet1.IS_CURRENT.Equals(true)
                         select sheet1).First();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Adds every given row as new and saves them all in one SaveChanges. It does not check
        /// isCreate, so with no context the failure surfaces as an exception that is logged and
        /// reported as false.
        /// </summary>
        public static bool SetPageSheets(WRK_RECEIVESHEET[] sheets)
        {
            try
            {
                dbmtx.WaitOne();

                foreach (WRK_RECEIVESHEET s in sheets)
                {
                    ent.AddToWRK_RECEIVESHEET(s);
                }

                ent.SaveChanges();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Saves when a row with the same PAGE_NO already exists, and adds target_sheet as new
        /// otherwise. In the existing case target_sheet itself is not written; SaveChanges stores
        /// whatever the shared context is tracking, such as edits to a row obtained from
        /// GetIndicatedPageSheet.
        /// </summary>
        public static bool SetPageSheet(WRK_RECEIVESHEET target_sheet)
        {
            // Records whether the catch already released the mutex, so the finally does not
            // release it a second time.
            bool readyForAdded = false;

            try
            {
                dbmtx.WaitOne();
                
                var sheets = from sheet in ent.WRK_RECEIVESHEET
                             where sheet.PAGE_NO.Equals(target_sheet.PAGE_NO)
                             select sheet;

                // Serves only as an existence test: First throws InvalidOperationException when no
                // row matches, which selects the add path below.
                sheets.First();

                ent.SaveChanges();
            }
            catch (InvalidOperationException)
            {
                // The lock is released before AddPageSheet takes it again, so the add runs as its
                // own locked step.
                dbmtx.ReleaseMutex();
                readyForAdded = true;
                // The result of the add becomes the result of this call.
                return AddPageSheet(target_sheet);
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                if (!readyForAdded)
                {
                    dbmtx.ReleaseMutex();
                }
            }

            return true;
        }

        /// <returns>if succeeded true else false</returns>
        public static bool AddPageSheet(WRK_RECEIVESHEET sheet)
        {
            // Inserts one new row and saves it. Like SetPageSheets, it does not check isCreate;
            // any exception, including one from saving, comes back as false after logging.
            try
            {
                dbmtx.WaitOne();

                ent.AddToWRK_RECEIVESHEET(sheet);
                ent.SaveChanges();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Maps a zero-based position among enabled pages, in ascending PAGE_NO order, to that
        /// page's number. Example: with enabled pages 2, 5 and 7, index 1 returns 5. An index past
        /// the end returns 0, and failures return -1.
        /// </summary>
        public static int GetIndicatedPageNo(int index)
        {
            if (!DBUtility.isCreate())
            {
                return -1;
            }

            try
            {
                dbmtx.WaitOne();

                var sheetList = from x in ent.WRK_RECEIVESHEET
                                orderby x.PAGE_NO
                                where x.IS_ENABLE == 1
                                select x;

                int ii = 0;
                foreach (WRK_RECEIVESHEET sheet in sheetList)
                {
                    // The post-increment compares the old counter, so the first row matches index
                    // 0.
                    if (ii++ == index)
                    {
                        return sheet.PAGE_NO;
                    }
                }
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return -1;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return 0;
        }

        /// <summary>
        /// Works as the inverse of GetIndicatedPageNo but is one-based: with enabled pages 2, 5 and
        /// 7, page 5 gives 2. A page that is disabled or absent gives 0, and failure gives -1.
        /// </summary>
        public static int GetIndicatedPageIndex(int pageNo)
        {
            if (!DBUtility.isCreate())
            {
                return -1;
            }

            try
            {
                dbmtx.WaitOne();

                var imgs = from x in ent.WRK_RECEIVESHEET
                           orderby x.PAGE_NO
                           where x.IS_ENABLE == 1
                           select x;

                // Counting starts at 1, unlike the zero-based index taken by GetIndicatedPageNo.
                int i = 1;
                foreach (WRK_RECEIVESHEET sheet in imgs)
                {
                    if (sheet.PAGE_NO == pageNo)
                    {
                        return i;
                    }

                    i++;
                }
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return -1;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return 0;
        }

        /// <summary>
        /// If current image is not exsited then return value is 0.
        /// </summary>
        /// <returns>Returns Page Number.</returns>
        public static int GetCurrentViewPageNo()
        {
            // Besides the 0 for no current page, -1 comes back when no context exists or the read
            // fails.
            if (!DBUtility.isCreate())
            {
                return -1;
            }

            try
            {
                dbmtx.WaitOne();

                // Getting Table from the entity.

                var sheetList = from x in ent.WRK_RECEIVESHEET
                                where x.IS_CURRENT == true
                                select x;

                // Returns on the first current row. The query has no ordering, so with several
                // current rows any one of them may come back.
                foreach (WRK_RECEIVESHEET sheet in sheetList)
                {
                    return sheet.PAGE_NO;
                }
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return -1;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return 0;
        }

        /// <summary>
        /// If current image is not exsited then return value is null.
        /// </summary>
        /// <returns>Returns Thumbnail Path.</returns>
        public static string GetCurrentViewPageImagePath()
        {
            // Null also comes back when no context exists or the read fails, so null alone does
            // not mean there is no current page.
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                // Getting Table from the entity.

                var sheetList = from x in ent.WRK_RECEIVESHEET
                                where x.IS_CURRENT == true
                                select x;

                // Returns THUMB_PATH of the first current row met; with no current row the loop
                // ends and null is returned below.
                foreach (WRK_RECEIVESHEET sheet in sheetList)
                {
                    return sheet.THUMB_PATH;
                }
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return null;
        }

        /// <summary>
        /// Makes the given page the current one. One query fetches that page and every row now
        /// flagged current; the target is set, the rest are cleared, and all are saved together. If
        /// the page does not exist, the current flags are cleared and the call still returns true.
        /// </summary>
        public static bool SetCurrentViewPageNo(int pageNo)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                // The OR filter limits the rows read and updated to the target and the currently
                // flagged ones.
                var sheets = from x in ent.WRK_RECEIVESHEET
                             where x.PAGE_NO == pageNo || x.IS_CURRENT == true
                             select x;

                foreach (WRK_RECEIVESHEET sheet in sheets)
                {
                    if (sheet.PAGE_NO == pageNo && sheet.IS_CURRENT)
                    {
                        // When the target is already current, the method returns at once without
                        // calling SaveChanges.
                        return true;
                    }
                    else if (sheet.PAGE_NO == pageNo)
                    {
                        sheet.IS_CURRENT = true;
                    }
                    else
                    {
                        sheet.IS_CURRENT = false;
                    }
                }

                ent.SaveChanges();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Returns the zoom ratio of the current row. The value 1.0 comes back both when no row is
        /// current and on any failure, so it doubles as the default ratio.
        /// </summary>
        public static double GetCurrentPageZoomRatio()
        {
            if (!DBUtility.isCreate())
            {
                return 1.0d;
            }

            try
            {
                dbmtx.WaitOne();

                // Getting Table from the entity.

                var sheets = from x in ent.WRK_RECEIVESHEET
                             where x.IS_CURRENT == true
                             select x;

                foreach (WRK_RECEIVESHEET sheet in sheets)
                {
                    return sheet.ZOOM_RATIO;
                }
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return 1.0d;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return 1.0d;
        }

        /// <summary>
        /// Stores the ratio on the first current row only, then saves. With no current row, nothing
        /// changes and the result is still true.
        /// </summary>
        public static bool SetCurrentPageZoomRatio(double zoom_ratio)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                var sheets = from x in ent.WRK_RECEIVESHEET
                             where x.IS_CURRENT == true
                             select x;

                foreach (WRK_RECEIVESHEET sheet in sheets)
                {
                    sheet.ZOOM_RATIO = zoom_ratio;
                    // The break limits the update to one row even if several are flagged current.
                    break;
                }

                ent.SaveChanges();
                return true;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns the PAGE_NO of the row flagged as thumbnail top, or -1 when none is flagged or
        /// on error. The loop keeps overwriting, so with several flagged rows the last one
        /// enumerated wins, and the query sets no order.
        /// </summary>
        public static int GetCurrentThumbnailViewTopPageNo()
        {
            if (!DBUtility.isCreate())
            {
                return -1;
            }

            try
            {
                dbmtx.WaitOne();

                // Table obtained by from ent Entity.
                var sheets = from x in ent.WRK_RECEIVESHEET
                             where x.IS_THUMBNAIL_TOP == true
                             select x;

                int topPageNo = -1;

                foreach (WRK_RECEIVESHEET sheet in sheets)
                {
                    // Retaining a value.

                    topPageNo = sheet.PAGE_NO;
                }

                return topPageNo;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return -1;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Moves the thumbnail-top flag by walking every row, clearing any set flag and setting it
        /// on the row with the given PAGE_NO. Clearing before setting in the same pass means the
        /// target ends flagged even if it already was. An unknown page leaves no row flagged.
        /// </summary>
        public static bool SetCurrentThumbnailViewTopPageNo(int pageNo)
        {
            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                var sheets = from x in ent.WRK_RECEIVESHEET select x;

                foreach (WRK_RECEIVESHEET sheet in sheets)
                {
                    if (sheet.IS_THUMBNAIL_TOP)
                    {
                        sheet.IS_THUMBNAIL_TOP = false;
                    }

                    if (sheet.PAGE_NO == pageNo)
                    {
                        sheet.IS_THUMBNAIL_TOP = true;
                    }
                }

                ent.SaveChanges();
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Renumbers enabled rows to 1, 2, 3 and so on in their present page order, then saves;
        /// disabled rows keep their old PAGE_NO. Example: enabled 3, 5 and 8 with 4 disabled become
        /// 1, 2 and 3, while row 4 stays 4. The returned list is always empty on success, and null
        /// signals failure.
        /// </summary>
        public static List<Size> OrderPageNumber()
        {
            if (!DBUtility.isCreate())
            {
                return null;
            }

            try
            {
                dbmtx.WaitOne();

                List<Size> sizeList = new List<Size>();

                // All rows are read in ascending order so the new numbers follow the old sequence;
                // the IS_ENABLE test is done in the loop instead.
                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             select x;

                int newPageNo = 1;

                foreach (WRK_RECEIVESHEET sheet in sheets)
                {
                    if (sheet.IS_ENABLE == 1)
                    {
                        sheet.PAGE_NO = newPageNo;
                        newPageNo++;
                    }
                }

                ent.SaveChanges();
                return sizeList;
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return null;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }
        }

        /// <summary>
        /// If the indicated image is enable in this app then return true.
        /// If the indicated page number image is not found,
        /// then this method returns false.
        /// </summary>
        /// <param name="pageNo"></param>
        /// <returns>bool</returns>
        public static bool IsIndicatedPageEnable(int pageNo)
        {
            // Scans the enabled page numbers one by one. It also returns false when no context
            // exists or the read fails, so false does not by itself mean the page is disabled.
            if (!DBUtility.isCreate())
            {
                return false;
            }

            try
            {
                dbmtx.WaitOne();

                var sheets = from x in ent.WRK_RECEIVESHEET
                             orderby x.PAGE_NO
                             where x.IS_ENABLE == 1
                             select x.PAGE_NO;

                foreach (var sheet in sheets)
                {
                    if (sheet == pageNo)
                    {
                        return true;
                    }
                }
            }
            catch (Exception exp)
            {
                ApplicationTrace.Write(TraceEventType.Critical, exp);
                return false;
            }
            finally
            {
                dbmtx.ReleaseMutex();
            }

            return false;
        }
    }
}
