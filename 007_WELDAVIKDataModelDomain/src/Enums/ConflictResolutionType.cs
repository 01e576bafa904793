/*
 * Flags with power-of-two values, so Insert | Delete equals 5.
 */
using System;

namespace WELDAVIK.DataModel.Domain.Enums
{
    [Flags]
    public enum ConflictResolutionType
    {
        Insert = 1,
        Update = 2,
        Delete = 4,
        Restore = 8
    }
}
