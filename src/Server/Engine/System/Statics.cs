/*
 * Settings copied from configuration plus single shared EF contexts and the Equipment sheet cache.
 * Every request reuses these contexts, so ProtocolProcessor runs requests one at a time and clears
 * their change trackers after each.
 */
using Server.Git;
using Server.SQL;

namespace Server.System;

public static class Statics
{
    // 설정 (Program.cs 에서 할당)
    public static string SQL_URL = null!;
    public static string EXCEL_SQL_URL = null!;
    public static string remoteUrl = null!;

    // 서비스가 공유하는 DB 컨텍스트
    public static UserSQL userSQL = new UserSQL();
    public static EquipmentSQL equipmentrSQL = new EquipmentSQL();
    public static DeckUnitInfoSQL deckUnitInfoSQL = new DeckUnitInfoSQL();
    public static DeckInfoSQL deckInfoSQL = new DeckInfoSQL();
    public static DynamicDataSQL dynamicDataSQL = new DynamicDataSQL();

    public static EquipmentExcel equipmentExcel = new EquipmentExcel();
}
