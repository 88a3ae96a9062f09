/*
 * Holds one log entry: the time it was recorded and its text, both settable.
 */
namespace LorneLor.SessionMain
{
	using System;

	internal class LogItem
	{
		public DateTime TimeStamp { get; set; }
		public String LogString { get; set; }
		public LogItem(DateTime timeStamp, String logString)
		{
			this.TimeStamp = timeStamp;
			this.LogString = logString;
		}
	}
}
