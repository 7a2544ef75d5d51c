/*
 * Row of deck_info: a user's deck of some deck_type with nine unit slots, each holding a
 * deck_unit_info id, as the signup test checks.
 */
namespace Server.SQL;

public class DeckInfo
{
    public long id { get; set; }
    public long user_id { get; set; }
    public int deck_type { get; set; }
    public long deck_unit0_id { get; set; }
    public long deck_unit1_id { get; set; }
    public long deck_unit2_id { get; set; }
    public long deck_unit3_id { get; set; }
    public long deck_unit4_id { get; set; }
    public long deck_unit5_id { get; set; }
    public long deck_unit6_id { get; set; }
    public long deck_unit7_id { get; set; }
    public long deck_unit8_id { get; set; }
}
