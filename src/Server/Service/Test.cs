/*
 * Answers a test request with a success status and nothing else. Requst parses the request, but
 * Process does not read it.
 */
using Server.System;
namespace Server.Service;

public class AwakeTest : AbstractService
{
    private AwakeTestReq? req;
    public override string Process()
    {
        return makeResp();
    }
    public override Protocol ProtocolValue() => Protocol.Test;
    public override Req Requst(string json)
    {
        req = Newtonsoft.Json.JsonConvert.DeserializeObject<AwakeTestReq>(json);
        return req;
    }

    private string makeResp()
    {
        AwakeTestResp resp = new AwakeTestResp();
        resp.status = (int)Error.success;
        return resp.ToJson();
    }
}
