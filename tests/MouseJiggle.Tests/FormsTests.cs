/*
 * Tests Manager's alert windows and the About box by running them through Ui.Run on an STA thread,
 * checking colours, layout and text, and that the timer or a click closes each window.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MouseJiggle.Tests
{
    public class FormsTests
    {
        [Fact]
        public void Alert_ShowsMessageTitleAndImageInCustomColour_ThenClosesItself()
        {
            Bitmap image = new Bitmap(8, 8);
            Form alert = null;
            Ui.Run(() =>
            {
                new Manager().Alert("message", "title", NotificationType.Custom, Color.Purple, image);
                // Alert shows its form without a loop of its own, so the form is already in
                // OpenForms here; Single fails if any other form is still open.
                alert = Application.OpenForms.Cast<Form>().Single();
                Assert.True(alert.Visible && alert.TopMost && !alert.ShowInTaskbar && alert.FormBorderStyle == FormBorderStyle.None);
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                // The alert's bottom-right corner must meet the working area's corner.
                Assert.Equal(new Point(area.Right, area.Bottom), new Point(alert.Right, alert.Bottom));
                Assert.Equal(new[] { "title", "message" }, alert.Controls.OfType<Label>().Select(l => l.Text));
                Assert.Same(image, alert.Controls.OfType<PictureBox>().Single().Image);
                Assert.Equal(Color.Purple, alert.BackColor);
                // Purple is (128, 0, 128), so its brightness is (38272 + 0 + 14592) / 1000 = 52,
                // below 150, and the text turns white.
                Assert.Equal(Color.White, alert.ForeColor);
                // No steps are given, so only Alert's 5-second timer can close the form and end
                // this loop before Ui.Run's 60-second limit.
                Application.Run(alert);
            });
            // A form closed while shown without ShowDialog is disposed.
            Assert.True(alert.IsDisposed);
        }

        [Fact]
        public void Alert_OfOtherType_UsesItsOwnColourWithDarkText_AndClosesOnClick()
        {
            Form alert = null;
            Ui.Run(() =>
            {
                // For any type but Custom the colour argument is ignored; a null image is
                // accepted.
                new Manager().Alert("message", "title", NotificationType.Warning, Color.Purple, null);
                alert = Application.OpenForms.Cast<Form>().Single();
                Assert.Equal(Color.Orange, alert.BackColor);
                // Orange is (255, 165, 0): (76245 + 96855 + 0) / 1000 = 173, not below 150, so the
                // text is black.
                Assert.Equal(Color.Black, alert.ForeColor);
                Application.Run(alert);
            }, () => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(alert.Controls[2], new object[] { EventArgs.Empty }));
            Assert.True(alert.IsDisposed);
        }

        [Fact]
        public void About_ShowsNameAndVersion_AndClosesOnOk()
        {
            frmAbout about = null;
            DialogResult result = DialogResult.None;
            Ui.Run(() =>
            {
                about = new frmAbout();
                result = about.ShowDialog();
            }, () =>
            {
                // Application.ProductVersion comes from this attribute when the assembly has it.
                string version = typeof(frmAbout).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
                Assert.Equal(new[] { "MouseJiggle", "Version " + version }, about.Controls.OfType<Label>().Select(l => l.Text));
                // The OK button's DialogResult is OK, so clicking it ends ShowDialog's loop and
                // ShowDialog returns OK.
                about.AcceptButton.PerformClick();
            });
            Assert.Equal(DialogResult.OK, result);
        }
    }
}
