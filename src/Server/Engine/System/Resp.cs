/*
 * Base reply; status alone is what every error path sends.
 */
using Newtonsoft.Json;

namespace Server.System;

public class Resp
{
    public int status;

    public string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }
}
