/*
 * Named string setting, e.g. defaultNick or nicknameCash in tests.
 */
namespace Server.SQL;

public class DynamicData
{
    public int id { get; set; }
    public string name { get; set; } = null!;
    public string value { get; set; } = null!;
}
