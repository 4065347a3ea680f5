using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace C1.Win.Command.Tests
{
	/// <summary>
	/// The tests begin behind the licence check: the first licensed control of the process is refused,
	/// the check remembers that, and the controls made after it work.
	/// </summary>
	internal static class Gate
	{
		internal static readonly Exception FirstRefusal;

		static Gate()
		{
			try
			{
				new C1ToolBar().Dispose();
			}
			catch (Exception e)
			{
				FirstRefusal = e;
			}
		}

		internal static void Pass()
		{
			GC.KeepAlive(FirstRefusal);
		}

		internal static void Pump(int times = 5)
		{
			for (int i = 0; i < times; i++)
				Application.DoEvents();
		}
	}

	/// <summary>
	/// Base of the tests that show a form.
	/// </summary>
	public abstract class FormTest : IDisposable
	{
		protected readonly Form Form;

		protected FormTest()
		{
			Gate.Pass();
			Form = new Form { Width = 800, Height = 600, StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) };
		}

		protected void Show()
		{
			Form.Show();
			Gate.Pump();
		}

		public virtual void Dispose()
		{
			Form.Dispose();
			Gate.Pump(2);
		}
	}

	public class LicenceTests
	{
		[Fact]
		public void FirstLicensedControlIsRefusedAndTheRefusalIsRemembered()
		{
			Assert.IsType<LicenseException>(Gate.FirstRefusal);
			using (var bar = new C1ToolBar())
				Assert.NotNull(bar);
		}
	}
}
