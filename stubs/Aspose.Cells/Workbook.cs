// Aspose.Cells 대체 구현(stand-in): ExcelManager 가 부르는 멤버만, ExcelDataReader 로 실제 .xlsx 를 읽는다
using System.Text;
using ExcelDataReader;

namespace Aspose.Cells;

public class Workbook
{
    public List<Worksheet> Worksheets { get; } = new List<Worksheet>();

    static Workbook()
    {
        // ExcelDataReader 가 기본으로 찾는 코드 페이지 1252
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    /// <summary>
    /// Only workbook formats ExcelDataReader can open load here, whereas Aspose's path constructor
    /// also detects and opens other spreadsheet formats.
    /// </summary>
    public Workbook(string path)
    {
        using var stream = File.OpenRead(path);
        using var reader = ExcelReaderFactory.CreateReader(stream);
        do
        {
            var rows = new List<object?[]>();
            while (reader.Read())
            {
                var row = new object?[reader.FieldCount];
                for (int column = 0; column < row.Length; column++)
                {
                    row[column] = reader.GetValue(column);
                }
                rows.Add(row);
            }
            Worksheets.Add(new Worksheet(reader.Name, new Cells(rows)));
        } while (reader.NextResult());
    }
}

public class Worksheet
{
    public string Name { get; }
    public Cells Cells { get; }

    public Worksheet(string name, Cells cells)
    {
        Name = name;
        Cells = cells;
    }
}

public class Cells
{
    private readonly List<object?[]> rows;

    /// 데이터가 있는 마지막 행, 열 (0부터)
    public int MaxDataRow { get; } = -1;
    public int MaxDataColumn { get; } = -1;

    public Cells(List<object?[]> rows)
    {
        this.rows = rows;
        for (int row = 0; row < rows.Count; row++)
        {
            for (int column = 0; column < rows[row].Length; column++)
            {
                if (rows[row][column] == null)
                    continue;
                MaxDataRow = row;
                MaxDataColumn = Math.Max(MaxDataColumn, column);
            }
        }
    }

    public Cell this[int row, int column]
    {
        get
        {
            var value = row < rows.Count && column < rows[row].Length ? rows[row][column] : null;
            // 정수로 떨어지는 숫자는 int, 나머지 숫자는 double
            if (value is double number && number == Math.Floor(number) && number >= int.MinValue && number <= int.MaxValue)
                value = (int)number;
            return new Cell(value);
        }
    }
}

public class Cell
{
    public object? Value { get; }

    public Cell(object? value)
    {
        Value = value;
    }
}
