/*
 * Holds two non-null references fixed at construction; the constructor rejects a null in either
 * slot with ArgumentNullException, checking first before second.
 */
using System;

namespace App.Reporting
{
public class Pair<TFirst, TSecond> where TFirst : class where TSecond : class
{
    private TFirst first;

    private TSecond second;

    public TFirst First
    {
        get
        {
            return first;
        }
    }

    public TSecond Second
    {
        get
        {
            return second;
        }
    }

    public Pair(TFirst first, TSecond second)
    {
        if (first == null)
        {
            throw new ArgumentNullException(StringResources.ReadString(36267));
        }
        if (second == null)
        {
            throw new ArgumentNullException(StringResources.ReadString(36308));
        }
        // Fields are assigned only after both checks pass, and no member changes them later.
        this.first = first;
        this.second = second;
    }
}
} // namespace App.Reporting
