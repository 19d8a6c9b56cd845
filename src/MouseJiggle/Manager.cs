using System;
using System.Drawing;
using System.Windows.Forms;

namespace MouseJiggle
{
    /// <summary>
    /// Shows notifications in small windows at the bottom right of the primary screen. Creating a
    /// Manager opens no window; each Alert opens one, which closes itself after a few seconds or
    /// when clicked.
    /// </summary>
    public class Manager
    {
        // Indexed by NotificationType: Success, Warning, Error, Info.
        private static readonly Color[] colors = { Color.Green, Color.Orange, Color.Red, Color.RoyalBlue };

        public void Alert(string message, string title, NotificationType type, Color color, Image image)
        {
            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.TopMost = true;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.Manual;
            form.Size = new Size(320, 72);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            form.Location = new Point(area.Right - form.Width, area.Bottom - form.Height);
            form.BackColor = type == NotificationType.Custom ? color : colors[(int)type];
            // Light text on dark backgrounds, dark text on light ones.
            Color back = form.BackColor;
            form.ForeColor = (back.R * 299 + back.G * 587 + back.B * 114) / 1000 < 150 ? Color.White : Color.Black;

            PictureBox picture = new PictureBox();
            picture.Image = image;
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            picture.Bounds = new Rectangle(8, 8, 56, 56);

            Label titleLabel = new Label();
            titleLabel.Text = title;
            titleLabel.Font = new Font(form.Font, FontStyle.Bold);
            titleLabel.Bounds = new Rectangle(72, 8, 240, 20);

            Label messageLabel = new Label();
            messageLabel.Text = message;
            messageLabel.Bounds = new Rectangle(72, 28, 240, 36);

            form.Controls.AddRange(new Control[] { picture, titleLabel, messageLabel });

            Timer timer = new Timer();
            timer.Interval = 5000;
            EventHandler close = (sender, e) => form.Close();
            timer.Tick += close;
            form.Click += close;
            foreach (Control control in form.Controls)
            {
                control.Click += close;
            }
            form.FormClosed += (sender, e) => timer.Dispose();

            // Shown before Application.Run, the window is drawn once the message loop runs.
            form.Show();
            timer.Start();
        }
    }
}
