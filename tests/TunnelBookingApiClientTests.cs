/*
 * Starts the client's polls against a local HttpListener, then answers each request in turn and
 * checks its path and query, and finally checks what the callback collected.
 */
using System.Net;
using System.Text;
using Newtonsoft.Json.Converters;
using Xunit;

namespace GarreMex.TunnelBookingApi.Tests;

public class TunnelBookingApiClientTests
{
    private readonly HttpListener Listener = new();
    /// <summary>
    /// The port is picked at random from 20000 to 59999, and HttpListener prefixes must end in the
    /// slash that the constructor adds.
    /// </summary>
    private readonly string Url = $"http://localhost:{Random.Shared.Next(20000, 60000)}/api";

    public TunnelBookingApiClientTests()
    {
        Listener.Prefixes.Add(Url + "/");
        Listener.Start();
    }

    private async Task<string> Answer(int status, string body)
    {
        // Waits at most ten seconds for the next request, so a poll that stops fails the test
        // instead of hanging it.
        var context = await Listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10));
        context.Response.StatusCode = status;
        context.Response.Close(Encoding.UTF8.GetBytes(body), false);
        return context.Request.Url!.PathAndQuery;
    }

    [Fact]
    public async Task GetBookingsPollsEachDay()
    {
        var day = new DateOnly(2026, 12, 30);
        var bookings = new List<TunnelBooking<int, int>>();
        _ = TunnelBookingApiClient<int, int, int>.GetBookings(Url, TimeSpan.Zero, () => day = day.AddDays(1), bookings.Add);
        await Answer(500, "");
        await Answer(200, "null");
        var booking = """{"OrderID":1,"Pilots":[{"Name":"Ann"},{"Name":"Bo"}]}""";
        // Each poll calls the day function once: the 500 and null replies used 31 December and 1
        // January, so this third poll asks for 2 January.
        Assert.Equal("/api/bookings?version=1&date=20270102", await Answer(200, $"[{booking},{booking}]"));
        await Answer(200, "null");
        Assert.Equal(2, bookings.Count);
        Assert.Equal(["Ann", "Bo"], bookings[0].Pilots.Select(p => p.Name));
        Assert.Equal(bookings[0], bookings[1]);
    }

    [Fact]
    public async Task GetProFlyersPollsWithTheCallersConverter()
    {
        var proFlyers = new List<ProFlyer<DateTime>>();
        _ = TunnelBookingApiClient<int, int, DateTime>.GetProFlyers(Url, TimeSpan.Zero, proFlyers.Add, new UnixDateTimeConverter());
        Assert.Equal("/api/proflyers?version=1", await Answer(200, """[{"ID":7,"Name":"Cy"},{"ID":8,"Name":"Di"}]"""));
        await Answer(200, "null");
        // The caller's converter reads IDs as Unix seconds, so ID 7 becomes the epoch plus seven
        // seconds.
        Assert.Equal([new(DateTime.UnixEpoch.AddSeconds(7), "Cy"), new(DateTime.UnixEpoch.AddSeconds(8), "Di")], proFlyers);
    }
}
