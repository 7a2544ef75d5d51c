/*
 * Base for protocol handlers: parse a request, report a protocol, produce JSON.
 */
namespace Server.System;

public abstract class AbstractService
{
    public abstract string Process();
    public abstract Protocol ProtocolValue();
    public abstract Req Requst(string json);
}
