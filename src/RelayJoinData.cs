/*
 * Relay allocation data for joining, with the host fields plus HostConnectionData; copies of the
 * struct share the same byte arrays.
 */
using System;

public struct RelayJoinData
{
    public string JoinCode;
    public string IPV4Address;
    public ushort Port;
    public Guid AllocationID;
    public byte[] allocationIdBytes;
    public byte[] ConnectionData;
    public byte[] HostConnectionData;
    public byte[] Key;
}
