/*
 * Appends one row of strings to the first sheet of an .xlsx workbook, creating a workbook with a
 * single sheet when the file is absent, then rewrites the whole file.
 */
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace RalleNia
{
    /// <summary>
    /// 包裹记录表格(.xlsx)
    /// </summary>
    public class ExcelOperate
    {
        /// <summary>
        /// 在表格末尾追加一行，文件不存在时新建
        /// </summary>
        public static void insertExcelRow(string strFilePath, string[] data)
        {
            IWorkbook workbook;
            if (File.Exists(strFilePath))
            {
                using (FileStream fs = File.OpenRead(strFilePath))
                {
                    workbook = new XSSFWorkbook(fs);
                }
            }
            else
            {
                workbook = new XSSFWorkbook();
                workbook.CreateSheet("Sheet1");
            }

            ISheet sheet = workbook.GetSheetAt(0);
            // An empty sheet gets row 0; otherwise the new row follows the last one, e.g.
            // LastRowNum 4 gives row 5.
            IRow row = sheet.CreateRow(sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1);
            for (int i = 0; i < data.Length; i++)
            {
                row.CreateCell(i).SetCellValue(data[i]);
            }

            using (FileStream fs = File.Create(strFilePath))
            {
                workbook.Write(fs);
            }
        }
    }
}
