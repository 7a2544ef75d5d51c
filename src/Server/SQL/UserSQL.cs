/*
 * Context for users. Lookup by uuid throws when nothing matches, while lookup by mail returns
 * null; Insert saves the new user at once.
 */
using Microsoft.EntityFrameworkCore;

namespace Server.SQL;

public class UserSQL : AbstractSQL
{
    public DbSet<User> users { get; set; } = null!;

    public User SelectUuid(string uuid)
    {
        return users.First(u => u.uuid == uuid);
    }

    public User? SelectMail(string mail)
    {
        return users.FirstOrDefault(u => u.mail == mail);
    }

    public void Insert(User user)
    {
        users.Add(user);
        SaveChanges();
    }
}
