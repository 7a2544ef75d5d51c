/*
 * Reads an Excel workbook with Aspose.Cells into a list of Sheet objects, one per worksheet. Row 0
 * of each worksheet holds the column names, row 2 an enum-like value and row 3 a type name; rows 2
 * and 3 are lowercased. Data starts at row 4. Each data row becomes a dictionary from column name
 * to cell value, keyed by the row's index column or by its position. Play loads the path given to
 * the constructor, and sheets stays null until a load has run.
 */
using NLog;

namespace Server.Git;

/// <summary>
/// Holds one parsed worksheet. The first constructor stores the given collections as they are, and
/// the second builds new collections from another Sheet's.
/// </summary>
public class Sheet
{
    private string _name;
    ///Excel 1줄에 있는 변수
    private List<string> _variable;

    ///Excel 3줄에 있는 변수
    private List<string> _dataEnum;

    ///Excel 4줄에 있는 변수 타입
    private List<string> _type;

    ///Excel의 데이터
    private Dictionary<long, Dictionary<string, object>> _dicViewer;

    public string name
    {
        get { return _name; }
    }
    public List<string> variable
    {
        get { return _variable; }
    }

    public List<string> dataEnum
    {
        get { return _dataEnum; }
    }

    public List<string> type
    {
        get { return _type; }
    }

    /// <summary>
    /// Maps each row key to that row's column-name-to-value dictionary. ExcelLoad decides how the
    /// keys are chosen.
    /// </summary>
    public Dictionary<long, Dictionary<string, object>> dicViewer
    {
        get { return _dicViewer; }
    }

    public Sheet(string name, List<string> variable, List<string> dataEnum, List<string> type, Dictionary<long, Dictionary<string, object>> dicViewer)
    {
        this._name = name;
        this._variable = variable;
        this._dataEnum = dataEnum;
        this._type = type;
        this._dicViewer = dicViewer;
    }

    public Sheet(Sheet sheet) //깊은 복사
    {
        this._name = new string(sheet.name);
        this._variable = new List<string>(sheet.variable);
        this._dataEnum = new List<string>(sheet.dataEnum);
        this._type = new List<string>(sheet.type);
        this._dicViewer = new Dictionary<long, Dictionary<string, object>>(sheet.dicViewer);
    }
}

internal class ExcelManager
{
    ///원하는 서열을 담기 위한 Sheet 자료형의 리스트
    private List<Sheet> _sheets = null!;

    ///원하는 파일의 path 경로
    private string _pathFile;
    static private readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();
    public List<Sheet> sheets
    {
        get { return _sheets; }
    }

    /// <summary>
    /// An empty file name makes path the whole file path. Otherwise the two are joined with a
    /// backslash, so ("data", "a.xlsx") gives "data\a.xlsx".
    /// </summary>
    public ExcelManager(string path, string file = "")
    {
        if (file == "")
            _pathFile = path;
        else
            _pathFile = path + @"\" + file;
    }

    /// <summary>
    /// Returns false when loading fails. In that case sheets may hold only the worksheets read
    /// before the error.
    /// </summary>
    public bool Play()
    {
        return ExcelLoad(_pathFile);
    }

    public bool ExcelLoad(string path)
    {
        var workbook = new Aspose.Cells.Workbook(_pathFile);
        var worksheets = workbook.Worksheets;

        // Each call replaces any earlier result with a fresh list.
        _sheets = new List<Sheet>();

        try
        {
            //시트의 개수만큼
            for (int sheet_idx = 0; sheet_idx < worksheets.Count; sheet_idx++)
            {
                var variableData = new List<string>();
                var enumData = new List<string>();
                var typeData = new List<string>();
                var dicData = new Dictionary<long, Dictionary<string, object>>();
                var sheet = worksheets[sheet_idx];

                // The loops below run up to and including these values.
                var maxRow = sheet.Cells.MaxDataRow;
                var maxColumn = sheet.Cells.MaxDataColumn;

                //변수명과 변수 타입 가져오기
                for (var column = 0; column <= maxColumn; column++)
                {
                    // A string cast or ToLower call on an empty or non-text header cell throws,
                    // and the catch below turns that into a false return.
                    variableData.Add((string)sheet.Cells[0, column].Value);
                    typeData.Add(((string)sheet.Cells[3, column].Value).ToLower());
                    enumData.Add(((string)sheet.Cells[2, column].Value).ToLower());
                }

                // Keys come from the first column's values only when its header is exactly the
                // lowercase text "index".
                var isIndexExist = variableData[0] == "index";

                //시트의 데이터 값 가져오기
                for (var row = 4; row <= maxRow; row++)
                {
                    var rowData = new Dictionary<string, object>();

                    for (var column = 0; column <= maxColumn; column++)
                    {
                        // Add throws on a repeated column name, which also ends the load with
                        // false.
                        rowData.Add(variableData[column], sheet.Cells[row, column].Value);
                    }

                    //데이터에 index 데이터가 포함되어 있는지
                    dicData.Add(isIndexExist ? (long)(int)sheet.Cells[row, 0].Value : row - 4, rowData);
                }

                var sheetData = new Sheet(sheet.Name, variableData, enumData, typeData, dicData);

                _sheets.Add(sheetData);
            }
        }
        catch (Exception e)
        {
            logger.Error(e);
            return false;
        }

        return true;
    }
}
