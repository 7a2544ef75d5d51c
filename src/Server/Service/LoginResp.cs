/*
 * Login reply with the user's uuid, nickname, gold, combined cash, and lists of dynamic data, deck
 * units, decks and equipment.
 */
using Server.System;
using Server.SQL;

namespace Server.Service;

public class LoginResp : Resp
{
    public string uuid = null!;
    public string nickname = null!;
    public ulong gold;
    public ulong cash;
    public List<DynamicData> dynamic_data = null!;
    public List<DeckUnitInfo> deck_unit = null!;
    public List<DeckInfo> deck_info = null!;
    public List<Equipment> equipment = null!;
}  
