using Npgsql;
using Newtonsoft.Json;
using Server.System;
using System.Text;
using NLog;
namespace Server.Git
{
    /// <summary>
    /// 엑셀 시트 데이터로 excel 스키마의 테이블을 생성하고 데이터를 삽입
    /// </summary>
    public class ExcelSQL
    {
        private static readonly NLog.ILogger logger = LogManager.GetCurrentClassLogger();
        List<Sheet> sheets;
        /// <summary>
        /// Keeps the caller's list as given; the sheets are read only when DataUpdate runs.
        /// </summary>
        public ExcelSQL(List<Sheet> sheets)
        {
            this.sheets = sheets;
        }
        /// <summary>
        /// Rebuilds the excel schema from scratch on every call, one table per sheet. Logs the
        /// message and returns false on any exception, true otherwise.
        /// </summary>
        public bool DataUpdate()
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(Statics.EXCEL_SQL_URL))
            {
                try
                {
                    connection.Open();
                    // 실패하면 드롭까지 롤백
                    NpgsqlTransaction transaction = connection.BeginTransaction();
                    StringBuilder query = new StringBuilder();
                    string createQeury = "CREATE TABLE excel.";
                    string insertQeury = "INSERT INTO excel.";
                    StringBuilder createTableQuery;
                    StringBuilder insertvarQuery = new StringBuilder();
                    // 스키마를 드롭
                    ExecuteNonQuery(connection, "DROP SCHEMA IF EXISTS excel CASCADE;CREATE SCHEMA excel AUTHORIZATION manager;");


                    // Every CREATE and INSERT is collected here and sent as one command after the
                    // loop, so nothing runs until all sheets are built.
                    query = new StringBuilder();
                    for (int j = 0; j < sheets.Count; j++)
                    {
                        Console.WriteLine(sheets[j].name);
                        createTableQuery = new StringBuilder();
                        insertvarQuery = new StringBuilder();
                        // For columns index(long), name(string) and hp(int) this becomes: (index,
                        // "name", "hp") VALUES
                        insertvarQuery.Append("(");
                        // 테이블 생성 쿼리

                        createTableQuery.Append(createQeury);
                        createTableQuery.Append(QuoteIdentifier(sheets[j].name));
                        createTableQuery.Append("(");
                        for (int i = 0; i < sheets[j].variable.Count; i++)
                        {
                            // Client-only columns go only into the client JSON, so they get
                            // neither a table column nor a value.
                            if (sheets[j].dataEnum[i] == "client")
                            {

                                continue;
                            }
                            // No separator is written before this column, so it relies on being at
                            // position 0. Row values still set index explicitly, so SERIAL only
                            // supplies a default.
                            if (sheets[j].type[i] == "long" && sheets[j].variable[i] == "index")
                            {
                                // index 자동 증가
                                createTableQuery.Append("index SERIAL PRIMARY KEY");
                                insertvarQuery.Append("index");
                            }
                            else
                            {
                                // Separators follow the column position i, the same rule the value
                                // loop uses, so values line up with columns.
                                if (i != 0)
                                {
                                    createTableQuery.Append(",");
                                    insertvarQuery.Append(", ");
                                }
                                // 타입에따른 쿼리 스크립트
                                switch (sheets[j].type[i])
                                {
                                    case "bool":
                                        createTableQuery.Append($"{QuoteIdentifier(sheets[j].variable[i])} BOOL ");
                                        break;
                                    case "int":
                                        createTableQuery.Append($"{QuoteIdentifier(sheets[j].variable[i])} INT ");
                                        break;
                                    case "long":
                                        createTableQuery.Append($"{QuoteIdentifier(sheets[j].variable[i])} BIGINT ");
                                        break;
                                    case "float":
                                        createTableQuery.Append($"{QuoteIdentifier(sheets[j].variable[i])} FLOAT4 ");
                                        break;
                                    // JSON is stored as plain VARCHAR(255) text, like string.
                                    case "json":
                                    case "string":
                                        createTableQuery.Append($"{QuoteIdentifier(sheets[j].variable[i])} VARCHAR(255) ");
                                        break;
                                    // INT2 is smallint, so enum values must fit -32768..32767.
                                    case "enum":
                                        createTableQuery.Append($"{QuoteIdentifier(sheets[j].variable[i])} INT2 ");
                                        break;
                                    case "text":
                                        createTableQuery.Append($"{QuoteIdentifier(sheets[j].variable[i])} TEXT ");
                                        break;

                                    case "time":
                                        createTableQuery.Append($"{QuoteIdentifier(sheets[j].variable[i])} timestamp ");
                                        break;
                                    // An unknown type is only logged and the build carries on.
                                    default:
                                        logger.Error("unknown data " + sheets[j].type[i]);
                                        break;
                                }
                                insertvarQuery.Append(QuoteIdentifier(sheets[j].variable[i]));
                            }
                        }

                        createTableQuery.Append(");\n");
                        insertvarQuery.Append(") VALUES ");
                        // 데이터 값을 시트의 데이터 갯수만큼 반복

                        bool first = true;

                        // The CREATE is always added, even for a sheet with no rows.
                        query.Append(createTableQuery.ToString());
                        // 데이터 행이 없으면 테이블만 생성
                        if (sheets[j].dicViewer.Count == 0) continue;
                        query.Append(insertQeury);
                        query.Append(QuoteIdentifier(sheets[j].name));
                        query.Append(insertvarQuery.ToString());

                        // All rows go into one multi-row statement, e.g. INSERT INTO
                        // excel."item"(index, "name") VALUES ('1', 'Sword'), ('2', 'Shield');
                        foreach (var row in sheets[j].dicViewer)
                        {
                            if (first)
                            {
                                first = !first;
                            }
                            else
                            {
                                query.Append(", ");

                            }
                            query.Append("(");
                            for (int i = 0; i < sheets[j].variable.Count; i++)
                            {
                                if (sheets[j].dataEnum[i] == "client")
                                {

                                    continue;
                                }
                                if (i != 0)
                                {
                                    query.Append(", ");
                                }
                                // 타입에따른 쿼리 스크립트

                                switch (sheets[j].type[i])
                                {

                                    case "float":
                                    case "enum":
                                    case "bool":
                                    case "int":
                                    case "long":
                                        Console.WriteLine($"{row.Value[sheets[j].variable[i]]}");
                                        // Numbers and bools are written as quoted literals that
                                        // PostgreSQL casts to the column type. A null becomes
                                        // NULL, and single quotes are doubled.
                                        query.Append(row.Value[sheets[j].variable[i]] == null ? "NULL" : $"'{row.Value[sheets[j].variable[i]].ToString()!.Replace("'", "''")}'");

                                        break;
                                    case "json":
                                    case "text":
                                    case "string":
                                        // A null value here becomes an empty quoted literal, not
                                        // NULL.
                                        query.Append($"'{row.Value[sheets[j].variable[i]]?.ToString().Replace("'", "''")}'");

                                        break;
                                    case "time":
                                        // The value must be a DateTime or the cast throws and the
                                        // whole update returns false. Format is 24-hour with
                                        // seconds, no fraction or zone.
                                        query.Append(row.Value[sheets[j].variable[i]] == null ? "NULL" : $"'{((DateTime)row.Value[sheets[j].variable[i]]).ToString("yyyy-MM-dd HH:mm:ss")}'");
                                        break;
                                    default:
                                        logger.Error("unknown data value " + sheets[j].type[i]);
                                        break;
                                }


                            }
                            query.Append(")");

                        }
                        query.Append(";");

                    }
                    // Commit is reached only if the whole batch ran. On an exception the
                    // uncommitted transaction is dropped with the connection.
                    ExecuteNonQuery(connection, query.ToString());
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    logger.Error("Error: " + e.Message);
                    return false;
                }
            }
            return true;
        }

        private static string QuoteIdentifier(string name)
        {
            // 따옴표 없는 식별자처럼 ASCII 대문자를 소문자로 바꾸고 큰따옴표로 감싼다
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in name)
            {
                // 'A' (65) + 32 gives 'a' (97). Only ASCII letters are folded. Item"Data becomes
                // "item""data".
                if (c >= 'A' && c <= 'Z') sb.Append((char)(c + 32));
                else if (c == '"') sb.Append("\"\"");
                else sb.Append(c);
            }
            return sb.Append('"').ToString();
        }

        private void ExecuteNonQuery(NpgsqlConnection connection, string query)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(query, connection))
            {
                // Logs the full SQL, row data included, at Info before running it.
                logger.Info(query);
               command.ExecuteNonQuery();
            }
        }

    }
}
