/*
 * A user's unit with six equipment slots holding Equipment ids; the tests read 0 as an empty slot.
 */
namespace Server.SQL;

public class DeckUnitInfo
{
    public long id { get; set; }
    public long user_id { get; set; }
    public long unit_id { get; set; }
    public long equip0_id { get; set; }
    public long equip1_id { get; set; }
    public long equip2_id { get; set; }
    public long equip3_id { get; set; }
    public long equip4_id { get; set; }
    public long equip5_id { get; set; }
}
