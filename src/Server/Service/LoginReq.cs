/*
 * Login request. It is rejected only when both mail and uuid are null, so empty strings pass and
 * are handled by Login.
 */
using Server.System;

namespace Server.Service;

public class LoginReq : Req
{
    public string mail = null!;
    public string uuid = null!;

    public override bool IsReceivedAllField()
    {
        if (mail == null && uuid == null)
            return false;

        return true;
    }
}
