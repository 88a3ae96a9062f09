/*
 * Holds the settings for a path-optimising dialog (sort direction, segmentation, simplify and
 * joining tolerances, jump length, jump replacement and naming of the result) and lets a caller
 * show, hide and close its view. Most settings live in the base property store, keyed by the
 * property named in each lambda, and most setters raise PropertyChanged. The constructor sets
 * length defaults in millimetres, and Initialize converts them to the document's units, so
 * Initialize should run once after construction. The OK, Cancel and closing commands only raise
 * ValueEntered, Terminated and Closed, leaving subscribers to read the settings and act.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Linq.Expressions;
using System.Xml.Linq;

using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.CadForms
{
    public class NickOptimizerVM : PropertyStoreViewModelBase
    {
        #region fields
        /// <summary>
        /// Created by ShowWindow; CloseWindow and HideWindow dereference it, so they throw a
        /// NullReferenceException if ShowWindow has not run first.
        /// </summary>
        NickOptimizerView m_View;
        /// <summary>
        /// Set by Initialize from the receiver whose document supplies the active units.
        /// </summary>
        private IActionReceiver m_ActReceiver;
                
        private float m_Scale;
        private float m_Offset;

        /// <summary>
        /// Backing delegate of PropertyChanged, invoked by raise_ValueChanged.
        /// </summary>
        private EventHandler m_PropertyChanged;
        private EventHandler m_ValueEntered;
        private EventHandler m_Terminated;
        private EventHandler m_Closed;
       
        #endregion

        /// <summary>
        /// Defaults go through the property setters, so each one also calls raise_ValueChanged. The
        /// four length values are in millimetres until Initialize converts them.
        /// </summary>
        public NickOptimizerVM()
        {
            // Initialise backing store with reasonable defaults
            SortDirection = SortDirection.ClockwiseUp;
            MaxSegmentationError = 0.5f;
            SimplifyTolerance = 0.03f;
            JoiningTolerance = 0.05f; ;
            MaximinmJumpLength = 2.0f;
            IsReplaceJumps = false;
            AddAsNewImage = true;
            ShapeNamePrefix = "HPOpt"; ;
        }
      
        #region events

        public event EventHandler PropertyChanged
        {
            // Lock-free add: take a snapshot of the field, build the combined delegate, and let
            // CompareExchange store it only if the field still equals the snapshot. If another
            // thread changed it in between, the returned value differs and the loop retries with
            // it.
            add
            {
                EventHandler handler2;
                EventHandler handler = this.m_PropertyChanged;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.m_PropertyChanged, handler3, handler2);
                }
                while (handler != handler2);
            }
            // The same retry loop with Delegate.Remove. Removing a handler that is not subscribed
            // leaves the list as it was, and removing the last one leaves the field null.
            remove
            {
                EventHandler handler2;
                EventHandler handler = this.m_PropertyChanged;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.m_PropertyChanged, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Raised through OkCommand; uses the same compare-and-swap loops as PropertyChanged.
        /// </summary>
        public event EventHandler ValueEntered
        {
            add
            {
                EventHandler handler2;
                EventHandler valueEntered = this.m_ValueEntered;
                do
                {
                    handler2 = valueEntered;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    valueEntered = Interlocked.CompareExchange<EventHandler>(ref this.m_ValueEntered, handler3, handler2);
                }
                while (valueEntered != handler2);
            }
            remove
            {
                EventHandler handler2;
                EventHandler valueEntered = this.m_ValueEntered;
                do
                {
                    handler2 = valueEntered;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    valueEntered = Interlocked.CompareExchange<EventHandler>(ref this.m_ValueEntered, handler3, handler2);
                }
                while (valueEntered != handler2);
            }
        }

        /// <summary>
        /// Raised through CancelCommand.
        /// </summary>
        public event EventHandler  Terminated
        {
            add
            {
                EventHandler handler2;
                EventHandler terminated = this.m_Terminated;
                do
                {
                    handler2 = terminated;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    terminated = Interlocked.CompareExchange<EventHandler>(ref this.m_Terminated, handler3, handler2);
                }
                while (terminated != handler2);
            }
            remove
            {
                EventHandler handler2;
                EventHandler terminated = this.m_Terminated;
                do
                {
                    handler2 = terminated;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    terminated = Interlocked.CompareExchange<EventHandler>(ref this.m_Terminated, handler3, handler2);
                }
                while (terminated != handler2);
            }
        }
         /// <summary>
         /// Raised through ClosingCommand.
         /// </summary>
         public event EventHandler  Closed
        {
            add
            {
                EventHandler handler2;
                EventHandler closed = this.m_Closed;
                do
                {
                    handler2 = closed;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    closed = Interlocked.CompareExchange<EventHandler>(ref this.m_Closed, handler3, handler2);
                }
                while (closed != handler2);
            }
            remove
            {
                EventHandler handler2;
                EventHandler closed = this.m_Closed;
                do
                {
                    handler2 = closed;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    closed = Interlocked.CompareExchange<EventHandler>(ref this.m_Closed, handler3, handler2);
                }
                while (closed != handler2);
            }
        }
       
        #endregion events

        #region public properties

        /// <summary>
        /// A plain auto-property outside the store: it defaults to false, and setting it raises no
        /// PropertyChanged.
        /// </summary>
        public bool ExplodeComplexShapes { get; set; }

        /// <summary>
        /// The setter calls raise_ValueChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public SortDirection SortDirection
        {
            get { return GetFromStore(() => this.SortDirection); }
            set 
            { 
                SetToStore(() => this.SortDirection, value);
                raise_ValueChanged();
            }
        }

        public float MaxSegmentationError
        {
            get { return GetFromStore(() => this.MaxSegmentationError); }
            set 
            {
                SetToStore(() => this.MaxSegmentationError, value);
                raise_ValueChanged();
            }
        }

        public float SimplifyTolerance
        {
            get { return GetFromStore(() => this.SimplifyTolerance); }
            set 
            {
                SetToStore(() => this.SimplifyTolerance, value);
                raise_ValueChanged();
            }
        }

        public float JoiningTolerance
        {
            get { return GetFromStore(() => this.JoiningTolerance); }
            set 
            { 
                SetToStore(() => this.JoiningTolerance, value);
                raise_ValueChanged();
            }
        }

        /// <summary>
        /// In document units once Initialize has converted it from millimetres.
        /// </summary>
        public float MaximinmJumpLength
        {
            get { return GetFromStore(() => this.MaximinmJumpLength); }
            set 
            { 
                SetToStore(() => this.MaximinmJumpLength, value);
                raise_ValueChanged();
            }
        }

         public bool IsReplaceJumps
        {
            get { return GetFromStore(() => this.IsReplaceJumps); }
            set 
            { 
                SetToStore(() => this.IsReplaceJumps, value);
                raise_ValueChanged();
            }
        }
        
        //Image naming section
        public string ShapeNamePrefix
        {
            get { return GetFromStore(() => this.ShapeNamePrefix); }
            set { SetToStore(() => this.ShapeNamePrefix, value); raise_ValueChanged(); }
        }

        /// <summary>
        /// Unlike the other stored settings, this setter does not raise PropertyChanged.
        /// </summary>
        public bool AddAsNewImage
        {
            get { return GetFromStore(() => this.AddAsNewImage); }
            set { SetToStore(() => this.AddAsNewImage, value); }
        }

        #endregion public properties

        #region commands
        /// <summary>
        /// Each read returns a new DelegateCommand wrapping Ok; the same holds for the other two
        /// commands.
        /// </summary>
        public DelegateCommand OkCommand
        {
            get { return new DelegateCommand(Ok); }
        }

        public DelegateCommand CancelCommand
        {
            get { return new DelegateCommand(Cancel); }
        }

        public DelegateCommand ClosingCommand
        {
            get { return new DelegateCommand(Closing); }
        }
        #endregion commands

        #region public methods

        /// <summary>
        /// Initialize the ViewModel with the IActionReceiver so we have access to the Cad Document and Units conversion
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Only the four length settings are converted; the direction, flags and prefix have no
            // units.
            Unit ActiveUnits;

            m_ActReceiver = actReceiver;
            ActiveUnits = actReceiver.Document.Units;

        //Convert values to View Units (from mm)
            MaximinmJumpLength = Unit.ConvertToUnits(Unit.Millimeters, ActiveUnits, this.MaximinmJumpLength);
            MaxSegmentationError = Unit.ConvertToUnits(Unit.Millimeters, ActiveUnits, this.MaxSegmentationError);
            JoiningTolerance = Unit.ConvertToUnits(Unit.Millimeters, ActiveUnits, this.JoiningTolerance);
            SimplifyTolerance = Unit.ConvertToUnits(Unit.Millimeters, ActiveUnits, this.SimplifyTolerance);
            // Every setter above has already raised PropertyChanged; this adds one final
            // notification after all four conversions.
            raise_ValueChanged();
        }

        public void ShowWindow()
        {
            // Each call builds a new view bound to this view model, and m_View then refers to that
            // newest view, which CloseWindow and HideWindow act on.
            m_View = new NickOptimizerView(this);
            WindowHelper.Show(m_View);

        }

        public void CloseWindow()
        {
            m_View.Close();
        }
        public void HideWindow()
        {
            // Hiding keeps m_View, so the same view can be acted on again by CloseWindow.
            m_View.Hide();

        }
        
        #endregion
        
        #region private methods

        /// <summary>
        /// Closes nothing itself; subscribers to ValueEntered read the settings and decide what to
        /// do with the view.
        /// </summary>
        private void Ok()
        {
            raise_ValueEntered();
        }

        /// <summary>
        /// Raises Terminated only; the view stays open unless a subscriber closes it.
        /// </summary>
        private void Cancel()
        {
            raise_Terminated();
        }

        /// <summary>
        /// Invoked through ClosingCommand and forwarded as the Closed event.
        /// </summary>
        private void Closing()
        {
            raise_Closed();
        }
        //Method that raises the ValueEntered event of this VM
        private void raise_ValueEntered()
        {
            // With no subscribers the field is null and nothing is raised.
            if (this.m_ValueEntered != null)
            {
                this.m_ValueEntered(this, new EventArgs());
            }
        }
        private void raise_Terminated()
        {
            if (this.m_Terminated != null)
            {
                this.m_Terminated(this, new EventArgs());
            }
        }

        private void raise_Closed()
        {
            if (this.m_Closed != null)
            {
                this.m_Closed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raised with an empty EventArgs, so listeners learn only that some setting changed, not
        /// which one.
        /// </summary>
        private void raise_ValueChanged()
        {
             if (m_PropertyChanged != null)
             {
                 m_PropertyChanged(this, new EventArgs());
             }
        }
      
        #endregion
    }
}
