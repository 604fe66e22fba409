// Stand-in for Microsoft.Office.Interop.Excel, which drives Microsoft Excel itself and cannot be had here.
// It holds only the members that SyteVik's Excel.cs calls and hands the file work to NPOI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat { xlWorkbookDefault = 51, xlExcel8 = 56 }
    public enum XlTextParsingType { xlDelimited = 1 }
    public enum XlTextQualifier { xlTextQualifierNone = -4142 }
    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public class Application
    {
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
        /// <summary>
        /// Quit does nothing in this stub, whereas Excel's Quit shuts down the Excel application.
        /// </summary>
        public void Quit() { }
    }

    public class ApplicationClass : Application { }

    public class Workbooks
    {
        readonly List<Workbook> workbooks = new List<Workbook>();

        public Workbook this[int Index] => workbooks[Index - 1];

        /// <summary>Reads a delimited text file line by line, as a new workbook that SaveAs writes.</summary>
        public void OpenText(string Filename, object Origin, object StartRow, object DataType, object TextQualifier,
            object ConsecutiveDelimiter, object Tab, bool Semicolon, bool Comma, params object[] rest)
        {
            // Only the Semicolon and Comma flags are read, and Semicolon wins when both are set;
            // Origin, StartRow, Tab and the other arguments are ignored, whereas Excel's OpenText
            // applies them.
            List<string[]> rows = new List<string[]>();
            foreach (string szLine in File.ReadAllLines(Filename))
                rows.Add(Semicolon ? szLine.Split(';') : Comma ? szLine.Split(',') : new[] { szLine });
            workbooks.Add(new Workbook(Filename, null, rows));
        }

        public Workbook Open(string Filename, params object[] rest)
        {
            using (FileStream stream = File.OpenRead(Filename))
                workbooks.Add(new Workbook(Filename, WorkbookFactory.Create(stream), null));
            return workbooks[workbooks.Count - 1];
        }
    }

    public class Workbook
    {
        string szFileName;
        IWorkbook book;
        readonly List<string[]> rows;

        internal Workbook(string szFileName, IWorkbook book, List<string[]> rows)
        {
            this.szFileName = szFileName;
            this.book = book;
            this.rows = rows;
        }

        public Sheets Sheets => new Sheets(book);

        /// <summary>Writes the text file's fields as Excel's General import would: numbers, times, dates, else text.</summary>
        public void SaveAs(string Filename, XlFileFormat FileFormat, params object[] rest)
        {
            book = FileFormat == XlFileFormat.xlExcel8 ? new HSSFWorkbook() : new XSSFWorkbook();
            ISheet sheet = book.CreateSheet();
            for (int intRow = 0; intRow < rows.Count; intRow++)
            {
                IRow row = sheet.CreateRow(intRow);
                for (int intCol = 0; intCol < rows[intRow].Length; intCol++)
                {
                    string szField = rows[intRow][intCol];
                    if (double.TryParse(szField, out double dNumber))
                        row.CreateCell(intCol).SetCellValue(dNumber);
                    else if (DateTime.TryParse(szField, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out DateTime dtValue))
                        row.CreateCell(intCol).SetCellValue(dtValue.Date == DateTime.MinValue ? dtValue.TimeOfDay.TotalDays : dtValue.ToOADate());
                    else if (szField.Length > 0)
                        row.CreateCell(intCol).SetCellValue(szField);
                }
            }
            szFileName = Filename;
            Save();
        }

        public void Save()
        {
            using (FileStream stream = File.Create(szFileName))
                book.Write(stream);
        }

        /// <summary>
        /// Close ignores its arguments and does nothing here, whereas Excel's Close closes the
        /// workbook.
        /// </summary>
        public void Close(params object[] rest) { }
    }

    public class Sheets
    {
        readonly IWorkbook book;

        internal Sheets(IWorkbook book) { this.book = book; }

        public Worksheet this[int Index] => new Worksheet(book.GetSheetAt(Index - 1));
    }

    public class Worksheet
    {
        readonly ISheet sheet;

        internal Worksheet(ISheet sheet) { this.sheet = sheet; }

        public Range UsedRange
        {
            get
            {
                int intFirstCol = int.MaxValue, intLastCol = 0;
                foreach (IRow row in sheet)
                {
                    if (row.FirstCellNum < 0)
                        continue;
                    intFirstCol = Math.Min(intFirstCol, row.FirstCellNum);
                    intLastCol = Math.Max(intLastCol, row.LastCellNum);
                }
                intFirstCol = Math.Min(intFirstCol, intLastCol);
                return new Range(sheet, sheet.FirstRowNum, intFirstCol, sheet.LastRowNum - sheet.FirstRowNum + 1, intLastCol - intFirstCol);
            }
        }
    }

    public class Range
    {
        readonly ISheet sheet;
        readonly int intRow, intCol, intRows, intCols;

        internal Range(ISheet sheet, int intRow, int intCol, int intRows, int intCols)
        {
            this.sheet = sheet;
            this.intRow = intRow;
            this.intCol = intCol;
            this.intRows = intRows;
            this.intCols = intCols;
        }

        public int Count => intRows * intCols;
        public Range Columns => new Range(sheet, intRow, intCol, 1, intCols);
        public Range Cells => this;
        public Range this[int RowIndex, int ColumnIndex] => new Range(sheet, intRow + RowIndex - 1, intCol + ColumnIndex - 1, 1, 1);
        public Range EntireColumn => new Range(sheet, 0, intCol, sheet.LastRowNum + 1, intCols);

        /// <summary>
        /// Value2 reads only the range's top-left cell and returns text for any non-numeric cell,
        /// whereas Excel gives a two-dimensional array for a multi-cell range and a bool for a
        /// boolean cell.
        /// </summary>
        public object Value2
        {
            get
            {
                ICell cell = sheet.GetRow(intRow)?.GetCell(intCol);
                if (cell == null || cell.CellType == CellType.Blank)
                    return null;
                return cell.CellType == CellType.Numeric ? cell.NumericCellValue : cell.ToString();
            }
        }

        public string NumberFormat
        {
            set
            {
                ICellStyle style = sheet.Workbook.CreateCellStyle();
                style.DataFormat = sheet.Workbook.CreateDataFormat().GetFormat(value);
                for (int intColumn = intCol; intColumn < intCol + intCols; intColumn++)
                {
                    sheet.SetDefaultColumnStyle(intColumn, style);
                    for (int intCell = intRow; intCell < intRow + intRows; intCell++)
                    {
                        ICell cell = sheet.GetRow(intCell)?.GetCell(intColumn);
                        if (cell != null)
                            cell.CellStyle = style;
                    }
                }
            }
        }
    }
}
