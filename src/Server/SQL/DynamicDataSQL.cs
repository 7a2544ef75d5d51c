/*
 * Context for named settings. SelectName and Update use First, so a missing name or id throws
 * InvalidOperationException; Update saves immediately through this context.
 */
using Microsoft.EntityFrameworkCore;

namespace Server.SQL;

public class DynamicDataSQL : AbstractSQL
{
    public DbSet<DynamicData> dynamic_data { get; set; } = null!;

    public List<DynamicData> Select()
    {
        return dynamic_data.OrderBy(d => d.id).ToList();
    }

    public DynamicData SelectName(string name)
    {
        return dynamic_data.First(d => d.name == name);
    }

    public void Update(int id, string value)
    {
        dynamic_data.First(d => d.id == id).value = value;
        SaveChanges();
    }
}
