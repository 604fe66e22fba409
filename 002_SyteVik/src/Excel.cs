using System;
using System.IO;
using System.Reflection;
using System.Globalization;
using Microsoft.Office.Interop.Excel;

namespace SyteVik
{
    public static class Excel
    {
        /// <summary>
        /// This function reformats thte csv files after reading them to cells in the worksheet
        /// and saves them as an excel file
        /// </summary>
        /// <param name="szFileName">file anme including the path</param>
        /// <param name="bIsExcel97_2003">flag to indicate 2003 or 2007 version of excel</param>
        public static void ReFormatCSV(string szFileName, Boolean bIsExcel97_2003)
        {
            try
            {   //to format the csv file to an Excel file
                ProcessXL(szFileName, bIsExcel97_2003);
                //to release the resource allocated to excel. The culprit is the _Excel COM lib
                GC.Collect();
                // The first collect queues the finalizers of the released COM wrappers, the wait
                // runs them, and the second pass collects what those finalizers freed. The pair
                // repeats so wrappers freed in the first round are reclaimed too.
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                // Failures are only printed and never rethrown, so the caller cannot tell whether
                // the workbook was written.
                Console.WriteLine("Excel.ReFormatCSV:" + ex.Message);
            }
        }

        /// <summary>
        /// This fuction reads the csv file into a workbook and saves it as an excel file
        /// </summary>
        /// <param name="szFileName">Name of the csv file</param>
        /// <param name="bIsExcel97_2003">flag to indicate 2003 or 2007 version of excel</param>
        static private void ProcessXL(string szFileName, Boolean bIsExcel97_2003)
        {
            // Starts as null so the finally block skips Quit when creating the Excel instance
            // itself threw.
            Application xExcel = null;
            try
            {   //for string saved in text file
                // The format and the extension must change together; a workbook saved in one
                // format under the other extension draws a warning when opened.
                XlFileFormat NewXLVer = XlFileFormat.xlWorkbookDefault;
                string szExt = ".xlsx";
                if (bIsExcel97_2003)
                {
                    NewXLVer = XlFileFormat.xlExcel8;
                    szExt = ".xls";
                }
                object NoValue = Type.Missing;
                string szFileNameWithoutExtension = Path.GetFileNameWithoutExtension(szFileName);
                string szFilePath = Path.GetDirectoryName(szFileName);
                //New Instance of app
                xExcel = new ApplicationClass();
                xExcel.Visible = false;
                // For example, C:\data\log.csv saves as C:\data\log.xlsx, or as C:\data\log.xls
                // when the 97-2003 flag is set.
                string szExcelFile = szFilePath + Path.DirectorySeparatorChar + szFileNameWithoutExtension + szExt;

                // Exactly one delimiter is enabled, and any list separator other than a semicolon
                // falls back to comma.
                Boolean UseSemiColonSeperatedList = false;
                Boolean UseCommaSeperatedList = true;

                //Choose the import delimiter based on the current cultures list seperator being a semi-colon or comma.
                //This is the list seperator that is used when you write a list within excel such as in a formula.
                if (CultureInfo.CurrentCulture.TextInfo.ListSeparator == @";")
                {
                    UseSemiColonSeperatedList = true;
                    UseCommaSeperatedList = false;
                }

                //Open csv file with specified Text import parameters
                xExcel.Workbooks.OpenText(
                    szFileName,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value,
                    XlTextParsingType.xlDelimited,
                    XlTextQualifier.xlTextQualifierNone,
                    false,
                    System.Reflection.Missing.Value,
                    UseSemiColonSeperatedList,
                    UseCommaSeperatedList,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value,
                    System.Reflection.Missing.Value
                    );

                //Save the current file to this new format
                xExcel.Workbooks[1].SaveAs(szExcelFile, NewXLVer, NoValue, NoValue, NoValue, NoValue, XlSaveAsAccessMode.xlNoChange, NoValue, NoValue, NoValue, NoValue, NoValue);
                // Index 1 is the imported text file, because this new instance has no other
                // workbook open.
                xExcel.Workbooks[1].Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Excel.ProcessXL:" + ex.Message);
            }
            finally
            {   //quit Excel also when the import or the save failed
                xExcel?.Quit();
            }
        }

/// <summary>
/// This function checks for the Date and Time pattern of the local machine
/// and converts it as per he Excel format code.
/// </summary>
      public static void ExcelDateFormatConversion(string szFileName,string[] szDate, string[] szTime)
            {
                Application xlApp = null;
                try
                {
                    xlApp= new ApplicationClass();

                    //File is opened, but not visible
                    xlApp.Visible = false;

                    // Suppresses prompts that would otherwise block a hidden instance with no user
                    // to answer them.
                    xlApp.DisplayAlerts = false;

                    //Open file
                    Workbook workbook = xlApp.Workbooks.Open(szFileName, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    Worksheet worksheet = ((Worksheet)workbook.Sheets[1]);
                    Range range = worksheet.UsedRange;
                    // Only the first row is checked, and it is taken as the header row. A header
                    // must match an entry in szDate or szTime exactly, and a date match wins when
                    // both arrays hold it.
                    int intRow=1;
                    // Cells on UsedRange are relative to its top-left corner, so row 1 is the
                    // first used row, not necessarily sheet row 1.
                    for (int intColCnt = 1; intColCnt <= range.Columns.Count; intColCnt++)
                    {
                        string strVal = Convert.ToString((range.Cells[intRow, intColCnt] as Range).Value2);
                        if (Array.IndexOf(szDate, strVal) > -1)
                            (range.Cells[intRow, intColCnt] as Range).EntireColumn.NumberFormat =
                            CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                        else if (Array.IndexOf(szTime, strVal) > -1)
                            (range.Cells[intRow, intColCnt] as Range).EntireColumn.NumberFormat =
                            CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                    }

                    workbook.Save();
                    workbook.Close(Type.Missing, Type.Missing, Type.Missing);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Excel.ExcelDateFormatConversion:" + ex.Message);
                }
                finally
                {   //quit Excel also when the open or a format failed; with alerts off it closes the workbook unsaved
                    xlApp?.Quit();
                }
            }
    }
}
