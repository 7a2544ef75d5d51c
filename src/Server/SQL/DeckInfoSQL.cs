/*
 * Context for deck_info: lists a user's decks ordered by id and inserts a batch with one
 * SaveChanges.
 */
using Microsoft.EntityFrameworkCore;

namespace Server.SQL;

public class DeckInfoSQL : AbstractSQL
{
    public DbSet<DeckInfo> deck_info { get; set; } = null!;

    public List<DeckInfo> SelectUid(long user_id)
    {
        return deck_info.Where(d => d.user_id == user_id).OrderBy(d => d.id).ToList();
    }

    public void Insert(List<DeckInfo> list)
    {
        deck_info.AddRange(list);
        SaveChanges();
    }
}
