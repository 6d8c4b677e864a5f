/*
 * Relay allocation data for a host: join code, address and port, allocation ID and byte payloads;
 * copies of the struct share the same arrays.
 */
using System;


public struct RelayHostData
{
    public string JoinCode;
    public string IPV4Address;
    public ushort Port;
    public Guid AllocationID;
    public byte[] allocationIdBytes;
    public byte[] ConnectionData;
    public byte[] Key;
}
