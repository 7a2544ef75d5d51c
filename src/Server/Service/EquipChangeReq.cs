/*
 * Equip request: is_equipment true equips and false takes off. It is complete only when uuid is
 * not empty and both ids are nonzero.
 */
using Server.System;

namespace Server.Service;

public class EquipChangeReq : Req
{
    public string uuid = null!;
    public long unit_id = 0;
    public long equipment_id = 0;
    public bool is_equipment = false;
    public override bool IsReceivedAllField()
    {
        return uuid == "" || unit_id == 0 || equipment_id == 0 ? false : true;
    }
}
