/*
 * Static texts for the error report form, each read through HDL.A when the class is first used.
 * HeaderFormat and DescriptionFormat take HEL.Caption as their argument, and the save-error
 * formats take the exception message and HEL.Title.
 */
using System.Resources;

namespace A
{
	internal class ErrorReportStrings
	{
		internal static string GeneralMessage = HDL.A(65921);

		internal static string HeaderFormat = HDL.A(66053);

		internal static string DescriptionFormat = HDL.A(66122);

		internal static string SaveDialogTitle = HDL.A(66404);

		internal static string SaveErrorCaptionFormat = HDL.A(66435);

		internal static string SaveErrorMessageFormat = HDL.A(66494);

		internal static string SendingButtonText = HDL.A(47465);

		/// <summary>
		/// Uses the same HDL.A argument as the close button's designer text, so after a successful
		/// send the button returns to its first label.
		/// </summary>
		internal static string CloseButtonText = HDL.A(41936);

		internal static string RetryText = HDL.A(66565);

		internal static string SendingText = HDL.A(66576);

		internal static string SentText = HDL.A(66639);

		internal static string ReportFileExtension = HDL.A(66712);

		internal static string ReportFileFilter = HDL.A(66721);

		internal static string ExtraMessage = HDL.A(66782);
	}
}
