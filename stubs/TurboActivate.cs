// Stand-in for the TurboActivate library, whose native part and licence server can't be had here.
// It always refuses: IsActivated answers false, whatever was handed in.
using System;

namespace wyDay.TurboActivate
{
    public class TurboActivate
    {
        public TurboActivate(string vGUID, string pdetsFilename)
        {
        }

        public bool IsActivated()
        {
            return false;
        }
    }

    public class TurboActivateException : Exception
    {
    }

    public class StatusArgs : EventArgs
    {
    }
}
