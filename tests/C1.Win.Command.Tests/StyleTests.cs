using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

namespace C1.Win.Command.Tests
{
	public class StyleTests : FormTest
	{
		private static Bitmap Paint(Control c)
		{
			Bitmap bmp = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
			return bmp;
		}

		[Fact]
		public void Explore()
		{
			C1CommandHolder holder = C1CommandHolder.CreateCommandHolder(Form);
			C1Command a = holder.CreateCommand(); a.Text = "Alpha";
			C1Command b = holder.CreateCommand(); b.Text = "Beta"; b.Checked = true;
			C1Command c = holder.CreateCommand(); c.Text = "Gamma"; c.Enabled = false;
			C1ToolBar bar = new C1ToolBar { CommandHolder = holder };
			bar.CommandLinks.AddRange(new[] { new C1CommandLink(a), new C1CommandLink(b), new C1CommandLink(c) { Delimiter = true } });
			Form.Controls.Add(bar);
			Show();
			Console.WriteLine("bar " + bar.Bounds + " sd " + ((IC1StyledControl)bar).StyleDescriptor);
			foreach (C1CommandLink l in bar.CommandLinks) Console.WriteLine(l.Text + " " + l.Bounds);
			using (Bitmap bmp = Paint(bar)) bmp.Save("/tmp/st/bar.png");
		}
	}
}
