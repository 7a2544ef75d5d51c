/*
 * Logs a user in by uuid, or by mail when uuid is empty, and creates an account when a mail login
 * finds no user. A new account gets a generated uuid, the default nickname, nine deck units for
 * unit ids 100001 to 100009, one deck of type 1 holding them, and no equipment. The reply carries
 * the user's nickname, uuid, gold, combined cash, the dynamic data, deck units, decks and
 * equipment. Requst must run before Process.
 */
using Server.System;
using Server.SQL;
namespace Server.Service;

/*
    로그인 설계
    1. uuid가 없으면 회원가입(로그인 포함)으로 행동
    2. uuid가 있으면 로그인으로 행동
*/

public class Login : AbstractService
{
    private LoginReq? req;

    public override string Process()
    {
        //【 1. UUID 확인, 3. DB검색 】
        User? data;
        // Dynamic data is read on every path and returned unchanged in the reply.
        var dynamicData = Statics.dynamicDataSQL.Select();
        List<DeckUnitInfo>? deckUnitInfos = null;
        List<DeckInfo>? deckInfos = null;
        List<Equipment>? equipments = null;
        // An empty uuid means a mail login. A user found this way is returned with the stored
        // uuid, so the client gets its uuid from its mail.
        if (req!.uuid == "")
        {
            data = Statics.userSQL.SelectMail(req!.mail);
            if (data != null)
            {
                deckUnitInfos = Statics.deckUnitInfoSQL.SelectUid(data.id);
                deckInfos = Statics.deckInfoSQL.SelectUid(data.id);
                equipments = Statics.equipmentrSQL.SelectUid(data.id);
            }
        }
        else
        {
            // data.id is read right after this lookup, so data can be null below only on the mail
            // path.
            data = Statics.userSQL.SelectUuid(req!.uuid);
            deckUnitInfos = Statics.deckUnitInfoSQL.SelectUid(data.id);
            deckInfos = Statics.deckInfoSQL.SelectUid(data.id);
            equipments = Statics.equipmentrSQL.SelectUid(data.id);
        }

        //【 2. 없으면 회원가입, 4. 결과값 반환 】
        if (data == null)
        {
            // With no mail there is nothing to register, so the request fails with nodata.
            if (req!.mail == "")
            {
                throw new RuntimeException("Not User", Error.nodata);
            }

            //데이터 생성
            data = new User();
            data.mail = req.mail;
            // The uuid is a fresh GUID string, which later uuid logins use to find this user.
            data.uuid = Guid.NewGuid().ToString();
            data.nickname = Statics.dynamicDataSQL.SelectName("defaultNick").value;
            Statics.userSQL.Insert(data);

            //데이터 생성
            deckUnitInfos = new List<DeckUnitInfo>();
            var d = new DeckUnitInfo();
            // data.id is read after userSQL.Insert, so these rows carry whatever id Insert left on
            // the entity.
            d.user_id = data.id;
            d.unit_id = 100001;
            deckUnitInfos.Add(d);
            d = new DeckUnitInfo();
            d.user_id = data.id;
            d.unit_id = 100002;
            deckUnitInfos.Add(d);
            d = new DeckUnitInfo();
            d.user_id = data.id;
            d.unit_id = 100003;
            deckUnitInfos.Add(d);
            d = new DeckUnitInfo();
            d.user_id = data.id;
            d.unit_id = 100004;
            deckUnitInfos.Add(d);
            d = new DeckUnitInfo();
            d.user_id = data.id;
            d.unit_id = 100005;
            deckUnitInfos.Add(d);
            d = new DeckUnitInfo();
            d.user_id = data.id;
            d.unit_id = 100006;
            deckUnitInfos.Add(d);
            d = new DeckUnitInfo();
            d.user_id = data.id;
            d.unit_id = 100007;
            deckUnitInfos.Add(d);
            d = new DeckUnitInfo();
            d.user_id = data.id;
            d.unit_id = 100008;
            deckUnitInfos.Add(d);
            d = new DeckUnitInfo();
            d.user_id = data.id;
            d.unit_id = 100009;
            deckUnitInfos.Add(d);

            Statics.deckUnitInfoSQL.Insert(deckUnitInfos);

            deckInfos = new List<DeckInfo>();

            var dcd = new DeckInfo();
            dcd.user_id = data.id;
            dcd.deck_type = 1;
            // The deck uses unit ids read after deckUnitInfoSQL.Insert, in list order: slot 0 gets
            // the unit for 100001 and slot 8 gets the unit for 100009.
            dcd.deck_unit0_id = deckUnitInfos[0].id;
            dcd.deck_unit1_id = deckUnitInfos[1].id;
            dcd.deck_unit2_id = deckUnitInfos[2].id;
            dcd.deck_unit3_id = deckUnitInfos[3].id;
            dcd.deck_unit4_id = deckUnitInfos[4].id;
            dcd.deck_unit5_id = deckUnitInfos[5].id;
            dcd.deck_unit6_id = deckUnitInfos[6].id;
            dcd.deck_unit7_id = deckUnitInfos[7].id;
            dcd.deck_unit8_id = deckUnitInfos[8].id;

            deckInfos.Add(dcd);

            Statics.deckInfoSQL.Insert(deckInfos);

            // A new account starts with no equipment, so the reply holds an empty list rather than
            // null.
            equipments = new List<Equipment>();
        }

        // The null-forgiving operators hold because each path that reaches here sets all three
        // lists.
        return makeResp(data, dynamicData, deckUnitInfos!, deckInfos!, equipments!);
    }

    public override Protocol ProtocolValue() => Protocol.Login;


    public override Req Requst(string json)
    {
        req = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginReq>(json);
        return req;
    }

    private string makeResp(User user, List<DynamicData> dynamic_data, List<DeckUnitInfo> deck_unit, List<DeckInfo> deck_info, List<Equipment> equipment)
    {
        var resp = new LoginResp();
        resp.nickname = user.nickname;
        resp.uuid = user.uuid;
        resp.gold = (ulong)user.gold;
        // Cash is free plus paid cash, so 30 free and 70 paid give 100. Gold and cash are cast to
        // ulong for the reply.
        resp.cash = (ulong)(user.free_cash + user.pay_cash);
        resp.dynamic_data = dynamic_data;
        resp.deck_unit = deck_unit;
        resp.deck_info = deck_info;
        resp.equipment = equipment;
        resp.status = (int)Error.success;

        return resp.ToJson();
    }
}
