// Example: turns a CSV file into a workbook beside it, then gives its date and time columns the machine's formats.
// Usage: <file.csv> <date headers> <time headers> [xls], headers comma-separated.
using System.IO;
using SyteVik;

// Any fourth argument other than exactly "xls" produces the .xlsx format.
string szFileName = Path.GetFullPath(args[0]);
bool bIsExcel97_2003 = args.Length > 3 && args[3] == "xls";
Excel.ReFormatCSV(szFileName, bIsExcel97_2003);
Excel.ExcelDateFormatConversion(Path.ChangeExtension(szFileName, bIsExcel97_2003 ? ".xls" : ".xlsx"), args[1].Split(','), args[2].Split(','));
