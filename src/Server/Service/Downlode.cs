/*
 * Answers a download request. A client that sends the current version gets empty data, any other
 * client gets the compressed data stored by AbstractGit.Push, and both get the current version.
 * Requst must run before Process.
 */
using Server.System;

namespace Server.Service;

public class Downlode : AbstractService
{
    private DownlodeReq? req;
    public override string Process()
    {
        if (req!.version == ProtocolProcessor.version)
            return makeResp("");

        return makeResp(ProtocolProcessor.cryptoData);
    }

    public override Protocol ProtocolValue() => Protocol.Downlode;

    public override Req Requst(string json)
    {
        req = Newtonsoft.Json.JsonConvert.DeserializeObject<DownlodeReq>(json);
        return req;
    }

    private string makeResp(string data)
    {
        var resp = new DownlodeResp();

        resp.data = data;
        resp.version = ProtocolProcessor.version;
        resp.status = (int)Error.success;

        return resp.ToJson();
    }
}
