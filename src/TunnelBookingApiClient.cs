/*
 * Fetches one day's bookings and the pro flyer list from a JSON API, deserializing with Newtonsoft
 * settings that combine a fixed Pilot record converter with caller-supplied converters. The static
 * polling methods each build one client and then loop forever: fetch, pass each item to a
 * callback, trace any exception, wait the interval, repeat.
 */
using ACL;
using ACL.Sys;

namespace GarreMex.TunnelBookingApi;

public class TunnelBookingApiClient<TOrderID, TOrderItemID, TProFlyerID> : JsonApiClient
{
    private static readonly Newtonsoft.Json.JsonConverter[] JsonConverters =
    {
        new RecordMemberArray<Pilot>.Converter()
    };

    protected override Newtonsoft.Json.JsonSerializerSettings JsonSerializerSettings => _JsonSerializerSettings;

    private readonly Newtonsoft.Json.JsonSerializerSettings _JsonSerializerSettings = new()
    {
        TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None
    };

    public TunnelBookingApiClient(string baseUrl, params Newtonsoft.Json.JsonConverter[] jsonConverters)
        : base(baseUrl)
    {
        // Built-in converters come first, then the caller's; the list is set once, in the
        // constructor.
        _JsonSerializerSettings.Converters = JsonConverters.Concat(jsonConverters).ToArray();
    }

    public Task<TunnelBooking<TOrderID, TOrderItemID>[]?> GetDayEntries(DateOnly date)
    {
        return GetData<TunnelBooking<TOrderID, TOrderItemID>[]>("bookings", new Dictionary<string, string>
        {
            ["version"] = "1",
            ["date"] = date.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture)
        });
    }

    public Task<ProFlyer<TProFlyerID>[]?> GetProFlyers()
    {
        return GetData<ProFlyer<TProFlyerID>[]>("proflyers", new Dictionary<string, string>
        {
            ["version"] = "1"
        });
    }

    public static async Task GetBookings(
        string apiUrl,
        TimeSpan updateInterval,
        Func<DateOnly> getDay,
        Action<TunnelBooking<TOrderID, TOrderItemID>> bookingAction,
        params Newtonsoft.Json.JsonConverter[] jsonConverters
    )
    {
        var client = new TunnelBookingApiClient<TOrderID, TOrderItemID, TProFlyerID>(apiUrl, jsonConverters);

        while (true)
        {
            try
            {
                // getDay is called on every pass, so the requested day follows whatever the
                // delegate returns at that moment.
                var bookings = await client.GetDayEntries(getDay());

                // A null result skips the callbacks for this pass only.
                if (bookings is not null)
                    foreach (var booking in bookings)
                        bookingAction(booking);
            }
            catch (Exception exception)
            {
                // Exceptions from the fetch or from bookingAction are only traced; a throwing
                // callback ends this pass's remaining items, not the loop.
                System.Diagnostics.Trace.WriteLine(exception);
            }

            // The wait follows each pass, so passes are spaced by fetch time plus the interval;
            // nothing cancels or exits the loop.
            await Task.Delay(updateInterval);
        }
    }

    public static async Task GetProFlyers(
        string apiUrl,
        TimeSpan updateInterval,
        Action<ProFlyer<TProFlyerID>> proFlyerAction,
        params Newtonsoft.Json.JsonConverter[] jsonConverters
    )
    {
        var client = new TunnelBookingApiClient<TOrderID, TOrderItemID, TProFlyerID>(apiUrl, jsonConverters);

        while (true)
        {
            try
            {
                var proFlyers = await client.GetProFlyers();

                if (proFlyers is not null)
                    foreach (var proFlyer in proFlyers)
                        proFlyerAction(proFlyer);
            }
            catch (Exception exception)
            {
                // Same handling as the bookings loop: trace and retry after the delay.
                System.Diagnostics.Trace.WriteLine(exception);
            }

            await Task.Delay(updateInterval);
        }
    }
}
