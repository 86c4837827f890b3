// Stand-in for the UnbiasedTime plug-in (cheat-resistant clock): a plain stand-in whose Now is the
// machine's clock.
using System;

public class UnbiasedTime
{
    private static readonly UnbiasedTime instance = new UnbiasedTime();
    public static UnbiasedTime Instance => instance;

    public DateTime Now() => DateTime.Now;
    public DateTime UtcNow() => DateTime.UtcNow;
}
