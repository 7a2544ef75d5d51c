/*
 * Base EF Core context pointing subclasses at PostgreSQL through Statics.SQL_URL.
 */
using Microsoft.EntityFrameworkCore;
using Server.System;

namespace Server.SQL;

public abstract class AbstractSQL : DbContext
{
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseNpgsql(Statics.SQL_URL);
    }
}
