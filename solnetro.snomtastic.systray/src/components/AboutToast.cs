/*
 * Builds a bitmap-skinned popup whose single full-size button shows about and status text. Show
 * works as a toggle: when the popup is hidden, it fills in the text, displays it and starts a
 * five-second timer. When the popup is visible, it hides it instead. The timer tick and a click on
 * the button both end in Hide, which stops the timer and fades the popup out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace solnetro.snomtastic.systray.components
{
	public class AboutToast
	{
		/// <summary>
		/// This is a Windows Forms timer, so Tick runs on the UI thread that owns the popup.
		/// </summary>
		private Timer timer = new Timer();

		private TaskbarNotifier tbAbout;
		private TaskButton aboutButton;
		private Font TitleFont;
		private Font NormalFont;

		public AboutToast()
		{
			this.MakeToast();

			this.timer.Interval = 5000;
			this.timer.Tick += new EventHandler(this.timer_Tick);
		}

		void timer_Tick(object sender, EventArgs e)
		{
			this.Hide();
		}
		private void MakeToast()
		{
			Assembly thisExe = Assembly.GetExecutingAssembly();

			this.tbAbout = new TaskbarNotifier();
			Bitmap imgUp = new Bitmap(thisExe.GetManifestResourceStream("solnetro.snomtastic.systray.images.AboutUp.bmp"));
			Bitmap imgDown = new Bitmap(thisExe.GetManifestResourceStream("solnetro.snomtastic.systray.images.AboutDown.bmp"));
			Bitmap imgOver = new Bitmap(thisExe.GetManifestResourceStream("solnetro.snomtastic.systray.images.AboutOver.bmp"));

			this.tbAbout.SetBackgroundBitmap(imgUp, Color.FromArgb(255, 0, 255));
			this.aboutButton = new TaskButton(imgUp, imgDown, imgOver);
			this.aboutButton.Left = 0;
			this.aboutButton.Top = 0;
			// The size is read after SetBackgroundBitmap, so the button covers whatever area the
			// notifier has at that point.
			this.aboutButton.Height = this.tbAbout.Height;
			this.aboutButton.Width = this.tbAbout.Width;
			this.tbAbout.Controls.Add(this.aboutButton);
			aboutButton.Click += new EventHandler(aboutButton_Click);


			TitleFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold, GraphicsUnit.Point);
			NormalFont = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Regular, GraphicsUnit.Point);
		}

		protected void aboutButton_Click(object sender, EventArgs e)
		{
			this.Hide();
		}

		public void Hide()
		{
			this.timer.Stop();
			this.tbAbout.Fade();
		}
		public void Show(string title, string product, string description, string userName, string phoneIp, DateTime lastCheck)
		{
			// The popup is rebuilt only from the hidden state. In any other state, including
			// mid-fade, the call hides it.
			if (this.tbAbout.TaskbarState == TaskbarNotifier.TaskbarStates.hidden)
			{

				List<TextItem> lst = new List<TextItem>();
				lst.Add(new TextItem(title, TitleFont, Color.FromArgb(142, 0, 0), new Point(3, 3)));
				lst.Add(new TextItem(product, NormalFont, Color.FromArgb(0, 0, 0), new Point(3, 18)));
				lst.Add(new TextItem(description, NormalFont, Color.FromArgb(0, 0, 0), new Point(3, 33)));
				lst.Add(new TextItem(@"User: " + userName, NormalFont, Color.FromArgb(255, 255, 255), new Point(3, 55)));
				lst.Add(new TextItem(@"Phone: " + phoneIp, NormalFont, Color.FromArgb(255, 255, 255), new Point(3, 70)));
				lst.Add(new TextItem(@"Last Check: " + lastCheck.ToString(), NormalFont, Color.FromArgb(255, 255, 255), new Point(3, 85)));

				// Rows sit 15 points apart from y=3. The title is dark red and the next two rows
				// are black. After a gap at y=55, the three status rows are white.
				aboutButton.TextItems = lst;

				lst = null;
				this.tbAbout.Show(250, 3000, 250);

				// The timer starts only after Show. Hide stops it, so each new display gets the
				// full 5000 ms.
				this.timer.Start();
			}
			else
			{
				this.Hide();
			}

		}
	}
}
