/*
 * Holds one booking: order and item IDs of caller-chosen types, its time and pilots.
 */
using ACL.Sys;

namespace GarreMex.TunnelBookingApi;

public record TunnelBooking<TOrderID, TOrderItemID>(TOrderID OrderID, TOrderItemID OrderItemID, DateTime Time, RecordMemberArray<Pilot> Pilots);
