/*
 * Check the request pipeline and the sheet import: protocol 0 answering, dispatch error codes,
 * protocol 100's data download, how the workbook splits into client JSON and the excel PostgreSQL
 * schema, how the import survives a dropped schema or bad SQL, and the roulette pages.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using Npgsql;
using Server.Git;
using Server.System;
using Xunit;

namespace Server.Tests;

public class SystemTests : ServerTest
{
    public SystemTests(WebApplicationFactory<Program> factory) : base(factory)
    {
    }

    [Fact]
    public void StartServesAwakeTest()
    {
        Assert.Equal(200, (int)Post(0, "{}")["status"]!);
    }

    [Fact]
    public void DispatchAnswersErrors()
    {
        // Unknown protocol gives 404; a missing field or a JSON null body gives 501; unparsable
        // JSON gives 500.
        Assert.Equal(404, (int)Post(999, "{}")["status"]!);
        Assert.Equal(501, (int)Post(202, "{\"uuid\":\"\"}")["status"]!);
        Assert.Equal(501, (int)Post(0, "null")["status"]!);
        Assert.Equal(500, (int)Post(0, "{")["status"]!);
    }

    [Fact]
    public void DownlodeSendsDataOnlyToOtherVersion()
    {
        // A client on the current version gets empty data; any other version gets the version plus
        // the gzipped remote excel.json.
        var current = Post(100, new { version = ProtocolProcessor.version });
        Assert.Equal("", (string)current["data"]!);

        var old = Post(100, new { version = "old" });
        Assert.Equal(ProtocolProcessor.version, (string)old["version"]!);
        Assert.Equal(RemoteFile("excel.json"), Decompress((string)old["data"]!));
    }

    [Fact]
    public void ExcelPatchSplitsServerAndClientSheets()
    {
        // 클라이언트 JSON: client, all 시트에서 server 열을 뺀 것
        var json = JObject.Parse(RemoteFile("excel.json"));
        // Only Equipment and Text reach the client, and Equipment row 4 has no server-only price
        // column.
        Assert.Equal(new[] { "Equipment", "Text" }, json.Properties().Select(p => p.Name));
        Assert.Equal("{\"index\":4,\"part\":5,\"name\":\"Bat\"}", json["Equipment"]!["4"]!.ToString(Newtonsoft.Json.Formatting.None));
        Assert.Equal("홈런", (string)json["Text"]!["1"]!["ko"]!);
        // cryptoData must decompress to the same client JSON once both sides are reformatted.
        Assert.Equal(json.ToString(), JObject.Parse(Decompress(ProtocolProcessor.cryptoData)).ToString());
        Assert.Equal("1.0.0", ProtocolProcessor.version);
        // The server's Equipment cache comes from the same sheet, giving part 5 for id 4.
        Assert.Equal(5, Statics.equipmentExcel.getEquipmentData(4).part);

        // excel 스키마: server, all 시트에서 client 열을 뺀 것
        using var connection = new NpgsqlConnection(Statics.EXCEL_SQL_URL);
        connection.Open();
        string Query(string sql) => new NpgsqlCommand(sql, connection).ExecuteScalar()!.ToString()!;
        // Text has no table here, since it is a client-only sheet.
        Assert.Equal("equipment,event,stadium", Query("SELECT string_agg(table_name, ',' ORDER BY table_name) FROM information_schema.tables WHERE table_schema = 'excel'"));
        Assert.Equal("index,part,price", Query("SELECT string_agg(column_name, ',' ORDER BY ordinal_position) FROM information_schema.columns WHERE table_schema = 'excel' AND table_name = 'equipment'"));
        Assert.Equal("300", Query("SELECT price FROM excel.equipment WHERE index = 4"));
        Assert.Equal("3", Query("SELECT count(*) FROM excel.stadium"));
        // Row 2 checks that each column type round-trips: integer, boolean printed as f, real and
        // timestamp.
        Assert.Equal("Sajik 25000 f 0.75 2026-04-01 18:30:00", Query("SELECT concat_ws(' ', name, capacity, is_open, ratio, open_time) FROM excel.stadium WHERE index = 2"));
        // 빈 칸은 NULL, 데이터 행이 없는 시트는 빈 테이블
        Assert.Equal("Gocheok", Query("SELECT concat_ws(' ', name, capacity, is_open, ratio, open_time) FROM excel.stadium WHERE index = 3"));
        Assert.Equal("0", Query("SELECT count(*) FROM excel.event"));
    }

    [Fact]
    public void ExcelPatchKeepsOrRebuildsTables()
    {
        using var connection = new NpgsqlConnection(Statics.EXCEL_SQL_URL);
        connection.Open();
        string Query(string sql) => new NpgsqlCommand(sql, connection).ExecuteScalar()!.ToString()!;

        // 첫 배포: excel 스키마가 없어도 만든다
        new NpgsqlCommand("DROP SCHEMA excel CASCADE", connection).ExecuteNonQuery();
        // Init rebuilds the missing schema from scratch, restoring four equipment rows.
        new XlsxToJson().Init();
        Assert.Equal("4", Query("SELECT count(*) FROM excel.equipment"));

        // SQL 오류면 실패를 알리고 기존 테이블은 그대로
        var broken = new Sheet("Broken", new List<string> { "index", "count" }, new List<string> { "server", "server" }, new List<string> { "long", "int" },
            new Dictionary<long, Dictionary<string, object>> { { 1, new Dictionary<string, object> { { "index", 1 }, { "count", "many" } } } });
        // The string "many" can't go in Broken's int column, which is what makes its SQL fail.
        Assert.False(new ExcelSQL(new List<Sheet> { broken }).DataUpdate());
        Assert.Equal("4", Query("SELECT count(*) FROM excel.equipment"));

        // 워크북을 못 읽어도 초기화는 끝난다
        new FailedScript().Init();
    }

    /// <summary>
    /// Overrides ChangeScript with an empty string so Init runs without a readable workbook; the
    /// test passes when Init returns without throwing.
    /// </summary>
    private class FailedScript : AbstractGit
    {
        public override string ChangeScript() => "";
    }

    [Fact]
    public async Task RoulettePageAndResult()
    {
        // GET /spin serves the page, and posting selectedText returns a sentence naming it.
        Assert.Contains("Spin the Roulette!", await client.GetStringAsync("/spin"));
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "selectedText", "Bat" } });
        Assert.Equal("The roulette landed on: Bat!", await (await client.PostAsync("/spin/random", form)).Content.ReadAsStringAsync());
    }
}
