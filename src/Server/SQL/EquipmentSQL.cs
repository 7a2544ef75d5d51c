/*
 * Read-only queries over equipment, scoped to one user: a list ordered by id, or one item that is
 * null when not theirs.
 */
using Microsoft.EntityFrameworkCore;

namespace Server.SQL;

public class EquipmentSQL : AbstractSQL
{
    public DbSet<Equipment> equipment { get; set; } = null!;

    public List<Equipment> SelectUid(long user_id)
    {
        return equipment.Where(e => e.user_id == user_id).OrderBy(e => e.id).ToList();
    }

    public Equipment? SelectItem(long user_id, long id)
    {
        return equipment.FirstOrDefault(e => e.user_id == user_id && e.id == id);
    }
}
