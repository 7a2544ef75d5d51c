/*
 * Download request carrying the client's data version. Every request counts as complete.
 */
using Server.System;

namespace Server.Service;

public class DownlodeReq : Req
{
    public string version = null!;

    public override bool IsReceivedAllField()
    {
        return true;
    }
}
