/*
 * Equip reply with the changed item, the unit, and the item moved out of the slot, which is null
 * when there was none.
 */
using Server.System;
using Server.SQL;
namespace Server.Service;

public class EquipChangeResp : Resp
{
    public Server.SQL.Equipment equipment = null!;
    public Server.SQL.Equipment? change_equipment;
    public Server.SQL.DeckUnitInfo deck_unit_info = null!;
}
