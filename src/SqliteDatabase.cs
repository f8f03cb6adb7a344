/// <summary>
/// The type of Model's data source field, which nothing reads or sets: every query goes through
/// Dranorel.WSql.
/// </summary>
public class SqliteDatabase
{
}
