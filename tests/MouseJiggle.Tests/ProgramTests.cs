/*
 * Drives Program through reflection, each test in a fresh AppDomain, with Ui.Run starting it on an
 * STA thread and timed steps clicking the tray menu. Tests save settings and set the Run value
 * before calling startApp, so it starts from a known state, then read back the saved settings, the
 * Run value and the thread's execution state. Each tray test ends by clicking Exit, which ends the
 * message loop so Ui.Run can return. Tests may not run in parallel: they share one mutex name, the
 * saved settings, the Run key and the set of open forms.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using MouseJiggle.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MouseJiggle.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Used as the mutex name, the Run value name and the name of each test's AppDomain.
        /// </summary>
        private const string Product = "MouseJiggle";
        /// <summary>
        /// Execution states as SetThreadExecutionState reports them: Awake has ES_CONTINUOUS,
        /// ES_SYSTEM_REQUIRED and ES_DISPLAY_REQUIRED set, Default has ES_CONTINUOUS alone.
        /// </summary>
        private const uint Awake = 0x80000003, Default = 0x80000000;
        /// <summary>
        /// Lets the reflection helpers reach private members, whether static or instance.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        [Fact]
        public void Main_WithoutLicence_ShowsMessageAndStartsNoTray()
        {
            InFreshProgram(() =>
            {
                string shown = null;
                // The message box is modal, so this step runs inside its loop; closing it lets
                // Main return and the thread end.
                Ui.Run(() => Call("Main"), () => shown = CloseMessageBox());
                Assert.Equal("Could not be activated!", shown);
                // The tray icon field is still null, so no tray was built.
                Assert.Null(Icon());
            });
        }

        [Fact]
        public void StartApp_WhenAnotherCopyRuns_ShowsMessageAndStartsNoTray()
        {
            InFreshProgram(() =>
            {
                string shown = null;
                // Owning the mutex under the product name makes startApp find a copy already
                // running; it is released on this same thread, since only the owning thread may
                // release a Mutex.
                using (Mutex other = new Mutex(true, Product))
                {
                    Ui.Run(() => Call("startApp"), () => shown = CloseMessageBox());
                    other.ReleaseMutex();
                }
                Assert.Equal("MouseJiggle is already running!", shown);
                Assert.Null(Icon());
            });
        }

        [Fact]
        public void StartApp_ShowsMenuAndGreetingAndReappliesSettings()
        {
            InFreshProgram(() =>
            {
                Settings.Default.enabled = Settings.Default.autostart = true;
                Settings.Default.Save();
                // The Run value points elsewhere, so the test can see startApp rewrite it to this
                // executable's path.
                RunKey().SetValue(Product, "moved.exe");
                Ui.Run(() => Call("startApp"), () =>
                {
                    Assert.Equal(new[] { "Auto Start on Login", "Activate MouseJiggle", "De-Activate MouseJiggle", "Exit" },
                        Icon().ContextMenu.MenuItems.Cast<MenuItem>().Select(i => i.Text));
                    Assert.True(Item("autostart").Checked && Item("enabled").Checked && !Item("disabled").Checked);
                    Assert.Equal(Application.ExecutablePath, RunKey().GetValue(Product));
                    // Enabled was saved as true, so the wake request is already on once the tray
                    // runs.
                    Assert.Equal(Awake, State());
                    // The greeting alert must be the only open form while the tray runs.
                    Form greeting = Application.OpenForms.Cast<Form>().Single();
                    Assert.NotNull(greeting.Controls.OfType<PictureBox>().Single().Image);
                    Assert.Contains(greeting.Controls.OfType<Label>(), l => l.Text == "Hi, I am here in the taskbar in case you need me!");
                    // Exit ends the tray loop, so Ui.Run returns.
                    Item("exit").PerformClick();
                });
            });
        }

        [Fact]
        public void ActivateAndDeactivate_SetWakeRequestAndSaveIt()
        {
            InFreshProgram(() =>
            {
                Settings.Default.enabled = false;
                Settings.Default.Save();
                Ui.Run(() => Call("startApp"), () =>
                {
                    Item("enabled").PerformClick();
                    // Reload rereads what was saved, so the assertion checks that the click saved
                    // the setting, not just that it changed the value in memory.
                    Settings.Default.Reload();
                    Assert.True(Item("enabled").Checked && !Item("disabled").Checked && Settings.Default.enabled);
                    Assert.Equal(Awake, State());

                    Item("disabled").PerformClick();
                    Settings.Default.Reload();
                    Assert.True(!Item("enabled").Checked && Item("disabled").Checked && !Settings.Default.enabled);
                    // Deactivating leaves the continuous flag alone, which clears the wake
                    // request.
                    Assert.Equal(Default, State());
                    Item("exit").PerformClick();
                });
            });
        }

        [Fact]
        public void AutoStart_TogglesRunValueAndSavesIt()
        {
            InFreshProgram(() =>
            {
                Settings.Default.autostart = false;
                Settings.Default.Save();
                // Passing false makes DeleteValue quiet when the value is absent, so the test
                // starts without a Run value either way.
                RunKey().DeleteValue(Product, false);
                Ui.Run(() => Call("startApp"), () =>
                {
                    Item("autostart").PerformClick();
                    Settings.Default.Reload();
                    Assert.True(Item("autostart").Checked && Settings.Default.autostart);
                    Assert.Equal(Application.ExecutablePath, RunKey().GetValue(Product));

                    Item("autostart").PerformClick();
                    Settings.Default.Reload();
                    Assert.False(Item("autostart").Checked || Settings.Default.autostart);
                    // Turning autostart off deletes the Run value rather than emptying it.
                    Assert.Null(RunKey().GetValue(Product));
                    Item("exit").PerformClick();
                });
            });
        }

        [Fact]
        public void DoubleClickOnIcon_OpensAboutAndDisposesItOnClose()
        {
            InFreshProgram(() =>
            {
                frmAbout about = null;
                // Steps in turn: double-click the icon through its protected OnDoubleClick, close
                // the About box it opened, then exit from the tray menu.
                Ui.Run(() => Call("startApp"),
                    () => typeof(NotifyIcon).GetMethod("OnDoubleClick", Hidden).Invoke(Icon(), new object[] { EventArgs.Empty }),
                    () => (about = Application.OpenForms.OfType<frmAbout>().Single()).Close(),
                    () => Item("exit").PerformClick());
                // Closing the About box must also dispose it.
                Assert.True(about.IsDisposed);
            });
        }

        [Fact]
        public void Exit_EndsLoopAndClearsWakeRequestAndMutex()
        {
            InFreshProgram(() =>
            {
                Settings.Default.enabled = true;
                Settings.Default.Save();
                uint state = 0;
                Ui.Run(() =>
                {
                    Call("startApp");
                    // startApp returns only once Exit has ended its loop, and the execution state
                    // belongs to the thread that set it, so it is read here, on the UI thread.
                    state = State();
                }, () => Item("exit").PerformClick());
                // Default means Exit cleared the wake request.
                Assert.Equal(Default, state);
                // Exit must hide the icon and clear its image, or it would stay in the
                // notification area.
                Assert.True(!Icon().Visible && Icon().Icon == null);
                using (Mutex mutex = new Mutex(false, Product))
                {
                    // WaitOne(0) succeeds at once only when no thread holds the mutex, so Exit
                    // must have released it.
                    Assert.True(mutex.WaitOne(0));
                    mutex.ReleaseMutex();
                }
            });
        }

        /// <summary>
        /// Each test gets a Program of its own, as statics are per AppDomain. Under Mono the named
        /// mutex outlives the domain, so it is closed afterwards for the next Program to create.
        /// </summary>
        private static void InFreshProgram(CrossAppDomainDelegate test)
        {
            // Reusing this domain's setup lets the new domain load the same test and program
            // assemblies.
            AppDomain domain = AppDomain.CreateDomain(Product, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The delegate runs inside the new domain, where Program's statics start unset.
                domain.DoCallBack(test);
            }
            finally
            {
                // Kept in the finally block, so a failing test still leaves the name free for the
                // next one.
                domain.DoCallBack(() => ((Mutex)Get("m")).Dispose());
            }
        }

        /// <summary>Closes Mono's message box and returns its text, which it draws.</summary>
        private static string CloseMessageBox()
        {
            // Matched by type name, not by type.
            Form box = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "MessageBoxForm");
            box.Close();
            // The text is read after Close; the field still holds it.
            return (string)box.GetType().GetField("msgbox_text", Hidden).GetValue(box);
        }

        /// <summary>
        /// Static fields only: the target passed is null.
        /// </summary>
        private static object Get(string field) => typeof(Program).GetField(field, Hidden).GetValue(null);

        /// <summary>
        /// Invoked with no arguments, so only parameterless methods can be called.
        /// </summary>
        private static void Call(string method) => typeof(Program).GetMethod(method, Hidden).Invoke(null, null);

        private static NotifyIcon Icon() => (NotifyIcon)Get("icn");

        /// <summary>
        /// Looks items up by Name, so the keys used in these tests must match the names Program
        /// gives its menu items.
        /// </summary>
        private static MenuItem Item(string name) => Icon().ContextMenu.MenuItems[name];

        /// <summary>
        /// Opened writable, so tests can set and delete the value.
        /// </summary>
        private static RegistryKey RunKey() => Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);

        /// <summary>This thread's execution state: a call without ES_CONTINUOUS changes nothing.</summary>
        private static uint State() => (uint)NativeMethods.SetThreadExecutionState(0);
    }
}
