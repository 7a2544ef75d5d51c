/*
 * Exercise login (101), nickname change (202) and equipment change (200) against the database.
 * Each test signs up its own new user, so tests share no accounts, and several read rows back
 * through fresh contexts to check what was saved rather than what is cached.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Server.SQL;
using Server.System;
using Xunit;

namespace Server.Tests;

public class ServiceTests : ServerTest
{
    public ServiceTests(WebApplicationFactory<Program> factory) : base(factory)
    {
    }

    [Fact]
    public void LoginSignsUpThenLogsInByMailOrUuid()
    {
        var mail = Guid.NewGuid() + "@test";
        var signUp = Post(101, new { mail, uuid = "" });
        Assert.Equal(200, (int)signUp["status"]!);
        Assert.Equal(Statics.dynamicDataSQL.SelectName("defaultNick").value, (string)signUp["nickname"]!);
        var units = signUp["deck_unit"]!;
        // Signup gives nine units with unit_id 100001 to 100009, and the single deck lists their
        // row ids in the same order.
        Assert.Equal(Enumerable.Range(100001, 9), units.Select(u => (int)u["unit_id"]!));
        var deck = Assert.Single(signUp["deck_info"]!);
        Assert.Equal(units.Select(u => (long)u["id"]!), Enumerable.Range(0, 9).Select(i => (long)deck["deck_unit" + i + "_id"]!));

        var uuid = (string)signUp["uuid"]!;
        var byMail = Post(101, new { mail, uuid = "" });
        Assert.Equal(uuid, (string)byMail["uuid"]!);
        Assert.Equal(units.ToString(), byMail["deck_unit"]!.ToString());
        var byUuid = Post(101, new { mail = "", uuid });
        // Login by uuid must return exactly the signup reply, while login by mail is checked only
        // on uuid and units.
        Assert.Equal(signUp.ToString(), byUuid.ToString());

        // Neither a mail nor a uuid gives 900.
        Assert.Equal(900, (int)Post(101, new { mail = "", uuid = "" })["status"]!);
    }

    [Fact]
    public void NicknameChangeRules()
    {
        var uuid = (string)SignUp()["uuid"]!;
        var defaultNick = Statics.dynamicDataSQL.SelectName("defaultNick").value;
        // Each is rejected with 501: the current default name, a single character, a symbol, and
        // 17 characters.
        foreach (var nick in new[] { defaultNick, "a", "닉네임!", "abcdefghijklmnopq" })
        {
            Assert.Equal(501, (int)Post(202, new { uuid, newNickname = nick })["status"]!);
        }
        Assert.Equal(200, (int)Post(202, new { uuid, newNickname = "홍길동" })["status"]!);
        // Setting the same name again is rejected.
        Assert.Equal(501, (int)Post(202, new { uuid, newNickname = "홍길동" })["status"]!);
    }

    [Fact]
    public void NicknameChangeIsFreeOnceThenCostsCash()
    {
        var uuid = (string)SignUp()["uuid"]!;
        var first = Post(202, new { uuid, newNickname = "First" });
        Assert.Equal(200, (int)first["status"]!);
        Assert.Equal(0, (int)first["cash"]!);
        // With no cash, a second paid change gives 901.
        Assert.Equal(901, (int)Post(202, new { uuid, newNickname = "Second" })["status"]!);

        // 무료 캐시 먼저 사용
        var cost = int.Parse(Statics.dynamicDataSQL.SelectName("nicknameCash").value);
        // 다른 곳 (결제 등) 에서 충전된 캐시
        var sql = new UserSQL();
        // A separate context writes the balance; the server reads it fresh because its shared
        // tracker is cleared after every request.
        var user = sql.SelectUuid(uuid);
        // Example: free cost-10 plus paid 30 covers cost, taking all free cash and 10 paid,
        // leaving 20 paid.
        user.free_cash = cost - 10;
        user.pay_cash = 30;
        sql.SaveChanges();
        var second = Post(202, new { uuid, newNickname = "Second" });
        Assert.Equal("Second", (string)second["nickname"]!);
        Assert.Equal(20, (int)second["cash"]!);

        // A fresh context confirms the change was saved, not just returned.
        var saved = new UserSQL().SelectUuid(uuid);
        Assert.Equal(("Second", 0L, 20L), (saved.nickname, saved.free_cash, saved.pay_cash));
    }

    [Fact]
    public void EquipChangeSwapsByPartAndTakesOff()
    {
        var login = SignUp();
        var uuid = (string)login["uuid"]!;
        var userId = Statics.userSQL.SelectUuid(uuid).id;
        var unitId = (long)login["deck_unit"]![0]!["id"]!;
        // 시트의 part: 1, 2 는 0번, 4 는 5번
        var items = new[] { 1L, 2L, 4L }.Select(data => new Equipment { user_id = userId, equipment_data_id = data }).ToList();
        // Added through the server's shared context; SaveChanges assigns the ids used below.
        Statics.equipmentrSQL.AddRange(items);
        Statics.equipmentrSQL.SaveChanges();
        object Equip(Equipment item, bool on) => new { uuid, unit_id = unitId, equipment_id = item.id, is_equipment = on };

        // Data 1 goes to slot 0 and its equip_unit becomes the unit's id.
        var first = Post(200, Equip(items[0], true));
        Assert.Equal(unitId, (long)first["equipment"]!["equip_unit"]!);
        Assert.Equal(items[0].id, (long)first["deck_unit_info"]!["equip0_id"]!);

        // Data 2 also uses slot 0, so it replaces item 0, which comes back as change_equipment
        // with equip_unit 0.
        var swap = Post(200, Equip(items[1], true));
        Assert.Equal(items[0].id, (long)swap["change_equipment"]!["id"]!);
        Assert.Equal(0, (long)swap["change_equipment"]!["equip_unit"]!);
        Assert.Equal(items[1].id, (long)swap["deck_unit_info"]!["equip0_id"]!);

        // Data 4 takes slot 5; unequipping data 2 then clears its equip_unit.
        Post(200, Equip(items[2], true));
        var off = Post(200, Equip(items[1], false));
        Assert.Equal(0, (long)off["equipment"]!["equip_unit"]!);

        // 다른 유닛이 장착 중인 장비는 그 유닛에서 빠진다
        var otherId = (long)login["deck_unit"]![1]!["id"]!;
        Post(200, new { uuid, unit_id = otherId, equipment_id = items[2].id, is_equipment = true });

        // The first unit ends with slots 0 and 5 empty, and only the other unit wears item 2.
        var unit = new DeckUnitInfoSQL().SelectItem(userId, unitId)!;
        Assert.Equal((0L, 0L), (unit.equip0_id, unit.equip5_id));
        var other = new DeckUnitInfoSQL().SelectItem(userId, otherId)!;
        Assert.Equal(items[2].id, other.equip5_id);
        Assert.Equal(new[] { 0L, 0L, otherId }, new EquipmentSQL().SelectUid(userId).Select(e => e.equip_unit));

        // An equipment id the user doesn't own gives 900.
        Assert.Equal(900, (int)Post(200, new { uuid, unit_id = unitId, equipment_id = -1, is_equipment = true })["status"]!);
    }
}
