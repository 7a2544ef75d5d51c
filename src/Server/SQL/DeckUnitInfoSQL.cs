/*
 * Context for deck_unit_info. Both queries filter by user_id, so SelectItem returns null for an id
 * owned by another user; Insert adds a batch and saves once.
 */
using Microsoft.EntityFrameworkCore;

namespace Server.SQL;

public class DeckUnitInfoSQL : AbstractSQL
{
    public DbSet<DeckUnitInfo> deck_unit_info { get; set; } = null!;

    public List<DeckUnitInfo> SelectUid(long user_id)
    {
        return deck_unit_info.Where(d => d.user_id == user_id).OrderBy(d => d.id).ToList();
    }

    public DeckUnitInfo? SelectItem(long user_id, long id)
    {
        return deck_unit_info.FirstOrDefault(d => d.user_id == user_id && d.id == id);
    }

    public void Insert(List<DeckUnitInfo> list)
    {
        deck_unit_info.AddRange(list);
        SaveChanges();
    }
}
