using System;
using System.Threading;
using System.Windows.Forms;

namespace MouseJiggle.Tests
{
    /// <summary>
    /// Runs window code as the program does: on its own STA thread with a message loop.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Calls start on a new STA thread. Timers there run the steps in turn, inside whichever
        /// loop runs at that moment (the tray's, a dialog's), so each step sees what the one
        /// before opened. A failed step ends the loops.
        /// </summary>
        public static void Run(Action start, params Action[] steps)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // Each step's timer is started before the step before it runs: Mono fires no
                // timer while its own tick runs, and a step may open a modal dialog.
                void Schedule(int next)
                {
                    if (next == steps.Length)
                    {
                        return;
                    }
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                    timer.Interval = 300;
                    timer.Tick += (sender, e) =>
                    {
                        timer.Dispose();
                        if (error == null)
                        {
                            Schedule(next + 1);
                            try
                            {
                                steps[next]();
                            }
                            catch (Exception ex)
                            {
                                error = ex;
                                Application.Exit();
                            }
                        }
                    };
                    timer.Start();
                }

                Schedule(0);
                try
                {
                    start();
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            bool ended = thread.Join(TimeSpan.FromSeconds(60));
            if (error != null)
            {
                // Passed on as text: the assertion types can't cross an AppDomain.
                throw new Exception(error.ToString());
            }
            if (!ended)
            {
                throw new TimeoutException("The message loop did not end.");
            }
        }
    }
}
