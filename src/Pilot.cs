/*
 * Holds one pilot's name, listed in each booking's Pilots.
 */
namespace GarreMex.TunnelBookingApi;

public record Pilot(string Name);
