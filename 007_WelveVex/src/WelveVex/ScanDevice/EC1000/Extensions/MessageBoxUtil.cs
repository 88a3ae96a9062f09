/*
 * Shows Windows Forms message boxes titled with the application name in error, question, warning
 * and info styles. Every overload goes through ShowMessageBox, which adds right-to-left reading
 * and alignment when the current UI culture reads right to left. Overloads that take args format
 * the message with the current culture first. The others show the message as given, and all of
 * them return the button the user chose.
 */
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Ixtador.Framework;

namespace WelveVex.ScanDevice.EC1000.Extensions;

public static class MessageBoxUtil
{
	/// <summary>
	/// This is evaluated on each call, so a change of UI culture applies to the next box; 0 adds no
	/// options.
	/// </summary>
	private static MessageBoxOptions MessageBoxOptions => CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
		? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
		: 0;

	/// <summary>
	/// Formats with the current culture, so "{0:N1}" with 1234.5 gives "1,234.5" under en-US and
	/// "1.234,5" under de-DE.
	/// </summary>
	private static string FormatCulture(string format, params object[] args)
	{
		return string.Format(CultureInfo.CurrentCulture, format, args);
	}

	private static DialogResult ShowMessageBox(string message, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return System.Windows.Forms.MessageBox.Show(message, ApplicationInformation.ApplicationName, buttons, icon, defaultButton, MessageBoxOptions);
	}

	public static DialogResult ShowError(string message)
	{
		// Hand is the stop icon used for errors, and the single OK button is the default.
		return ShowMessageBox(message, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
	}

	/// <summary>
	/// A call with args always goes through string.Format, so literal braces in the message must be
	/// doubled; a call with only a message picks the overload above, which does no formatting.
	/// </summary>
	public static DialogResult ShowError(string message, params object[] args)
	{
		return ShowMessageBox(FormatCulture(message, args), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
	}

	public static DialogResult ShowQuestion(string message, MessageBoxButtons buttons)
	{
		return ShowMessageBox(message, buttons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
	}

	/// <summary>
	/// Formats the message, then forwards to the overload below, which adds the Question icon.
	/// </summary>
	public static DialogResult ShowQuestion(string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, params object[] args)
	{
		return ShowQuestion(FormatCulture(message, args), buttons, defaultButton);
	}

	public static DialogResult ShowQuestion(string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
	{
		return ShowMessageBox(message, buttons, MessageBoxIcon.Question, defaultButton);
	}

	public static DialogResult ShowQuestion(string message, MessageBoxButtons buttons, params object[] args)
	{
		// When no default button is given, the first button is the default.
		return ShowMessageBox(FormatCulture(message, args), buttons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
	}

	public static DialogResult ShowWarning(string message)
	{
		// Exclamation is the warning icon.
		return ShowMessageBox(message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	}

	public static DialogResult ShowWarning(string message, params object[] args)
	{
		return ShowMessageBox(FormatCulture(message, args), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	}

	public static DialogResult ShowWarning(string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
	{
		return ShowMessageBox(message, buttons, MessageBoxIcon.Exclamation, defaultButton);
	}

	public static DialogResult ShowInfo(string message)
	{
		// Asterisk is the information icon.
		return ShowMessageBox(message, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
	}

	public static DialogResult ShowInfo(string message, params object[] args)
	{
		return ShowMessageBox(FormatCulture(message, args), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
	}
}
