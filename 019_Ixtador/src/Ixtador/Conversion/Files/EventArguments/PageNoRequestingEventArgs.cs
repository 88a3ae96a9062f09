using System;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region PageNoRequestingEventArgs class
  /// <summary>
  /// This is the class for PageNoRequesting event/feedback.
  /// Using this event writer will get the page number to show in the conversion.
  /// This event will only be fired when OutputJobMode is in Interactive Single Step Scan.
  /// User can subscribe to this event and supply the page number as an event argument.
  /// </summary>
  public class PageNoRequestingEventArgs : EventArgs
  {
    #region Constructors for PageNoRequestingEventArgs class
    /// <summary>
    /// Constructor for PageNoRequestingEventArgs initializes the PageNoToShow property to 1.
    /// </summary>
    public PageNoRequestingEventArgs() : base()
    {
      // These defaults of 1 are used when no handler sets a page, so an unhandled request
      // processes page 1 of a one-page document.
      pageNo = 1;
      totalPageCount = 1;
    }
    #endregion

    #region Properties for PageNoRequestingEventArgs class
    /// <summary>
    /// No range check is made, so 0, negative values or values above TotalNoOfPages pass through
    /// unchanged to the writer.
    /// </summary>
    private int pageNo;
    /// <summary>
    /// Processing the input file page by page is know as "Interactive Single Step Scan" Mode. 
    /// In this mode the output writer will ask the user to supply the page number which needs to be processed next. 
    /// (0 is considered as virgin page number. It will return positive integers.)
    /// If no event argument is supplied by the user for this event/feedback, writer will take default value of 1.
    /// </summary>
    public int PageNoToShow { get { return pageNo; } set { pageNo = value; } }
    /// <summary>
    /// This will retrieve the total page count in the opened document session.
    /// </summary>
    private int totalPageCount;
    /// <summary>
    /// This is not tied to PageNoToShow. Keeping the page number within this count is up to whoever
    /// sets the values.
    /// </summary>
    public int TotalNoOfPages { get { return totalPageCount; } set { totalPageCount = value; } }
    #endregion
  }
  #endregion
}
