/*
 * Polls the booking API named by the first argument every ten seconds, printing its pro flyers and
 * the bookings of the yyyyMMdd day given second.
 */
#:project ../src/TunnelBookingApi.csproj
using GarreMex.TunnelBookingApi;

var day = DateOnly.ParseExact(args[1], "yyyyMMdd");
var interval = TimeSpan.FromSeconds(10);
// The pro flyer poll is not awaited, so it runs alongside the booking poll that the program
// awaits.
_ = TunnelBookingApiClient<int, int, int>.GetProFlyers(args[0], interval, Console.WriteLine);
await TunnelBookingApiClient<int, int, int>.GetBookings(args[0], interval, () => day,
    b => Console.WriteLine($"{b.Time:HH:mm} order {b.OrderID} item {b.OrderItemID}: {string.Join(", ", b.Pilots.Select(p => p.Name))}"));
