// Stand-in for the game's ad-configuration server, the host of Config_Android.SERVER_URL. It answers
// GET /advertise/getcountry and GET /advertise/advlist from advertise.json beside it. Start it on
// this machine only (--urls http://127.0.0.1:PORT) and point the game's http_proxy at it: the game's
// requests then reach it in proxy form, with no change to the game's code.
using System;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create(args);
JsonElement answers = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "advertise.json"))).RootElement;
app.MapGet("/advertise/getcountry", () => Results.Text(answers.GetProperty("getcountry").GetRawText(), "application/json"));
app.MapGet("/advertise/advlist", () => Results.Text(answers.GetProperty("advlist").GetRawText(), "application/json"));
app.Run();
