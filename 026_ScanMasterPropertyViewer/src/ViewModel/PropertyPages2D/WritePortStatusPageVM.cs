using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
   #region Class definition
   [DataTemplateView(typeof(WritePortStatusPageView))]
   public class WritePortStatusPageVM
   {
      #region Declaration

      //Status dictionary to store the button images as per pin status
      private Dictionary<WritePinStatus, Uri> vButtonStatusImages = null;

      /// <summary>
      /// store write port status
      /// </summary>
      private WritePinStatus vSelectedStatus;

      /// <summary>
      /// Pin number
      /// </summary>
      private int vPinNumber;

      /// <summary>
      /// Field to store pin name associated with each button
      /// </summary>
      private string vPinName;

      //Contains Pin status changed event
      private EventHandler<PinStatusArgs> vPinStatusArgs = null;

      #endregion Declaration

      #region CTOR
      /// <summary>
      /// Initialize the Wite Port Status Model with Pin status
      /// </summary>
      public WritePortStatusPageVM(int pinNumber, string pinName, WritePinStatus pinStatus, bool isNoChangeModeApplicable)
      {
         // Must be created before the status images are added below.
         this.vButtonStatusImages = new Dictionary<WritePinStatus, Uri>();

         //Initializing the write port status
         this.InitWritePortStatus(isNoChangeModeApplicable);

         //Setting up the pin name to be displayed as hover text
         this.PinName = pinName;

         //setting up the pin number
         this.PinNumber = pinNumber;

         //Setting up the pin status
         this.SelectedStatus = pinStatus;
      }
      #endregion CTOR

      #region Property binders

      /// <summary>
      /// BUTTON IMAGE SET DYNAMICALLY
      /// </summary>
      public Dictionary<WritePinStatus, Uri> StatusItems
      {
         get { return this.vButtonStatusImages; }
      }

      /// <summary>
      /// Pin Number
      /// </summary>
      public int PinNumber
      {
         get { return this.vPinNumber; }
         set { this.vPinNumber = value; }
      }

      /// <summary>
      /// Pin Name
      /// </summary>
      public string PinName
      {
         get { return this.vPinName; }
         private set { this.vPinName = value; }
      }

      /// <summary>
      /// Selected Status ( Low, High, No change, No mode)
      /// </summary>
      public WritePinStatus SelectedStatus
      {
         get { return this.vSelectedStatus; }
         set
         {
            this.vSelectedStatus = value;

            if ( this.vPinStatusArgs != null )
            {
               // Raised on every assignment, including an unchanged value; subscribers attached
               // after construction miss the constructor's initial set.
               this.vPinStatusArgs( this, new PinStatusArgs( this.PinNumber, this.vSelectedStatus ) );
            }
         }
      }
      #endregion Property binders

      #region Event Handlers

      /// <summary>
      /// Raised when the pin status changes
      /// </summary>
      public event EventHandler<PinStatusArgs> PinStatusChanged
      {
         add { this.vPinStatusArgs += value; }
         remove { this.vPinStatusArgs -= value; }
      }
      #endregion Event Handlers

      #region methods

      /// <summary>
      /// Form the button status images
      /// </summary>
      private void InitWritePortStatus(bool bIsNomodeApplicable)
      {
         var urilow = new Uri( @"pack://application:,,,/ScanMasterDesigner.Framework;component/Resources/Images/status_low.png", UriKind.Absolute );
         var urihigh = new Uri( @"pack://application:,,,/ScanMasterDesigner.Framework;component/Resources/Images/status_high.png", UriKind.Absolute );
         var urinochange = new Uri( @"pack://application:,,,/ScanMasterDesigner.Framework;component/Resources/Images/status_nochange.png", UriKind.Absolute );

         //Mapping the status key with corresponding button image
         if ( bIsNomodeApplicable == true )
         {
            // NoMode, shown with the low image, is only offered when the caller allows it; Serial
            // rows leave it out.
            this.vButtonStatusImages.Add( WritePinStatus.NoMode, urilow );
         }
         // Clear (low) is shown with the no-change image, and NoChange itself has no entry.
         this.vButtonStatusImages.Add( WritePinStatus.Clear, urinochange );
         this.vButtonStatusImages.Add( WritePinStatus.Set, urihigh );

      }
      #endregion methods
   }

   /// <summary>
   /// Custom event argument to pass the pin number and pin status
   /// </summary>
   public class PinStatusArgs : EventArgs
   {
      private int vPinNumber;
      private WritePinStatus vPinStatus;


      /// <summary>
      /// Carries the pin index and its new level from a pin row to the page that updates the shape.
      /// </summary>
      public PinStatusArgs( int pinNumber, WritePinStatus pinStatus )
      {
         this.PinNumber = pinNumber;

         this.PinStatus = pinStatus;
      }

      public int PinNumber
      {
         get { return this.vPinNumber; }
         set { this.vPinNumber = value; }
      }

      public WritePinStatus PinStatus
      {
         get { return this.vPinStatus; }
         set { this.vPinStatus = value; }
      }
   }
   #endregion Class definition
};
