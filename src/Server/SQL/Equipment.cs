/*
 * Owned equipment item; equip_unit is the wearing unit's id, 0 otherwise.
 */
namespace Server.SQL;

public class Equipment
{
    public long id { get; set; }
    public long user_id { get; set; }
    public long equipment_data_id { get; set; }
    public long equip_unit { get; set; }
}
