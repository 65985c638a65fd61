// Stands in for the tunnel booking API server: answers from stubs/data.json.
using System.Net;
using System.Text.Json.Nodes;

var data = JsonNode.Parse(File.ReadAllText("stubs/data.json"))!;
var listener = new HttpListener();
listener.Prefixes.Add(args[0]);
listener.Start();
while (true)
{
    var context = await listener.GetContextAsync();
    var date = context.Request.QueryString["date"];
    var answer = context.Request.Url!.Segments[^1] switch
    {
        "bookings" => $"[{string.Join(",", data["bookings"]!.AsArray().Where(b => b!["Time"]!.GetValue<DateTime>().ToString("yyyyMMdd") == date))}]",
        "proflyers" => data["proflyers"]!.ToJsonString(),
        _ => null
    };
    context.Response.StatusCode = answer is null ? 404 : 200;
    context.Response.Close(System.Text.Encoding.UTF8.GetBytes(answer ?? ""), false);
}
