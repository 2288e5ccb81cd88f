/*
 * Internal permission flags with seven single bits; All, 127, is the OR of every bit from Read to
 * Manage.
 */
using System;

namespace App.Reporting
{
    [Flags]
    internal enum PermissionFlags : int
    {
        None = 0,
        Read = 1,
        Write = 2,
        Execute = 4,
        Delete = 8,
        Share = 16,
        Admin = 32,
        Manage = 64,
        All = 127,
    }
}
