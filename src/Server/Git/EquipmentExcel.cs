/*
 * Keeps each Equipment row's part by id. init fills a new dictionary and swaps it in only at the
 * end, so a failing row leaves the old data; unknown ids throw KeyNotFoundException.
 */
namespace Server.Git;

public class EquipmentData
{
    public int part;
}

/// <summary>
/// Equipment 시트 데이터
/// </summary>
public class EquipmentExcel
{
    public string sheetName = "Equipment";
    private Dictionary<long, EquipmentData> datas = new Dictionary<long, EquipmentData>();

    public void init(Sheet sheet)
    {
        var newDatas = new Dictionary<long, EquipmentData>();
        foreach (var row in sheet.dicViewer)
        {
            newDatas.Add(row.Key, new EquipmentData { part = (int)row.Value["part"] });
        }
        datas = newDatas;
    }

    public EquipmentData getEquipmentData(long id)
    {
        return datas[id];
    }
}
