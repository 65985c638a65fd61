/*
 * Pairs a pro flyer's ID, of a caller-chosen type, with its name.
 */
namespace GarreMex.TunnelBookingApi;

public record ProFlyer<TProFlyerID>(TProFlyerID ID, string Name);
