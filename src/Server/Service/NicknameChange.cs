/*
 * Validates a new nickname, charges cash unless the user still has the default name, then saves
 * the user store and replies with the new nickname and the cash total.
 */
using Server.System;
using System.Text.RegularExpressions;
namespace Server.Service;


public class NicknameChange : AbstractService
{
    private NicknameChangeReq? req;

    private void SaveSQL()
    {
        Statics.userSQL.SaveChanges();
    }
    public override string Process()
    {
        var data = Statics.userSQL.SelectUuid(req!.uuid);

        var newNick = req.newNickname;
        // Allows Hangul syllables, ASCII letters, digits and whitespace. With the length check,
        // "ab" passes, while "a" and any 17-character name fail.
        var koreanRule = @"^[가-힣a-zA-Z0-9\s]*$";
        var defaultNick = Statics.dynamicDataSQL.SelectName("defaultNick").value;

        if(newNick == defaultNick){
            throw new RuntimeException("Duplicate nickname",Error.errordata);
        }

        if (!(
            Regex.IsMatch(newNick, koreanRule)
            && newNick.Length >= 2 && newNick.Length <= 16
            )
            || data.nickname == newNick
            )
        {
            throw new RuntimeException("Nickname not allowed", Error.errordata);
        }


        int cash;
        // Changing from the default nickname is free. Otherwise the price is the stored
        // nicknameCash value, and int.Parse throws if that value is not a number.
        if (data.nickname == defaultNick)
            cash = 0;
        else
            cash = int.Parse(Statics.dynamicDataSQL.SelectName("nicknameCash").value);

        
        // A false result stops the request with nogold before the nickname is changed.
        if(!data.buyCash(cash))
        {
            throw new RuntimeException("Cache shortage", Error.nogold);
        }

        data.nickname = newNick;

        SaveSQL();
        return makeResp(data);
    }

    public override Protocol ProtocolValue() => Protocol.NicknameChange;

    public override Req Requst(string json)
    {
        req = Newtonsoft.Json.JsonConvert.DeserializeObject<NicknameChangeReq>(json);
        return req;
    }


    private string makeResp(Server.SQL.User user)
    {
        NicknameChangeResp resp = new NicknameChangeResp();
        resp.status = (int)Error.success;
        resp.nickname = user.nickname;
        resp.cash = (ulong)(user.free_cash + user.pay_cash);
        return resp.ToJson();
    }
}
