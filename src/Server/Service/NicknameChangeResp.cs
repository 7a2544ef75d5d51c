/*
 * Nickname reply with the new nickname and the user's free plus paid cash.
 */
using Server.System;

namespace Server.Service;
public class NicknameChangeResp : Resp
{
    public string nickname = null!;
    public ulong cash;
}
