/*
 * Parsed request body that reports whether every required field arrived.
 */
namespace Server.System;

public abstract class Req
{
    public abstract bool IsReceivedAllField();
}
