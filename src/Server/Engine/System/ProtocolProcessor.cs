/*
 * Routes each POST to the service registered under the numeric protocol in its route, runs it
 * under one global lock, and writes the JSON result. Services are found once by reflection: each
 * concrete AbstractService subclass is created to ask its protocol. A fresh instance per request
 * parses the body with Requst before Process runs. Every failure becomes a Resp carrying only a
 * status, and the shared Statics contexts are cleared after each request.
 */
using NLog;

namespace Server.System;

public class ProtocolProcessor
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    public static string version = "";
    public static string cryptoData = "";

    // 프로토콜 번호 -> 서비스 타입
    private static readonly Dictionary<Protocol, Type> services = typeof(AbstractService).Assembly.GetTypes()
        .Where(t => t.IsSubclassOf(typeof(AbstractService)) && !t.IsAbstract)
        .ToDictionary(t => ((AbstractService)Activator.CreateInstance(t)!).ProtocolValue());

    // 서비스들이 정적 컨텍스트를 공유하므로 한 번에 하나씩 처리
    private static readonly object locker = new object();

    public static async Task Process(HttpContext context)
    {
        var json = await new StreamReader(context.Request.Body).ReadToEndAsync();
        string result;
        lock (locker)
        {
            result = Process((string)context.Request.RouteValues["protocol"]!, json);
        }
        context.Response.ContentType = "application/json";
        await context.Response.WriteAsync(result);
    }

    private static string Process(string protocol, string json)
    {
        try
        {
            // A non-numeric route or an unregistered number, such as 999, gives notFound, which
            // the tests see as 404.
            if (!int.TryParse(protocol, out var value) || !services.TryGetValue((Protocol)value, out var type))
                return new Resp { status = (int)Error.notFound }.ToJson();

            var service = (AbstractService)Activator.CreateInstance(type)!;
            var req = service.Requst(json);
            if (req == null || !req.IsReceivedAllField())
                return new Resp { status = (int)Error.errordata }.ToJson();

            return service.Process();
        }
        catch (RuntimeException e)
        {
            logger.Warn(e.Message);
            return new Resp { status = (int)e.error }.ToJson();
        }
        catch (Exception e)
        {
            // Unparsable JSON such as "{" lands here as unknown, 500 in the tests.
            logger.Error(e);
            return new Resp { status = (int)Error.unknown }.ToJson();
        }
        finally
        {
            // 저장하지 않은 변경과 오래된 값이 다음 요청에 남지 않도록 추적을 비운다
            Statics.userSQL.ChangeTracker.Clear();
            Statics.equipmentrSQL.ChangeTracker.Clear();
            Statics.deckUnitInfoSQL.ChangeTracker.Clear();
            Statics.deckInfoSQL.ChangeTracker.Clear();
            Statics.dynamicDataSQL.ChangeTracker.Clear();
        }
    }
}
