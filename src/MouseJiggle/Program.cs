/*
 * Runs a tray-only Windows Forms app that, once TurboActivate reports it as activated, keeps the
 * system and display awake through PowerHelper. Main checks activation, runs the external
 * activation wizard if needed and checks again, then startApp uses a named mutex so only the first
 * running instance builds the tray icon and menu. Menu handlers keep the "enabled" and "disabled"
 * items opposite, save each choice to user settings and add or remove the login Run registry
 * value. Application.Run pumps messages until Exit_Click calls Application.Exit, after which the
 * mutex is released.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using wyDay.TurboActivate;

using Microsoft.Win32;


namespace MouseJiggle
{
    internal static class Program
    {
        private static NotifyIcon icn;
        /// <summary>
        /// Holds the menu items in display order; the tray context menu is built from this list,
        /// and the handlers find items again by their Name.
        /// </summary>
        private static List<MenuItem> items = new List<MenuItem>();
        /// <summary>
        /// Opened writable on the current user's Run key when the type initializes; a value here
        /// holding the executable path makes Windows start the app at login.
        /// </summary>
        private static RegistryKey rkApp = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
        private static Manager notify = new Manager();
        /// <summary>
        /// Created already owned and named after the product, so createdNew is true only in the
        /// first process to create it. Static initializers run in textual order, so giving
        /// createdNew an initializer of its own would overwrite the value this constructor writes.
        /// </summary>
        private static Mutex m = new Mutex(true, Application.ProductName, out createdNew);
        private static bool createdNew;

        // The actual instance of TurboActivate
        private static readonly TurboActivate ta = new TurboActivate("YOUR_TURBOACTIVATE_VERSION_GUID", null);



        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int X, int Y);

        [STAThread]
        private static void Main()
        {
            // When the first check fails, the wizard runs and the status is read again; each read
            // shows its own message if TurboActivate throws.
            if (CheckIfActivated())
            {
                startApp();
            }
            else if (!CheckIfActivated())
            { // i.e. we're NOT activated
                // show the TurboActivate API dialog
                Activate();
                // now check if we have been activated
                if (CheckIfActivated())
                {
                    startApp();
                }
                else
                {
                    MessageBox.Show("Could not be activated!");
                    Application.Exit();
                }
            }
        }

        private static void startApp()
        {
            // False means another process holds the named mutex, so this one only shows a message
            // and Main returns without a tray icon.
            if (createdNew)
            {
                InitApp();
            }
            else
            {
                MessageBox.Show("MouseJiggle is already running!", "MouseJiggle");
            }
        }

        /// <summary>
        /// Starts TurboActivate.exe from the executable's own folder and blocks until it exits, so
        /// the check that follows in Main sees the wizard's result.
        /// </summary>
        private static void Activate()
        {
            // Run the activation wizard GUI
            var p = new Process();
            p.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TurboActivate.exe");
            p.EnableRaisingEvents = true;
            p.Start();
            p.WaitForExit();
        }

        /// <summary>
        /// A TurboActivateException is shown to the user and then treated as not activated.
        /// </summary>
        private static bool CheckIfActivated()
        {
            try
            {
                bool is_activated = ta.IsActivated();
                return is_activated;
            }
            catch (TurboActivateException e)
            {
                MessageBox.Show("Failed to check if activated: " + e.Message);
                return false;
            }
        }

        private static void InitApp()
        {

            // Must run before any control is created for visual styles to apply to it.
            Application.EnableVisualStyles();

            icn = new NotifyIcon();
            icn.DoubleClick += new EventHandler(icn_Click);

            // AutoStart
            MenuItem mi = new MenuItem();
            // This Name is the key used by every MenuItems["..."] lookup in the handlers, so
            // renaming it here breaks them.
            mi.Name = "autostart";
            mi.Text = "Auto Start on Login";
            mi.Checked = Properties.Settings.Default.autostart;
            mi.Click += new EventHandler(Autostart_Click);
            items.Add(mi);

            // Enable
            mi = new MenuItem();
            mi.Name = "enabled";
            mi.Text = "Activate MouseJiggle";
            // The "enabled" and "disabled" items start as opposites taken from the same saved
            // setting.
            mi.Checked = Properties.Settings.Default.enabled;
            mi.Click += new EventHandler(Enabled_Click);
            items.Add(mi);

            // Disable
            mi = new MenuItem();
            mi.Name = "disabled";
            mi.Text = "De-Activate MouseJiggle";
            mi.Checked = !Properties.Settings.Default.enabled;
            mi.Click += new EventHandler(Disabled_Click);
            items.Add(mi);

            // Add Exit
            mi = new MenuItem();
            mi.Name = "exit";
            mi.Text = "Exit";
            mi.Click += new EventHandler(Exit_Click);
            items.Add(mi);


            // Attach TrayMenu
            icn.ContextMenu = new ContextMenu(items.ToArray());


            // Display tray icon
            icn.Visible = true;
            // Uses the running executable's own associated icon as the tray icon.
            icn.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            icn.BalloonTipIcon = ToolTipIcon.Info;
            notify.Alert("Hi, I am here in the taskbar in case you need me!", "MouseJiggle", NotificationType.Custom, Color.Black, Properties.Resources.mouse);

            // Check if need to be activated
            if (Properties.Settings.Default.enabled)
            {
                PowerHelper.ForceSystemAwake();
            }

            // Reapplies the saved settings; with autostart on, the Run value is rewritten with the
            // current executable path at every start.
            startDefault();

            //Start application
            Application.Run();
            // Reached only after the message loop ends; releases the mutex owned by this thread
            // since the type initialized.
            m?.ReleaseMutex();
        }

        /// <summary>
        /// Checks "disabled", unchecks "enabled", saves false and calls SetThreadExecutionState
        /// with ES_CONTINUOUS alone, clearing the keep-awake flags.
        /// </summary>
        private static void Disabled_Click(object sender, EventArgs e)
        {
            icn.ContextMenu.MenuItems["enabled"].Checked = false;
            icn.ContextMenu.MenuItems["disabled"].Checked = true;
            // The setting is read back from the item's check state, so the menu and saved value
            // stay equal.
            Properties.Settings.Default.enabled = icn.ContextMenu.MenuItems["enabled"].Checked;
            PowerHelper.ResetSystemDefault();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Mirror of Disabled_Click: checks "enabled", saves true and keeps the display and system
        /// awake until reset.
        /// </summary>
        private static void Enabled_Click(object sender, EventArgs e)
        {
            icn.ContextMenu.MenuItems["disabled"].Checked = false;
            icn.ContextMenu.MenuItems["enabled"].Checked = true;
            Properties.Settings.Default.enabled = icn.ContextMenu.MenuItems["enabled"].Checked;
            PowerHelper.ForceSystemAwake();
            Properties.Settings.Default.Save();
            
        }

        private static void Autostart_Click(object sender, EventArgs e)
        {
            // Flips the check; the saved setting and Run value then follow it, so true writes
            // ProductName = executable path and false deletes that value.
            icn.ContextMenu.MenuItems["autostart"].Checked = !icn.ContextMenu.MenuItems["autostart"].Checked;
            Properties.Settings.Default.autostart = icn.ContextMenu.MenuItems["autostart"].Checked;
            Properties.Settings.Default.Save();

            if (Properties.Settings.Default.autostart)
            {
                rkApp.SetValue(Application.ProductName, Application.ExecutablePath);
            }
            else
            {
                // Passing false makes a missing value a no-op instead of an exception.
                rkApp.DeleteValue(Application.ProductName, false);
            }

        }

        /// <summary>
        /// Called once from InitApp after the menu exists, because every step here looks items up
        /// by Name in icn.ContextMenu.
        /// </summary>
        private static void startDefault()
        {
            if (Properties.Settings.Default.autostart)
            {
                icn.ContextMenu.MenuItems["autostart"].Checked = Properties.Settings.Default.autostart;
                Properties.Settings.Default.autostart = icn.ContextMenu.MenuItems["autostart"].Checked;
                Properties.Settings.Default.Save();

                if (Properties.Settings.Default.autostart)
                {
                    rkApp.SetValue(Application.ProductName, Application.ExecutablePath);
                }
                else
                {
                    rkApp.DeleteValue(Application.ProductName, false);
                }
            }

            // For example, with enabled saved as true, "enabled" ends checked, "disabled"
            // unchecked and the system is kept awake.
            if (Properties.Settings.Default.enabled)
            {
                icn.ContextMenu.MenuItems["disabled"].Checked = false;
                icn.ContextMenu.MenuItems["enabled"].Checked = true;
                Properties.Settings.Default.enabled = icn.ContextMenu.MenuItems["enabled"].Checked;
                PowerHelper.ForceSystemAwake();
                Properties.Settings.Default.Save();
            }
        }


        /// <summary>
        /// Hides and disposes the tray icon so it does not linger, restores default power
        /// behaviour, then ends the message loop so InitApp can release the mutex.
        /// </summary>
        private static void Exit_Click(object sender, EventArgs e)
        {
            icn.Visible = false;
            // Release icon memory
            icn.Icon = null;
            // Dispose of resources taken by the tray icon
            icn.Dispose();
            PowerHelper.ResetSystemDefault();
            // Exit program
            Application.Exit();
        }

        /// <summary>
        /// Shows the about form modally on a double-click of the tray icon.
        /// </summary>
        private static void icn_Click(object sender, EventArgs e)
        {
            frmAbout about = new frmAbout();
            about.ShowDialog();
            // A closed modal form is only hidden, so it is disposed here.
            about.Dispose();
        }


    }
}
