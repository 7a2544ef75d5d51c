/*
 * Copies three settings into Statics, runs XlsxToJson().Init, then maps the numeric protocol POST
 * route and the two roulette routes.
 */
using Server.Git;
using Server.HTML;
using Server.System;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

Statics.SQL_URL = app.Configuration["SQL_URL"]!;
Statics.EXCEL_SQL_URL = app.Configuration["EXCEL_SQL_URL"]!;
Statics.remoteUrl = app.Configuration["remoteUrl"]!;

new XlsxToJson().Init();

app.MapPost("/{protocol}", ProtocolProcessor.Process);
app.MapGet("/spin", Spin.Main);
app.MapPost("/spin/random", Spin.Random);

app.Run();
