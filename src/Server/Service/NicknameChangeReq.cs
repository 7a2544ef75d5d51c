/*
 * Nickname request. Only uuid is checked here; NicknameChange.Process validates newNickname.
 */
using Server.System;

namespace Server.Service;

public class NicknameChangeReq : Req
{
    public string uuid = null!;
    public string newNickname = null!;
    public override bool IsReceivedAllField()
    {
        return uuid == "" ? false : true;
    }
}
