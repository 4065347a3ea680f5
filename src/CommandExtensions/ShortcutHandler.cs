/*
 * Converts between WinForms Shortcut values and text. Display strings get "+" after each modifier
 * name, and a key code plus modifier flags becomes a Shortcut by renaming the key to the enum's
 * spelling and parsing it.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.ComponentModel;
using C1.Win.Command;

internal class ShortcutHelper {
	public static string FormatShortcut(Shortcut shortcut) {
		return ShortcutHelper.ToDisplayString(shortcut);
	}

	/// <summary>
	/// Prefers the command's own ShortcutText and falls back to the formatted Shortcut; text
	/// without a Shortcut yields empty.
	/// </summary>
	public static string GetShortcutDisplayText(C1Command command) {
		if (string.IsNullOrEmpty(command.ShortcutText) && command.Shortcut != Shortcut.None) {
			return ShortcutHelper.ToDisplayString(command.Shortcut);
		}
		if (command.Shortcut != Shortcut.None) {
			return command.ShortcutText;
		}
		return string.Empty;
	}

	/// <summary>
	/// The lookahead adds "+" only where a character follows the modifier, so "CtrlShiftA" becomes
	/// "Ctrl+Shift+A".
	/// </summary>
	private static Regex modifierRegex = new Regex("(Alt|Ctrl|Shift)(?=.)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
	private static string ToDisplayString(Shortcut shortcut) {
		return modifierRegex.Replace(shortcut.ToString(), "$&+");
	}

	static private TypeConverter shortcutConverter = TypeDescriptor.GetConverter(typeof(Shortcut));

	public static Shortcut ConvertKeyToShortcut(int keyCode, bool alt, bool ctrl, bool shift) {
		Keys ke = (Keys)keyCode;
		string keyString = ke.ToString();
		// Digit keys lose their "D", e.g. "D5" becomes "5", so the name can match members such as
		// "Ctrl5".
		if (keyString.CompareTo("D0") >= 0 && keyString.CompareTo("D9") <= 0) {
			keyString = keyString.Substring(1);
		} else if (keyString == "Delete") {
			keyString = "Del";
		} else if (keyString == "Insert") {
			keyString = "Ins";
		} else if (keyString == "Back") {
			keyString = "Bksp";
		} else if (keyString == "Left") {
			keyString = "LeftArrow";
		} else if (keyString == "Right") {
			keyString = "RightArrow";
		} else if (keyString == "Down") {
			keyString = "DownArrow";
		} else if (keyString == "Up") {
			keyString = "UpArrow";
		}
		// Prepending in this order yields Alt, Ctrl, Shift order, e.g. ctrl and shift with A gives
		// "CtrlShiftA".
		if (shift) keyString = "Shift" + keyString;
		if (ctrl) keyString = "Ctrl" + keyString;
		if (alt) keyString = "Alt" + keyString;
		// Combinations with no Shortcut member fail this check and return None.
		if (shortcutConverter.IsValid(keyString))
			return (Shortcut)shortcutConverter.ConvertFromInvariantString(keyString);
		return Shortcut.None;
	}
}
