/*
 * Test reply carrying only the status set from Resp.
 */
using Server.System;

namespace Server.Service;

public class AwakeTestResp : Resp
{

}
