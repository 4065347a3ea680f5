/*
 * Resolves the component license and caches the result in static fields that every call shares.
 * ResolveLicense first accepts any caller that LicensedAssemblyAttribute authorizes. Under a
 * recognised design or test host it fetches a license separately and throws when none is found or
 * the reason mentions expiry. Otherwise it fetches through GetImpl, may show the activation dialog
 * once, and returns only for a product or trial activation. The about-box and license-data helpers
 * reuse the cached license or resolve a new one.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using GrapeCity.Common;
using GrapeCity.Common.Resources;
using GrapeCity.Licensing.Service;

namespace C1.Util.Licensing
{
	internal class ProviderInfo
	{
		/// <summary>
		/// Becomes true once the dialog has been shown, the license has been flagged, or a product
		/// activation has been seen; together with a cached lic it makes later calls return the
		/// cache.
		/// </summary>
		private static bool licenseChecked;

		public jn<ie> GetLicense(Type type, object instance, bool allowException)
		{
			return GetDefaultLicense(type, instance);
		}

		internal static jn<ie> GetDefaultLicense(Type type, object instance)
		{
			return ResolveLicense(type, instance, true);
		}

		internal static jn<ie> ResolveLicense(Type type, object instance, bool allowException)
		{
			if (LicensedAssemblyAttribute.IsAuthorized())
				return new jo<ie>(null, true, DateTime.MinValue);
			var asseblyName = Assembly.GetEntryAssembly()?.FullName;
			// Each host test checks the start of the entry assembly's full name and its trailing
			// public key token; a null name never matches.
			bool runIntegrationTest =
			IsDesignOrTestHost(asseblyName, "DesignToolsServer", "31bf3856ad364e35") ||
			IsDesignOrTestHost(asseblyName, "testhost", "b03f5f7f11d50a3a");
			ActivationState state = ActivationState.NoLicense;
			jn<ie> license;

			if (runIntegrationTest)
			{
				jj.fe_ = Product.b;
				jn<ie> retl = jj.g();
				var reason = "";
				if (retl != null)
					retl.bf(out state, out reason);

				// A missing license shows the dialog before throwing, while an expired one throws
				// without showing it.
				if (retl == null || reason.Contains("Expired"))
				{
					if (retl == null)
					{
						jn<ie> ret = jj.c(new ih(), false);
						ShowActivationDialog(ret.Product, ret.l, ret);
					}

					throw new LicenseException(type);
				}

				lic = retl;
				return retl;
			}

			// The cache only short-circuits after licenseChecked is set, so results fetched before
			// that are fetched again.
			if (lic != null && licenseChecked)
				return lic;

			license = GetImpl();
			state = license.l;
			// On the first non-activated result, an interactive process with allowException shows
			// the dialog; otherwise license.v is set. Both branches set licenseChecked, so each
			// can run only once.
			if (state != ActivationState.ProductActivated && !licenseChecked)
			{
				if (allowException && Environment.UserInteractive)
				{
					licenseChecked = true;
					ShowActivationDialog(license.Product, state, license);
				}
				if (!licenseChecked)
				{
					license.v = true;
					licenseChecked = true;
				}
			}
			lic = license;
			switch (state)
			{
				case ActivationState.ProductActivated:
				case ActivationState.TrialActivated:
					// Only a product activation sets the flag here; a trial leaves it as the
					// branch above left it.
					licenseChecked |= state == ActivationState.ProductActivated;
					return license;
			}
			// Any other state throws, even though lic already holds this license.
			throw new LicenseException(type, instance, license.m);
		}

		private static jn<ie> lic = null;
		private static ie Product = new ih();
		internal static bool IsDesignOrTestHost(string assemblyName, string start, string end)
		{
			return assemblyName != null &&
				   assemblyName.StartsWith(start) &&
				   assemblyName.EndsWith("PublicKeyToken=" + end);
		}
		internal static string GetAboutBoxLicenseData(Type type, object instance)
		{
			string aboutBoxLicenseDataStr = null;
			jn<ie> licenseInfo = (lic != null) ? lic : ProviderInfo.GetDefaultLicense(type, instance);
			if (licenseInfo != null)
			{
				// Builds three semicolon-separated fields: product name, activation state, and the
				// value from be().
				aboutBoxLicenseDataStr = licenseInfo.Product.i + ";" + licenseInfo.l.ToString() + ";" + licenseInfo.be().ToString();
			}
			else
			{
				aboutBoxLicenseDataStr = "VelteNor WinForms;NoLicense;-1";
			}
			return aboutBoxLicenseDataStr;
		}
		internal static string[] GetLicenseData(Type type, object instance)
		{
			jn<ie> licenseInfo = (lic != null) ? lic : ProviderInfo.GetDefaultLicense(type, instance);
			if (licenseInfo != null)
			{
				// NativeData and BaseDate are read by reflection; a missing property or a null
				// value leaves a null entry. The array order is native data, base date, name,
				// version, edition.
				string NativeData = licenseInfo.GetType().GetProperty("NativeData", BindingFlags.Public | BindingFlags.Instance)?.GetValue(licenseInfo)?.ToString();
				string BaseDate = licenseInfo.GetType().GetProperty("BaseDate", BindingFlags.Public | BindingFlags.Instance)?.GetValue(licenseInfo)?.ToString();
				string Name = licenseInfo.Product.i;
				string Version = licenseInfo.Product.c.ToString();
				string Edition = licenseInfo.Product.k;
				return new string[] { NativeData , BaseDate, Name , Version, Edition };
			}
			return null;
		}
		internal static void ShowAboutBox(object instance)
		{
			Type type = FindLicensedType(instance);
			if (type != null)
			{
				// Passes the cached license rather than resolving a new one.
				AboutInternal(type, lic);
			}
		}

		private static void AboutInternal(Type t, jn<ie> lic)
		{
			ShowActivationDialog(Product, lic.l, lic);
		}

		internal static void ShowLicenseDialog(Type t, jn<ie> lic, bool focusSetting)
		{
			ShowActivationDialog(Product, lic.l, lic);
		}
		internal static Type FindLicensedType(object target)
		{
			// Walks from the runtime type up through its base types, stopping before object, and
			// returns the first type whose assembly carries the product-info attribute.
			for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (HasProductInfoAttribute(type.Assembly))
				{
					return type;
				}
			}
			return null;
		}

		private static bool HasProductInfoAttribute(Assembly assm)
		{
			foreach (object attrib in assm.GetCustomAttributes(false))
			{
				// The check compares only the simple type name, so an attribute class with this
				// name in any namespace counts.
				if (((Attribute)attrib).GetType().Name == "C1ProductInfoAttribute")
				{
					return true;
				}
			}
			return false;
		}

		private static jn<ie> GetImpl()
		{
			jj.fe_ = Product.b;
			return jj.i(Product);
		}

		protected static void ShowActivationDialog(ie l, ActivationState s, jn<ie> ll)
		{
			// For a Japanese UI culture, the license resources and culture are switched before the
			// dialog is built.
			if (CultureInfo.CurrentUICulture.Name == "ja-JP")
			{
				LicenseResource.aw = new ResourceManager("GrapeCity.Common.Resources.ja.LicenseResource", Assembly.GetExecutingAssembly());
				LicenseResource.ax = new CultureInfo("ja");
			}
			// A supplied license's product takes the place of the product argument.
			if (ll != null)
				l = ll.Product;
			new jt<ie>(l, ll, null).ShowDialog();
		}
	}
}
