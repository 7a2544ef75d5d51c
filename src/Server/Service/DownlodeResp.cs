/*
 * Download reply with the compressed data, which is empty when the client is current, and the
 * server version.
 */
using Server.System;

namespace Server.Service;
public class DownlodeResp : Resp
{
    public string data = null!;
    public string version = null!;
}
