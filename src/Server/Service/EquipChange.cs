/*
 * Equips an item to a deck unit or takes it off, for the user found by uuid. Process loads the
 * user, the item and the unit, picks the unit slot from the item's part in the equipment Excel
 * data, updates the item and unit records, and builds the reply. makeResp saves both stores before
 * serializing the item, the unit and any item moved out of the slot. Requst must run first.
 */
using Server.System;
using Server.SQL;
namespace Server.Service;

/*
    장비 장착/탈착
*/

public class EquipChange : AbstractService
{
    private EquipChangeReq? req;

    /// <summary>
    /// Saves both stores. It is called from makeResp, after all the Update calls in Process.
    /// </summary>
    private void SaveSQL()
    {
        Statics.equipmentrSQL.SaveChanges();
        Statics.deckUnitInfoSQL.SaveChanges();
    }
    public override string Process()
    {
        var data = Statics.userSQL.SelectUuid(req!.uuid);
        var equipment = Statics.equipmentrSQL.SelectItem(data.id, req.equipment_id);
        var deckUnitInfo = Statics.deckUnitInfoSQL.SelectItem(data.id,req.unit_id);
        Equipment? changeEquipent = null;
        // A missing item or unit stops the request with nodata before anything is changed.
        if(equipment == null || deckUnitInfo == null){
            throw new RuntimeException("Not Data",Error.nodata);
        }

        // The part value in the item's Excel row selects the slot: 0 to 5 map to equip0_id to
        // equip5_id.
        var item = Statics.equipmentExcel.getEquipmentData(equipment.equipment_data_id);

        if(req!.is_equipment){
            // 다른 유닛이 장착 중이면 그 유닛의 슬롯을 비운다
            if(equipment.equip_unit != 0 && equipment.equip_unit != deckUnitInfo.id){
                // Looks up the item's current unit by equip_unit and clears that unit's slot for
                // this part, so the previous unit no longer lists the item.
                var beforeUnit = Statics.deckUnitInfoSQL.SelectItem(data.id, equipment.equip_unit)!;
                switch(item.part){
                    case 0: beforeUnit.equip0_id = 0; break;
                    case 1: beforeUnit.equip1_id = 0; break;
                    case 2: beforeUnit.equip2_id = 0; break;
                    case 3: beforeUnit.equip3_id = 0; break;
                    case 4: beforeUnit.equip4_id = 0; break;
                    case 5: beforeUnit.equip5_id = 0; break;
                }
                Statics.deckUnitInfoSQL.Update(beforeUnit);
            }
            // If the target slot already holds an item, that item is marked unequipped (equip_unit
            // 0), updated and returned as change_equipment, and the slot then takes the new item's
            // id. For example, part 2 with equip2_id 57 sets item 57's equip_unit to 0 and sets
            // equip2_id to equipment.id.
            switch(item.part){
                case 0:
                    if(deckUnitInfo.equip0_id != 0){
                        changeEquipent = Statics.equipmentrSQL.SelectItem(data.id, deckUnitInfo.equip0_id);
                        changeEquipent!.equip_unit = 0;
                        Statics.equipmentrSQL.Update(changeEquipent);
                    }
                    deckUnitInfo.equip0_id = equipment.id;
                break;
                case 1:
                    if(deckUnitInfo.equip1_id != 0){
                        changeEquipent = Statics.equipmentrSQL.SelectItem(data.id, deckUnitInfo.equip1_id);
                        changeEquipent!.equip_unit = 0;
                        Statics.equipmentrSQL.Update(changeEquipent);
                    }
                    deckUnitInfo.equip1_id = equipment.id;
                break;
                case 2:
                    if(deckUnitInfo.equip2_id != 0){
                        changeEquipent = Statics.equipmentrSQL.SelectItem(data.id, deckUnitInfo.equip2_id);
                        changeEquipent!.equip_unit = 0;
                        Statics.equipmentrSQL.Update(changeEquipent);
                    }
                    deckUnitInfo.equip2_id = equipment.id;
                break;
                case 3:
                    if(deckUnitInfo.equip3_id != 0){
                        changeEquipent = Statics.equipmentrSQL.SelectItem(data.id, deckUnitInfo.equip3_id);
                        changeEquipent!.equip_unit = 0;
                        Statics.equipmentrSQL.Update(changeEquipent);
                    }
                    deckUnitInfo.equip3_id = equipment.id;
                break;
                case 4:
                    if(deckUnitInfo.equip4_id != 0){
                        changeEquipent = Statics.equipmentrSQL.SelectItem(data.id, deckUnitInfo.equip4_id);
                        changeEquipent!.equip_unit = 0;
                        Statics.equipmentrSQL.Update(changeEquipent);
                    }
                    deckUnitInfo.equip4_id = equipment.id;
                break;
                case 5:
                    if(deckUnitInfo.equip5_id != 0){
                        changeEquipent = Statics.equipmentrSQL.SelectItem(data.id, deckUnitInfo.equip5_id);
                        changeEquipent!.equip_unit = 0;
                        Statics.equipmentrSQL.Update(changeEquipent);
                    }
                    deckUnitInfo.equip5_id = equipment.id;
                break;
            }

            // Set after the slot switch, so a part outside 0 to 5 changes no slot but still
            // records the unit on the item.
            equipment.equip_unit = deckUnitInfo.id;
        }
        else{
            // Taking an item off clears its unit and clears the unit's slot for that part by part
            // alone, whatever id the slot held.
            equipment.equip_unit = 0;
            switch(item.part){
                case 0:
                    deckUnitInfo.equip0_id = 0;
                break;
                case 1:
                    deckUnitInfo.equip1_id = 0;
                break;
                case 2:
                    deckUnitInfo.equip2_id = 0;
                break;
                case 3:
                    deckUnitInfo.equip3_id = 0;
                break;
                case 4:
                    deckUnitInfo.equip4_id = 0;
                break;
                case 5:
                    deckUnitInfo.equip5_id = 0;
                break;
            }
        }
        
        // Both main records are updated on every path. The displaced item and the previous unit
        // were updated above.
        Statics.equipmentrSQL.Update(equipment);
        Statics.deckUnitInfoSQL.Update(deckUnitInfo);

        return makeResp(equipment, deckUnitInfo, changeEquipent);
    }

    public override Protocol ProtocolValue() => Protocol.EquipChange;


    public override Req Requst(string json)
    {
        req = Newtonsoft.Json.JsonConvert.DeserializeObject<EquipChangeReq>(json);
        return req;
    }

    /// <summary>
    /// change_equipment is null unless an equip moved another item out of the slot.
    /// </summary>
    private string makeResp(Equipment equipment, DeckUnitInfo deck_unit_info, Equipment? change_equipment)
    {
        SaveSQL();
        EquipChangeResp resp = new EquipChangeResp();
        resp.status = (int)Error.success;
        resp.equipment = equipment;
        resp.deck_unit_info = deck_unit_info;
        resp.change_equipment = change_equipment;
        
        return resp.ToJson();
    }
}
