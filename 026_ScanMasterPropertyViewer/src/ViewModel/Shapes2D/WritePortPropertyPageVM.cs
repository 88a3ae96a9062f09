using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
   #region Class Definition

   [DataTemplateView(typeof(WritePortPropertyPage))]
   class WritePortPropertyPageVM : TwoDShapePropertyPageVM
   {
      #region Declaraction

      private ObservableCollection<List<WritePortStatusPageVM>> vWritePortStatusCollection = null;

      private IxtadorWritePort vSelectedShape = null;

      private WritePortStyle vSelectedWritePortStyle;

      private Dictionary<WritePortStyle, string> vWritePortStyles = null;

      private int vPowerPortValue;

      #endregion Declaraction

      #region CTOR

      /// <summary>
      /// Initialized new instance of <see cref="WritePortPropertyPageVM"/>.
      /// </summary>
      /// <param name="shapes">The user selected shape.</param>
      /// <param name="parentVeiwContext">The service that manages the 2D shape property page.</param>
      public WritePortPropertyPageVM( ObservableCollection<Shape2DViewModel> shapes, IShape2DPropertyPageService parentVeiwContext )
                                                                      : base( shapes, parentVeiwContext )
      {
         //validating if the input shapes are not empty
         if (ShapeList.Count > 0)
         {
            //validating if the input shapes are of expected type
            if (ShapeList[0].Shape.ShapeType == IxtadorShapeType.WritePort)
            {
               //Casting genericl Ixtador Shape to write port shape
               this.vSelectedShape = (IxtadorWritePort) ShapeList[0].Shape;

               //Initializing the collectin of Writeportstatus view model collection
               this.vWritePortStatusCollection = new ObservableCollection<List<WritePortStatusPageVM>>( );

               //Initializing the port styles collection
               this.vWritePortStyles = new Dictionary<WritePortStyle, string>();

               //Initializing the port status
               this.InitWritePortStatus();
            }
         }

      }

      #endregion

      #region Property binders

      /// <summary>
      /// Gets the WritePort status items 
      /// </summary>
      public Dictionary<WritePortStyle, string> PortTypeItems
      {
         get { return this.vWritePortStyles; }
      }

      /// <summary>
      /// Gets or sets the selected port type (Digital, Analog)
      /// </summary>
      public WritePortStyle SelectedPortType
      {
         get { return this.GetSelectedShapePortStyle(); }
         set
         {
            // Selecting the style the shape already has skips the update, so the pin list is only
            // rebuilt on a real change.
            if (this.vSelectedShape.WritePortStyle != value)
            {
               // The service is told of the change before and after the style is applied, so the
               // hosting editor can record and redraw it.
               bool reuslt = this.SetPortStylePropertyValue( this.SetSelectedPortStyle, value );
            }

            // The setter runs even when the style is unchanged, so these notifications always fire
            // and resync bound controls with the shape.
            this.RaisePropertyChanged( () => SelectedPortType );
            this.RaisePropertyChanged( () => StatusPinText );
            this.RaisePropertyChanged( () => IsAnalogPortStyleEnabled );
            this.RaisePropertyChanged( () => ShowPortValue );
            this.RaisePropertyChanged( () => MinimumPortValue );
            this.RaisePropertyChanged( () => MaximumPortValue);
         }
      }

      /// <summary>
      /// Gets the item source for write port status level
      /// </summary>
      public ObservableCollection<List<WritePortStatusPageVM>> StatusItemList
      {
         get { return this.vWritePortStatusCollection; }
      }

      /// <summary>
      /// Gets or Sets the power port value
      /// </summary>
      public int PowerPortValue
      {
         get { return this.vPowerPortValue; }
         // SetIntPropertyValue is defined outside this class; the shape's pins are rebuilt from
         // the bits of this value.
         set { bool result = this.SetIntPropertyValue( this.SetPowerPortValue, value, false ); }
      }

      /// <summary>
      /// Gets the text for Status pin
      /// </summary>
      public string StatusPinText
      {
         get
         {
            string statusPinText = string.Empty;

            WritePortStyle currentPortStyle = this.SelectedPortType;

            switch (currentPortStyle)
            {
               case WritePortStyle.DigitalPower:
                  statusPinText = "Digital is Selected";
                  break;

               case WritePortStyle.AnalogPower:
                  statusPinText = "Analog is Selected";
                  break;
            }
            return statusPinText;
         }
      }

      public bool IsAnalogPortStyleEnabled
      {
         // True for Analog only.
         get { return (this.SelectedPortType == WritePortStyle.AnalogPower) ? true : false; }
      }

      public bool ShowPortValue
      {
         get
         {
            return this.IsAnalogPortStyleEnabled;
         }
      }

      public int MinimumPortValue
      {
         get { return 0; }
      }

      public int MaximumPortValue
      {
         get
         {
            int result = 1;

            if (this.SelectedPortType == WritePortStyle.AnalogPower)
            {
               // Analog gets a five-bit range, 0 to 31; every other style is limited to 0 or 1.
               result = 31;
            }

            return result;
         }
      }

      #endregion Property binders

      #region methods
      /// <summary>
      /// Form the write port status based collection
      /// </summary>
      private void InitWritePortStatus()
      {
         //Getting the write port shape's status property
         if (this.vSelectedShape != null)
         {
            // The page is built from the shape's current pin list, and the list is not reset, so
            // pins set earlier keep their levels when the page is reopened.
            this.vSelectedWritePortStyle = this.vSelectedShape.WritePortStyle;
            this.UpdateViewModel( this.vSelectedShape );
         }

         // Keys are added once per page instance; adding them a second time would throw on the
         // duplicate key.
         this.vWritePortStyles.Add( WritePortStyle.DigitalPower, "Digital");
         this.vWritePortStyles.Add( WritePortStyle.AnalogPower, "Analog" );

         // Computes the displayed port value from the existing pins, so it matches the shape as
         // loaded.
         this.UpdatePowerPortValue( this.vSelectedShape );
      }

      /// <summary>
      /// Gets the tool tip for the combby box
      /// </summary>
      /// <param name="dataValue">data value for the instance</param>
      /// <returns>returns the tooltip value</returns>
      private string GetToolTipString(int dataValue)
      {
         string toolTip = string.Empty;

         WritePortStyle currentPortStyle = this.SelectedPortType;

         switch (currentPortStyle)
         {
            case WritePortStyle.DigitalPower:
               // In Digital mode only indexes 0 to 7 have text; higher pin indexes get an empty
               // tooltip.
               switch (dataValue)
               {
                  case 0:
                     toolTip = "Write when settling.\nClear at start next test.";
                     break;

                  case 1:
                  case 2:
                  case 3:
                  case 4:
                     // For pins 1 to 4 the index is the step offset, so pin 3 reads "3 test step
                     // early".
                     toolTip = "Write during test step.\nClear at start next test.\n" +  Convert.ToString(dataValue) + " test step early.";
                     break;

                  case 5:
                     toolTip = "Write during test.\nClear at start next test.";
                     break;

                  case 6:
                     toolTip = "Write after testing.\nRemains until next test.";
                     break;

                  case 7:
                     toolTip = "Write to Settling &\ntesting are unchanged\nafter test.";
                     break;
               }
               break;

            case WritePortStyle.AnalogPower:
               toolTip = "Write at test step.\nClear end of step.\n" + Convert.ToString(dataValue) + " test step early.";
               break;
         }
         return toolTip;
      }

      /// <summary>
      /// March the write port status as per the selected write port mode
      /// </summary>
      private void MarchWritePortStatus()
      {

         WritePortStyle currentPortStyle;
         int i;

         if ( this.vSelectedShape != null )
         {
            //clearing the collection all the time
            this.vSelectedShape.StausList.Clear();
            currentPortStyle = this.SelectedPortType;
            //march the write port status for each selected write port mode
            switch (currentPortStyle)
            { 
               case WritePortStyle.DigitalPower:
                  // Digital gets 10 pins, Analog 5; a style not listed leaves the list empty.
                  for ( i = 0; i < 10; i += 1 )
                  {
                     this.vSelectedShape.StausList.Add( WritePinStatus.NoChange );
                  }
                  break;

               case WritePortStyle.AnalogPower:
                  for ( i = 0; i < 5; i += 1 )
                  {
                     this.vSelectedShape.StausList.Add( WritePinStatus.NoChange );
                  }
                  break;
            }

            // The row view models must be rebuilt, or the page would still show the old pins with
            // handlers on the old list.
            this.UpdateViewModel( this.vSelectedShape );
         }

      }

      /// <summary>
      /// Contains the view model for each write port status
      /// </summary>
      /// <param name="writePort">write port</param>
      private void UpdateViewModel( IxtadorWritePort writePort )
      {
         //setting the flag for showing nochange mode
         bool noChange = true;

         //Clearing the view model collection all the time

         this.vWritePortStatusCollection.Clear();
         // Pins are grouped two per row: 5 pins give rows {0,1}, {2,3}, {4}.
         int valueIndex = 0;

         while ( valueIndex < writePort.StausList.Count )
         {
            List<WritePortStatusPageVM> innerList = new List<WritePortStatusPageVM>( );

            for ( int index = 0; index < 2; index += 1 )
            {
               // Stops an odd last pin from reading past the end of the list.
               if ( ( valueIndex ) < writePort.StausList.Count )
               {
                  #region WritePinStatus

                  WritePinStatus writePinStatus = writePort.StausList[valueIndex];

                  #endregion WritePinStatus

                  #region PinName

                  // The tooltip depends on the pin index and the current port style.
                  var pinName = this.GetToolTipString( valueIndex );

                  #endregion PinName

                  #region WritePortStatus View Model

                  var writePortStatus = new WritePortStatusPageVM( valueIndex, pinName, writePinStatus, noChange );

                  writePortStatus.PinStatusChanged += this.PinStatusChangedCallback; 

                  #endregion WritePortStatus View Model

                  innerList.Add( writePortStatus );
               }
               valueIndex += 1;
            }

            // Guards against adding an empty row.
            if ( innerList.Count > 0 )
            {
               this.vWritePortStatusCollection.Add( innerList );
            }
         }

      }


      /// <summary>
      /// Pin Status Changed Event handler
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void PinStatusChangedCallback(object sender, PinStatusArgs e)
      {
         if ( this.vSelectedShape != null )
         {
            int pinNumber = e.PinNumber;

            // Pin numbers outside the current list are ignored, but the port value is still
            // recomputed.
            if ( pinNumber >= 0 && pinNumber < this.vSelectedShape.StausList.Count )
            {
               bool result = this.SetWritePortStatus( this.UpdateWritePortStatus, pinNumber, e.PinStatus );
            }

            this.UpdatePowerPortValue( this.vSelectedShape );
         }           
      }

      /// <summary>
      /// Update the indivitual pin status in Write port shape
      /// </summary>
      /// <param name="pinNumber">pin number(Index)</param>
      /// <param name="writePinStatus">Write pin status for that particlaier pin</param>
      private void UpdateWritePortStatus(int pinNumber, WritePinStatus writePinStatus)
      {
         this.vSelectedShape.StausList[pinNumber] = writePinStatus;
      }

      /// <summary>
      /// Sets the port style for the selected write port (Digital/Analog)
      /// </summary>
      /// <param name="writePortStyle">Input Write port style</param>
      private void SetSelectedWritePortStyle(WritePortStyle writePortStyle)
      {
         this.vSelectedShape.WritePortStyle = writePortStyle;
      }

      /// <summary>
      /// Update the power port value whenever the status been Changed
      /// </summary>
      private void UpdatePowerPortValue(IxtadorWritePort selectedShape)
      {
         if (selectedShape != null)
         {
            // The value is recomputed only in Analog and Digital; for other styles the last value
            // is kept and only re-notified.
            if ( (selectedShape.WritePortStyle == WritePortStyle.AnalogPower) || (selectedShape.WritePortStyle == WritePortStyle.DigitalPower) )
            {
               //Getting the status list for particlar shape
               IList<WritePinStatus> statusList = selectedShape.StausList;
               //initializes the power port value
               this.vPowerPortValue = 0;
               //looping each status, if the page is high set the corresponding bit
               for (int index = statusList.Count - 1; index >= 0; index -= 1)
               {
                  // Pins are read from last to first so pin 0 ends as the lowest bit: pins Set,
                  // Clear, Set give 1 + 4 = 5.
                  this.vPowerPortValue = this.vPowerPortValue << 1;
                  if (statusList[index] == WritePinStatus.Set)
                  {
                     this.vPowerPortValue += 1;
                  }
               }
            }

            this.RaisePropertyChanged( () => PowerPortValue );
         }
      }

      /// <summary>
      /// gets the Selected write port style
      /// </summary>
      /// <returns>write port style</returns>
      private WritePortStyle GetSelectedShapePortStyle()
      {
         return this.vSelectedShape.WritePortStyle;
      }

      /// <summary>
      /// sets the selected port style
      /// </summary>
      /// <param name="writePortStyle">write port style</param>
      private void SetSelectedPortStyle(WritePortStyle writePortStyle)
      {
         this.vSelectedWritePortStyle = writePortStyle;

         if ( this.vSelectedShape != null )
         {
            this.vSelectedShape.WritePortStyle = this.vSelectedWritePortStyle;
         }

         this.MarchWritePortStatus();

         // Notified after the pin list is rebuilt so the bound rows and value show the new style
         // together.
         this.RaisePropertyChanged( () => SelectedPortType );
         this.RaisePropertyChanged( () => StatusItemList );

         this.UpdatePowerPortValue( this.vSelectedShape );
      }

      /// <summary>
      /// Checks whether write port style changed ,if changed pops the messages for confirmation
      /// </summary>
      /// <param name="writePortStyle">current port style</param>
      /// <returns>True if reset ,else false</returns>
      private bool CheckPortStyleChanged( WritePortStyle writePortStyle)
      {
         bool bResetButtonClicked = false;

         WritePortStyle style = this.vSelectedShape.WritePortStyle;

         // Same style means no prompt and a false result.
         if (style != writePortStyle)
         {
            //Assume by default the reset don't want happen
            bResetButtonClicked = false;
            //Checks whether  write port status is updated or not
            if ( this.CheckStatusPinChanged(this.vSelectedShape) == true )
            {
               bResetButtonClicked = false;
               //Popup the messages if any status is updated
               if (MessageBoxUtil.ShowQuestion( String.Format("Are you sure, do you want to change the pin mode {0} to {1}", style.ToString(), writePortStyle.ToString()), System.Windows.Forms.MessageBoxButtons.OKCancel ) == System.Windows.Forms.DialogResult.OK)
               {
                  // True only when pins had been set and the user confirmed with OK.
                  bResetButtonClicked = true;
               }
            }

            //if reset not has been clicked , simply reset the port style type
            if (bResetButtonClicked == false)
            {
               //Call the reset method always in Dispatcher thread
               Dispatcher.CurrentDispatcher.BeginInvoke( (Action) this.ResetPortStyle);
            }
         }

         return bResetButtonClicked;
      }

      

      /// <summary>
      /// Resetting the port style type
      /// </summary>
      private void ResetPortStyle()
      {
         this.RaisePropertyChanged( "SelectedPortType" ); ;
      }

      /// <summary>
      /// Check if any status has been updated
      /// </summary>
      /// <param name="writePort">selcted  writhe port style object</param>
      /// <returns>return true if any status is updated, else false </returns>
      private bool CheckStatusPinChanged(IxtadorWritePort writePort)
      {
         bool bStatusChanged = false;

         IList<WritePinStatus> statusList = writePort.StausList;

         //default will be nochange, so while checking it can be skipped
         foreach ( var statusValue in statusList )
         {
            if (statusValue != WritePinStatus.NoChange)
            {
               bStatusChanged = true;
               break;
            }
         }

         return bStatusChanged;
      }

      /// <summary>
      /// Invokes the given method and notifies the property page service accordingly 
      /// </summary>
      /// <param name="method">Refernce object of API</param>
      /// <param name="pinNumber">pin number</param>
      /// <param name="status">Pin status</param>
      /// <returns>success or faile</returns>
      private bool SetWritePortStatus( Action<int, WritePinStatus> method, int pinNumber, WritePinStatus status )
      {
         if ( this.Shape2DPropertyPageService != null )
         {
            this.Shape2DPropertyPageService.OnEachShapePropertyChanging( this.vSelectedShape );
            method( pinNumber, status );
            this.Shape2DPropertyPageService.OnEachShapePropertyChanged( this.vSelectedShape );
            this.Shape2DPropertyPageService.OnAllShapePropertyChanged();
            this.Shape2DPropertyPageService.UpdateCanvas();
         }
         else
         {
            method( pinNumber, status );
         }

         // Always returns true, even when no property page service is present.
         return true;
      }

      /// <summary>
      /// Invokes the given method and notifies the property page service accordingly 
      /// </summary>
      /// <param name="method">Action</param>
      /// <param name="status">write port style</param>
      /// <returns>failed or pass</returns>
      private bool SetPortStylePropertyValue(Action<WritePortStyle> method, WritePortStyle status)
      {
         if ( this.Shape2DPropertyPageService != null )
         {
            this.Shape2DPropertyPageService.OnEachShapePropertyChanging( this.vSelectedShape );
            method( status );
            this.Shape2DPropertyPageService.OnEachShapePropertyChanged( this.vSelectedShape );
            this.Shape2DPropertyPageService.OnAllShapePropertyChanged();
            this.Shape2DPropertyPageService.UpdateCanvas();
         }
         else
         {
            method( status );
         }

         return true;
      }

      /// <summary>
      /// Sets the power port value and rebuilds the pin status list.
      /// </summary>
      /// <param name="portValue">input power value</param>
      private void SetPowerPortValue( IxtadorShape gsShape, int portValue )
      {
         // The value is stored first so the later view rebuild and bindings read the new number.
         this.vPowerPortValue = portValue;

         int pinsCount = 0;
         WritePortStyle writePortStyle = this.vSelectedShape.WritePortStyle;

         switch ( writePortStyle )
         {
            case WritePortStyle.DigitalPower:
               // Digital and unlisted styles rebuild 12 pins, Analog 8, which can differ from the
               // counts set when the style was chosen.
               pinsCount = 12;
               break;
            case WritePortStyle.AnalogPower:
               pinsCount = 8;
               break;
            default:
               pinsCount = 12;
               break;
         }

         int tempPortValue = this.vPowerPortValue;

         this.vSelectedShape.StausList.Clear();
         for ( int index = 0; index < pinsCount; index = index + 1 )
         {
            var writePinStatus = WritePinStatus.Clear;

            // Bit 0 goes to pin 0: value 5 with 8 pins gives Set, Clear, Set, then five Clear; bits
            // above the pin count are dropped.
            if ((tempPortValue & 1) != 0)
            {
               writePinStatus = WritePinStatus.Set;
            }
            this.vSelectedShape.StausList.Add(writePinStatus);
            tempPortValue = tempPortValue >> 1;
         }

         //update the write port status view model
         this.UpdateViewModel(this.vSelectedShape);
      }
      #endregion
   }
   #endregion
}
