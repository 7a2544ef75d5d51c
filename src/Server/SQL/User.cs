/*
 * A user account row with gold and two cash balances.
 */
namespace Server.SQL;

public class User
{
    public long id { get; set; }
    public string mail { get; set; } = null!;
    public string uuid { get; set; } = null!;
    public string nickname { get; set; } = null!;
    public long gold { get; set; }
    public long free_cash { get; set; }
    public long pay_cash { get; set; }

    /// <summary>
    /// 캐시 사용 (무료 캐시 먼저), 모자라면 false
    /// </summary>
    public bool buyCash(int cash)
    {
        if (free_cash + pay_cash < cash)
            return false;

        // For example, with free_cash 30, pay_cash 50 and cash 40, free is 30, so free_cash drops
        // to 0 and pay_cash to 40.
        var free = Math.Min(free_cash, cash);
        free_cash -= free;
        pay_cash -= cash - free;
        return true;
    }
}
