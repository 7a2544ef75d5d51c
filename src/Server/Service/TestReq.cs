/*
 * Test request with no fields, so every request counts as complete.
 */
using Server.System;

namespace Server.Service;

public class AwakeTestReq : Req
{
    public override bool IsReceivedAllField()
    {
        return true;
    }
}
