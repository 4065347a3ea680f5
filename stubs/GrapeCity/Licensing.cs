// Stand-in for the maker's GrapeCity licensing service (GrapeCity.Licensing.Service, GrapeCity.Common.Resources):
// only the members src/Licensing/Provider/ProviderInfo.cs calls, under the same (obfuscated) names.
// There is no licence store and no activation here: the service always answers that the product is not activated
// (state NoLicense, IsValid false). Nothing - key, file, setting - changes that.
using System;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace GrapeCity.Common.Resources
{
	/// <summary>
	/// Resources of the licensing texts: a resource manager and culture set by the caller for other languages.
	/// </summary>
	public static class LicenseResource
	{
		/// <summary>The resource manager of the licensing texts (null: built-in English texts).</summary>
		public static ResourceManager aw;

		/// <summary>The culture of the licensing texts.</summary>
		public static CultureInfo ax;

		internal static string Get(string key, string defaultText)
		{
			try
			{
				return (aw != null ? aw.GetString(key, ax) : null) ?? defaultText;
			}
			catch (MissingManifestResourceException)
			{
				return defaultText;
			}
		}
	}
}

namespace GrapeCity.Licensing.Service
{
	using GrapeCity.Common.Resources;

	/// <summary>Activation state of a product licence.</summary>
	public enum ActivationState
	{
		NoLicense,
		TrialActivated,
		ProductActivated,
	}

	/// <summary>A licensed product: b = product code, i = name, c = version, k = edition.</summary>
	public interface ie
	{
		string b { get; }
		string i { get; }
		Version c { get; }
		string k { get; }
	}

	/// <summary>This library's product.</summary>
	public class ih : ie
	{
		public string b { get { return "C1.Win.Command"; } }
		public string i { get { return "VelteNor WinForms"; } }
		public Version c { get { return typeof(ih).Assembly.GetName().Version; } }
		public string k { get { return "Standard"; } }
	}

	/// <summary>
	/// A licence: Product, l = activation state, m = message, v = evaluation notice already given.
	/// </summary>
	public class jn<T> where T : class, ie
	{
		internal jn(T product, ActivationState state, string message)
		{
			Product = product;
			l = state;
			m = message;
		}

		public T Product { get; private set; }
		public ActivationState l { get; private set; }
		public string m { get; private set; }
		public bool v { get; set; }

		/// <summary>Gets whether the licence lets the product run (activated or in trial).</summary>
		public bool IsValid
		{
			get { return l == ActivationState.ProductActivated || l == ActivationState.TrialActivated; }
		}

		/// <summary>Days left (-1: none).</summary>
		public int be()
		{
			return -1;
		}

		/// <summary>Gives the state and a reason text.</summary>
		public void bf(out ActivationState state, out string reason)
		{
			state = l;
			reason = m ?? string.Empty;
		}
	}

	/// <summary>
	/// A licence made by the caller itself: activated when <c>valid</c> is true, otherwise no licence.
	/// </summary>
	public class jo<T> : jn<T> where T : class, ie
	{
		public jo(object product, bool valid, DateTime expires)
			: base(product as T, valid ? ActivationState.ProductActivated : ActivationState.NoLicense,
				valid ? string.Empty : jj.NotActivated(product as ie))
		{
		}
	}

	/// <summary>
	/// The licence service. It has no licence store: every query answers "not activated".
	/// </summary>
	public static class jj
	{
		/// <summary>The product code being checked.</summary>
		public static string fe_;

		internal static string NotActivated(ie product)
		{
			string name = product != null ? product.i : fe_;
			return string.Format(LicenseResource.Get("NotActivated", "{0} is not activated. No license was found for this product."), name);
		}

		/// <summary>Returns the stored licence; there is none.</summary>
		public static jn<ie> g()
		{
			return null;
		}

		/// <summary>Asks for a licence of <paramref name="product"/>: none is granted.</summary>
		public static jn<ie> c(ie product, bool silent)
		{
			return new jn<ie>(product, ActivationState.NoLicense, NotActivated(product));
		}

		/// <summary>Checks the licence of <paramref name="product"/>: it is not activated.</summary>
		public static jn<ie> i(ie product)
		{
			return new jn<ie>(product, ActivationState.NoLicense, NotActivated(product));
		}
	}

	/// <summary>
	/// The activation dialog: tells that the product is not activated.
	/// </summary>
	public class jt<T> : Form where T : class, ie
	{
		public jt(T product, jn<T> license, object owner)
		{
			string name = product != null ? product.i : jj.fe_;
			Text = name;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(380, 130);

			Label label = new Label();
			label.Bounds = new Rectangle(12, 12, 356, 70);
			label.Text = license != null && !string.IsNullOrEmpty(license.m) ? license.m : jj.NotActivated(product);
			Controls.Add(label);

			Button ok = new Button();
			ok.Text = LicenseResource.Get("OK", "OK");
			ok.DialogResult = DialogResult.OK;
			ok.Bounds = new Rectangle(293, 95, 75, 23);
			Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}
