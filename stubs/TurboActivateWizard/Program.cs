// Stand-in for the TurboActivate activation wizard (TurboActivate.exe), which MouseJiggle starts
// beside its own exe. The licence server it would ask can't be reached here, so it activates
// nothing: it says so and exits non-zero.
using System;

internal static class Program
{
    private static int Main()
    {
        Console.Error.WriteLine("TurboActivate stand-in: no licence server here, nothing was activated.");
        return 1;
    }
}
