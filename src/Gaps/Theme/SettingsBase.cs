// Written for a gap of the first commit: SettingsBase, the base of ThemeSettings.
// Style classes (DockingTabStyle and the docking styles) read theme values through it by path.

using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Reads theme values by their path (for example <c>C1Command\C1DockingTab\BackColor</c>).
	/// </summary>
	internal abstract class SettingsBase
	{
		/// <summary>
		/// Gets the value located at the given path converted to <typeparamref name="T"/>, the default otherwise.
		/// </summary>
		/// <typeparam name="T">The type of the value.</typeparam>
		/// <param name="path">The path to the value.</param>
		/// <param name="defaultValue">The default value.</param>
		internal abstract T ReadValue<T>(string path, T defaultValue);

		/// <summary>
		/// Gets the color located at the given path if any, the default otherwise.
		/// </summary>
		/// <param name="path">The path to the color.</param>
		/// <param name="defaultValue">The default color.</param>
		public Color GetColor(string path, Color defaultValue)
		{
			// T is inferred as Color, so the default comes back whenever ReadValue finds no usable
			// value.
			return ReadValue(path, defaultValue);
		}

		/// <summary>
		/// Gets the image located at the given path if any, null otherwise.
		/// </summary>
		/// <param name="path">The path to the image.</param>
		public Image GetImage(string path)
		{
			// Images have no default, so a missing value yields null and callers must handle it.
			return ReadValue<Image>(path, null);
		}

		/// <summary>
		/// Gets the int located at the given path if any, the default otherwise.
		/// </summary>
		/// <param name="path">The path to the int.</param>
		/// <param name="defaultValue">The default int.</param>
		public int GetInt(string path, int defaultValue)
		{
			// The default comes back when the path holds no value.
			return ReadValue(path, defaultValue);
		}
	}
}
