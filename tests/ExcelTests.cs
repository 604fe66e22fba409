/*
 * Runs SyteVik's CSV conversion end to end: each test writes CSV text to parts.csv in a fresh temp
 * folder, sets the current culture, calls Excel.ReFormatCSV and reads the first sheet back through
 * NPOI. The culture decides how fields are parsed, as the de-DE case with its decimal comma shows.
 */
using System;
using System.Globalization;
using System.IO;
using NPOI.SS.UserModel;
using SyteVik;
using Xunit;

namespace Tests
{
    public class ExcelTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, and
        /// parts.csv exists only once a test writes it.
        /// </summary>
        readonly string szFileName = Path.Combine(Directory.CreateTempSubdirectory().FullName, "parts.csv");

        string ReFormatCSV(string szCulture, string szCsv, bool bIsExcel97_2003)
        {
            CultureInfo.CurrentCulture = new CultureInfo(szCulture);
            File.WriteAllText(szFileName, szCsv);
            Excel.ReFormatCSV(szFileName, bIsExcel97_2003);
            return Path.ChangeExtension(szFileName, bIsExcel97_2003 ? ".xls" : ".xlsx");
        }

        static IRow ReadRow(string szExcelFile, int intRow)
        {
            using (FileStream stream = File.OpenRead(szExcelFile))
                return WorkbookFactory.Create(stream).GetSheetAt(0).GetRow(intRow);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReFormatCSVWritesTextNumbersAndDates(bool bIsExcel97_2003)
        {
            IRow row = ReadRow(ReFormatCSV("en-US", "Name,Date,Count\nBolt,2024-01-05,42\n", bIsExcel97_2003), 1);

            Assert.Equal("Bolt", row.GetCell(0).StringCellValue);
            // The ISO date is stored as an OLE Automation serial number, which is why it is
            // compared with ToOADate.
            Assert.Equal(new DateTime(2024, 1, 5).ToOADate(), row.GetCell(1).NumericCellValue);
            Assert.Equal(42, row.GetCell(2).NumericCellValue);
        }

        [Fact]
        public void ReFormatCSVSplitsOnSemicolonsWhereTheListSeparatorIsOne()
        {
            IRow row = ReadRow(ReFormatCSV("de-DE", "Name;Count\nBolt;1,5\n", false), 1);

            Assert.Equal("Bolt", row.GetCell(0).StringCellValue);
            Assert.Equal(1.5, row.GetCell(1).NumericCellValue);
        }

        [Fact]
        public void ExcelDateFormatConversionFormatsOnlyTheDateAndTimeColumns()
        {
            // Under en-GB, 05/01/2024 is read day first, as 5 January 2024.
            string szExcelFile = ReFormatCSV("en-GB", "Name,Date,Time,Count\nBolt,05/01/2024,10:30:00,42\n", false);

            Excel.ExcelDateFormatConversion(szExcelFile, new[] { "Date" }, new[] { "Time" });

            IRow row = ReadRow(szExcelFile, 1);
            Assert.Equal("dd/MM/yyyy", row.GetCell(1).CellStyle.GetDataFormatString());
            Assert.Equal("HH:mm:ss", row.GetCell(2).CellStyle.GetDataFormatString());
            // Count keeps the default General format because it is not named as a date or time
            // column.
            Assert.Equal("General", row.GetCell(3).CellStyle.GetDataFormatString());
        }

        [Fact]
        public void ReFormatCSVOfAMissingFileWritesNoWorkbook()
        {
            // Nothing has been written to parts.csv yet, so ReFormatCSV meets a missing file and
            // is expected to return quietly without creating a workbook.
            Exception ex = Record.Exception(() => Excel.ReFormatCSV(szFileName, false));

            Assert.Null(ex);
            Assert.False(File.Exists(Path.ChangeExtension(szFileName, ".xlsx")));
        }
    }
}
