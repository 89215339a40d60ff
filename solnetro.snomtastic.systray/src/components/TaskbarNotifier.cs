using System;
using System.Drawing;
using System.Windows.Forms;

namespace solnetro.snomtastic.systray.components
{
    /// <summary>
    /// A borderless pop-up at the corner above the taskbar: Show slides it up, keeps it a while, then
    /// slides it down and hides it; Fade slides it down at once.
    /// </summary>
    public class TaskbarNotifier : Form
    {
        public enum TaskbarStates { hidden, appearing, visible, disappearing }

        private const int TickMs = 10;
        private Timer timer = new Timer();
        private TaskbarStates taskbarState = TaskbarStates.hidden;
        private int showStep;
        private int hideStep = 1;
        private int stayMs;

        public bool KeepVisibleOnMouseOver { get; set; }
        public bool ReShowOnMouseOver { get; set; }

        public TaskbarStates TaskbarState
        {
            get { return taskbarState; }
        }

        public TaskbarNotifier()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            timer.Tick += new EventHandler(timer_Tick);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Takes the bitmap as background and its size; pixels of the transparent colour are not shown.
        /// </summary>
        public void SetBackgroundBitmap(Bitmap image, Color transparentColor)
        {
            BackgroundImage = image;
            BackgroundImageLayout = ImageLayout.None;
            TransparencyKey = transparentColor;
            Size = image.Size;
        }

        public void Show(int showMs, int stayMs, int hideMs)
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            this.stayMs = stayMs;
            showStep = Math.Max(1, Height * TickMs / Math.Max(1, showMs));
            hideStep = Math.Max(1, Height * TickMs / Math.Max(1, hideMs));

            Left = area.Right - Width;
            if (taskbarState == TaskbarStates.hidden)
            {
                Top = area.Bottom;
                base.Show();
            }
            taskbarState = TaskbarStates.appearing;
            timer.Interval = TickMs;
            timer.Start();
        }

        public void Fade()
        {
            if (taskbarState == TaskbarStates.hidden)
                return;

            taskbarState = TaskbarStates.disappearing;
            timer.Interval = TickMs;
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            bool mouseOver = Bounds.Contains(Cursor.Position);

            switch (taskbarState)
            {
                case TaskbarStates.appearing:
                    Top = Math.Max(area.Bottom - Height, Top - showStep);
                    if (Top == area.Bottom - Height)
                    {
                        taskbarState = TaskbarStates.visible;
                        timer.Interval = Math.Max(1, stayMs);
                    }
                    break;

                case TaskbarStates.visible:
                    if (KeepVisibleOnMouseOver && mouseOver)
                        break;
                    taskbarState = TaskbarStates.disappearing;
                    timer.Interval = TickMs;
                    break;

                case TaskbarStates.disappearing:
                    if (ReShowOnMouseOver && mouseOver)
                    {
                        taskbarState = TaskbarStates.appearing;
                        break;
                    }
                    Top += hideStep;
                    if (Top >= area.Bottom)
                    {
                        timer.Stop();
                        Hide();
                        taskbarState = TaskbarStates.hidden;
                    }
                    break;
            }
        }
    }
}
