/*
 * Collects a length and an angle measured from a reference point by combining mouse tracking from
 * a nested PointGettingAction with two on-screen NumericTextBox controls for typed values. Each
 * Initialize overload stores the receiver and its options, pushes the point-getting action onto
 * the receiver, subscribes ActionCompletedHandler, and then creates and positions the boxes.
 * MouseMove copies the tracked point's distance and angle into AcquiredLength and AcquiredAngle
 * unless the user has typed or validated a value, and Draw renders guide lines and an arc beside
 * the boxes. The action finishes when both boxes are validated or when the point-getting action
 * completes, and then raises ActionCompleted; AcquiredPoint rebuilds the result from the reference
 * point, length and angle. lengthEntryState and angleEntryState are shared by the box handlers,
 * MouseMove, KeyDown and the completion handler, and they decide whether the mouse or the keyboard
 * supplies each value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SD = System.Drawing;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Action permettant de saisir une longueur et un angle.
    /// </summary>
    public partial class LengthAndAngleGettingAction : IAction, IDisposable
    {
        #region Enumérer

        /// <summary>
        /// Etat de la saisie de la longueur.
        /// </summary>
        private enum LengthEntryState
        {
            /// <summary>
            /// Longueur non saisie au clavier.
            /// </summary>
            NotEntered,

            /// <summary>
            /// Longueur en cours de saisie au clavier.
            /// </summary>
            Entered,

            /// <summary>
            /// Saisie de la longueur validée.
            /// </summary>
            Typing
        }

        /// <summary>
        /// Etat de la saisie de l'angle.
        /// </summary>
        private enum AngleEntryState
        {
            /// <summary>
            /// Angle non saisi au clavier.
            /// </summary>
            NotEntered = 0,

            /// <summary>
            /// Angle en cours de saisie au clavier.
            /// </summary>
            Entered = 4,

            /// <summary>
            /// Saisie de l'angle validée.
            /// </summary>
            Typing = 8
        }

        /// <summary>
        /// Records which Initialize overload set up the action; the two tooltip setters read it to
        /// decide whether to forward their text to pointGettingAction.
        /// </summary>
        private enum ReferencePointMode
        {
            /// <summary>
            /// Default value, kept by the single-argument Initialize, so in this mode neither
            /// tooltip setter touches pointGettingAction.
            /// </summary>
            First,
            /// <summary>
            /// Set by Initialize(actReceiver, positiveLengthOnly), the overload without a
            /// caller-supplied reference point; ReferencePointTooltip forwards its value only in
            /// this mode.
            /// </summary>
            Changing,
            /// <summary>
            /// Set by every overload that takes a reference point; LengthAndAngleTooltip forwards
            /// its value only in this mode.
            /// </summary>
            Change
        }
        #endregion

        /// <summary>
        /// Read by both UpdateTextBoxPosition and Draw, which each turn it into a world length
        /// through DistanceToReal; because both read the same field, the length box and the bracket
        /// drawn around the segment stay on the same side and at the same gap.
        /// </summary>
        float lengthPixelOffset;
        /// <summary>
        /// Radius for the angle box and for the angle arc: UpdateTextBoxPosition places the box on
        /// this radius and Draw draws the baseline and arc on it, so changing it moves both
        /// together.
        /// </summary>
        float anlgePixelOffset;
        /// <summary>
        /// Receiver given to Initialize; every method except the constructor and the plain
        /// accessors dereferences it, so an Initialize overload must run before MouseMove, Draw,
        /// KeyDown, AppendToContextMenu or Terminate.
        /// </summary>
        IActionReceiver actionReceiver;
        /// <summary>
        /// Origin of the measurement: AcquiredPoint, Draw and UpdateTextBoxPosition all work
        /// relative to it, and MouseMove and ActionCompletedHandler take distance and angle from it
        /// to the tracked point.
        /// </summary>
        IxtadorPoint referencePoint;
        /// <summary>
        /// Length in world units; it can be negative when typed unless positiveLengthOnly makes the
        /// length box refuse negatives.
        /// </summary>
        float acquiredLength;
        /// <summary>
        /// Angle in radians; the angle box shows and accepts degrees, and the handlers convert in
        /// each direction.
        /// </summary>
        float acquiredAngle;
        /// <summary>
        /// One instance reused by the AcquiredPoint getter, so every read returns the same object
        /// with overwritten coordinates; a caller that keeps a result across reads must copy it.
        /// </summary>
        IxtadorPoint acquiredPoint;
        /// <summary>
        /// NotEntered lets the mouse drive the length, Entered is set by TextChanged on the length
        /// box, and Typing is set once the length box has passed validation and its value is kept.
        /// </summary>
        LengthEntryState lengthEntryState;
        /// <summary>
        /// Same three states for the angle box; a Typing angle is kept by MouseMove until the box's
        /// Leave handler resets it to NotEntered.
        /// </summary>
        AngleEntryState angleEntryState;
        ReferencePointMode referencePointMode;
        /// <summary>
        /// Both boxes are created by CreateTextBoxes, registered with the receiver as controllers,
        /// and removed and disposed by whichever path finishes or terminates the action.
        /// </summary>
        NumericTextBox lengthTextBox;
        NumericTextBox angleTextBox;
        /// <summary>
        /// Nested action that tracks the mouse and reports the clicked point;
        /// ActionCompletedHandler replaces it with a new instance when a length validator rejects
        /// the clicked length.
        /// </summary>
        PointGettingAction pointGettingAction;
        /// <summary>
        /// Set only by the context menu item's handler; once true it makes UpdateTextBoxVisibility,
        /// Draw and MouseMove behave as if the environment showed on-screen boxes, and it stops
        /// AppendToContextMenu from adding the item again.
        /// </summary>
        bool offsetChanged;
        /// <summary>
        /// Created on the first AppendToContextMenu call that needs it and reused afterwards, so
        /// each menu opening adds the same instance.
        /// </summary>
        ContextMenuItemInfo contextMenuItemInfo;
        /// <summary>
        /// Etat de la dernière action utilisateur.
        /// </summary>
        private bool keyPressed;

        /// <summary>
        /// Contrainte à la direction positive de la longueur.
        /// </summary>
        private bool positiveLengthOnly;

        /// <summary>
        /// Evénement de validation de la saisie de la longueur.
        /// </summary>
        private EventHandler<LengthValidationEventArgs> validateLength;

        /// <summary>
        /// Validation de la longueur activée ?
        /// </summary>
        private bool lengthValidation;

        /// <summary>
        /// Kept from Initialize so that, after a rejected length, ActionCompletedHandler can
        /// initialize the replacement point-getting action with the same snap directions.
        /// </summary>
        private IList<IxtadorPoint> snapDirectionPoints;

        /// <summary>
        /// True for every overload that takes snapDirectionPoints; chooses which
        /// pointGettingAction.Initialize overload the retry path in ActionCompletedHandler calls.
        /// </summary>
        private bool setDirecitonSnap;

        /// <summary>
        /// Read by Initialize(actReceiver, positiveLengthOnly) and by the retry path in
        /// ActionCompletedHandler, so it must be set before those run to appear on the new
        /// point-getting action.
        /// </summary>
        private string referencePointTooltip;

        /// <summary>
        /// Read by every overload that takes a reference point when it creates the point-getting
        /// action; set it before Initialize, or afterwards through the property, which forwards it
        /// in Change mode.
        /// </summary>
        private string lengthAndAngleTooltip;

        /// <summary>
        /// Evénement de fin de saisie d'une position.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        /// <summary>
        /// Libérée ?
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Constructeur.
        /// </summary>
        public LengthAndAngleGettingAction()
        {
            // Offsets are in pixels, converted to world lengths at each use. The length box
            // sits 40 units from the segment and the angle box 100 units from the reference point.
            acquiredPoint = new IxtadorPoint();
            lengthPixelOffset = 40f;
            anlgePixelOffset = 100f;
            // Both states start at NotEntered so the first MouseMove fills both values from the
            // mouse position.
            lengthEntryState = LengthEntryState.NotEntered;
            angleEntryState = AngleEntryState.NotEntered;
        }

        /// <summary>
        /// Longueur saisie.
        /// </summary>
        /// <remarks>
        /// Longueur saisie.
        /// </remarks>
        public float AcquiredLength
        {
            get { return acquiredLength; }
            set { acquiredLength = value; }
        }

        /// <summary>
        /// Angle saisi (en radians).
        /// </summary>
        /// <remarks>
        /// Angle saisi (en radians).
        /// </remarks>
        public float AcquiredAngle
        {
            get { return acquiredAngle; }
            set { acquiredAngle = value; }
        }

        /// <summary>
        /// Point saisi.
        /// </summary>
        /// <remarks>
        /// Point saisi.
        /// </remarks>
        public IxtadorPoint AcquiredPoint
        {
            get
            {
                // Polar to Cartesian from the reference point: reference (10, 20), length 5 and
                // angle π/2 give cos ≈ 0 and sin = 1, so about (10, 25). It reads the public
                // properties, so values a caller assigns to AcquiredLength or AcquiredAngle are
                // reflected; referencePoint must already be set by Initialize.
                acquiredPoint.X = referencePoint.X + AcquiredLength * ((float) Math.Cos(AcquiredAngle));
                acquiredPoint.Y = referencePoint.Y + AcquiredLength * ((float) Math.Sin(AcquiredAngle));
                return acquiredPoint;
            }
        }

        public string LengthAndAngleTooltip
        {
            get => lengthAndAngleTooltip;
            set
            {
                lengthAndAngleTooltip = value;
                // Forwards only in Change mode because only the overloads with a reference point
                // assign this tooltip to the point-getting action; in other modes the value is
                // only stored.
                if (referencePointMode == ReferencePointMode.Change)
                {
                    pointGettingAction.Tooltip = value;
                }
            }
        }

        public string ReferencePointTooltip
        {
            get => referencePointTooltip;
            set
            {
                referencePointTooltip = value;
                // Forwards only in Changing mode, the one overload that assigns this tooltip at
                // creation; the stored value is also used when ActionCompletedHandler creates a
                // replacement point-getting action.
                if (referencePointMode == ReferencePointMode.Changing)
                {
                    pointGettingAction.Tooltip = value;
                }
            }
        }

        /// <summary>
        /// Affiche les boîtes de texte depuis le menu contextuel.
        /// </summary>
        /// <param name="sender">Source de l'évènement.</param>
        /// <param name="args">Les paramètres de l'evenement.</param>
        private void LengthEntryABKeyPress(object sender, EventArgs args)
        {
            // Handler of the context menu item: once offsetChanged is set the boxes count as
            // enabled, but they only become visible at the next MouseMove, which calls
            // UpdateTextBoxVisibility.
            this.offsetChanged = true;
        }

        /// <summary>
        /// Indique une erreur sur la saisie de la boîte de texte.
        /// </summary>
        /// <param name="error">Message d'erreur.</param>
        public void SetTextBoxError(string error)
        {
            // Always targets the length box; the Validating handler of that box calls it with the
            // validator's message or the generic conversion error.
            lengthTextBox.ShowError(error);
        }

        /// <summary>
        /// Réinitialise l'état de la saisie de l'angle.
        /// </summary>
        /// <param name="sender">Source de l'évènement.</param>
        /// <param name="args">Les paramètres de l'evenement.</param>
        private void AngleEntryABKeyPress(object sender, EventArgs args)
        {
            // Leave handler of the angle box; going back to NotEntered lets MouseMove drive the
            // angle again and lets ActionCompletedHandler take the angle from the clicked point.
            angleEntryState = AngleEntryState.NotEntered;
        }

        /// <summary>
        /// Réinitialise l'état de la saisie de la longueur.
        /// </summary>
        /// <param name="sender">Source de l'évènement.</param>
        /// <param name="args">Les paramètres de l'evenement.</param>
        private void ABLengthEntryKeyPress(object sender, EventArgs args)
        {
            // Leave handler of the length box; going back to NotEntered lets MouseMove drive the
            // length again and lets ActionCompletedHandler compute it from the clicked point when
            // the angle is also NotEntered.
            lengthEntryState = LengthEntryState.NotEntered;
        }

        /// <summary>
        /// Met à jour la visibilité des boîtes de texte.
        /// </summary>
        private void UpdateTextBoxVisibility()
        {
            // Environment setting for on-screen boxes; when it is false, offsetChanged set from
            // the context menu still turns the boxes on.
            bool isActionProgress = actionReceiver.Environment.ShowOnscreenValueBoxes;
            if (isActionProgress || offsetChanged)
            {
                // Focus moves to the length box only when it first becomes visible, so later mouse
                // moves do not pull focus back from the angle box.
                if (!lengthTextBox.Visible)
                {
                    lengthTextBox.Visible = true;
                    lengthTextBox.Focus();
                }
                if (!angleTextBox.Visible)
                {
                    angleTextBox.Visible = true;
                }
            }
            else
            {
                // Neither the setting nor the menu override is on, so both boxes are hidden; the
                // Visible checks avoid setting the property when it already has the wanted value.
                if (lengthTextBox.Visible)
                {
                    lengthTextBox.Visible = false;
                }
                if (angleTextBox.Visible)
                {
                    angleTextBox.Visible = false;
                }
            }
        }

        /// <summary>
        /// Valide la saisie de l'angle.
        /// </summary>
        /// <param name="sender">Source de l'évènement.</param>
        /// <param name="args">Les paramètres de l'evenement.</param>
        private void AngleEntryAAKeyPress(object sender, EventArgs args)
        {
            // Validating handler of the angle box: marks the angle as kept and converts the typed
            // degrees to radians, e.g. 90 becomes 90 × π / 180 ≈ 1.5708, then repositions both
            // boxes for the new angle.
            angleEntryState = AngleEntryState.Typing;
            AcquiredAngle = angleTextBox.TextBoxValue * ((float)Math.PI )/ 180;
            UpdateTextBoxPosition();
            // Finishes only when the length was validated too: it terminates the point-getting
            // action, detaches the handlers so no further box events reach this action, removes
            // each box from the receiver before disposing it, and raises ActionCompleted with
            // default arguments. Otherwise focus moves to the length box for the second value.
            if (lengthEntryState == LengthEntryState.Typing)
            {
                this.pointGettingAction.Terminate();
                this.angleTextBox.TextChanged -= this.ABAngleEntryKeyPress;
                this.angleTextBox.Validating -= this.AngleEntryAAKeyPress;
                this.lengthTextBox.TextChanged -= this.LengthEntryAAKeyPress;
                this.lengthTextBox.Validating -= this.LengthEntryAbortingValidationHandler;
                actionReceiver.RemoveController(lengthTextBox);
                lengthTextBox.Dispose();
                actionReceiver.RemoveController(angleTextBox);
                angleTextBox.Dispose();
                if (this.actionCompleted != null)
                {
                    this.actionCompleted(this, new ActionResultEventArgs());
                }
            }
            else
            {
                lengthTextBox.Focus();
            }
        }

        /// <summary>
        /// Indique que l'angle est en cours de saisie au clavier.
        /// </summary>
        /// <param name="sender">Source de l'évènement.</param>
        /// <param name="args">Les paramètres de l'evenement.</param>
        private void ABAngleEntryKeyPress(object sender, EventArgs args)
        {
            // TextChanged of the angle box; the Entered state makes MouseMove return without
            // changing values and makes KeyDown treat Return as handled.
            angleEntryState = AngleEntryState.Entered;
        }

        /// <summary>
        /// Indique que la longueur est en cours de saisie au clavier.
        /// </summary>
        /// <param name="sender">Source de l'évènement.</param>
        /// <param name="args">Les paramètres de l'evenement.</param>
        private void LengthEntryAAKeyPress(object sender, EventArgs args)
        {
            // TextChanged of the length box; the Entered state makes MouseMove return without
            // changing values and makes KeyDown treat Return as handled.
            lengthEntryState = LengthEntryState.Entered;
        }

        /// <summary>
        /// Ancre avant validation de la saisie de longueur.
        /// </summary>
        /// <param name="sender">Source de l'évènement.</param>
        /// <param name="eventArgs">Evènement à exécuter.</param>
        private void LengthEntryAbortingValidationHandler(object sender, System.ComponentModel.CancelEventArgs eventArgs)
        {
            // The validator runs only for overloads that supplied one; a rejection sets Cancel on
            // the Validating event, which in WinForms keeps focus in the box, and shows the
            // validator's message or, when it gave none, the generic conversion error.
            if (this.lengthValidation)
            {
                LengthValidationEventArgs e = new LengthValidationEventArgs(this.lengthTextBox.TextBoxValue);
                if (this.validateLength != null)
                {
                    this.validateLength(this, e);
                }
                if (!e.LengthIsValid)
                {
                    eventArgs.Cancel = true;
                    if (!string.IsNullOrEmpty(e.ErrorMessage))
                    {
                        this.SetTextBoxError(e.ErrorMessage);
                    }
                    else
                    {
                        this.SetTextBoxError(Ixtador.Forms.Properties.Resources.ERR_CannotConvertToNumber);
                    }
                }
            }

            // The positive-only rule applies only while the length box has focus: a value of 0 or
            // less cancels validation with no message, e.g. 0 is refused and 0.01 passes.
            if (!eventArgs.Cancel && this.positiveLengthOnly)
            {
                if (this.lengthTextBox.Focused)
                {
                    if (this.lengthTextBox.TextBoxValue <= 0.0f)
                    {
                        eventArgs.Cancel = true;
                    }
                }
            }
            // Commits the length, updates the box positions, and either finishes the whole action
            // when the angle was already validated or moves focus to the angle box; the finishing
            // steps match those in the angle handler.
            if (!eventArgs.Cancel)
            {
                this.lengthEntryState = LengthEntryState.Typing;
                AcquiredLength = lengthTextBox.TextBoxValue;
                this.UpdateTextBoxPosition();
                if (this.angleEntryState == AngleEntryState.Typing)
                {
                    this.pointGettingAction.Terminate();
                    this.angleTextBox.TextChanged -= this.ABAngleEntryKeyPress;
                    this.angleTextBox.Validating -= this.AngleEntryAAKeyPress;
                    this.lengthTextBox.TextChanged -= this.LengthEntryAAKeyPress;
                    this.lengthTextBox.Validating -= this.LengthEntryAbortingValidationHandler;
                    actionReceiver.RemoveController(lengthTextBox);
                    lengthTextBox.Dispose();
                    actionReceiver.RemoveController(angleTextBox);
                    angleTextBox.Dispose();
                    if (this.actionCompleted != null)
                    {
                        this.actionCompleted(this, new ActionResultEventArgs());
                    }
                }
                else
                {
                    angleTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Met à jour la position des boîtes de texte.
        /// </summary>
        private void UpdateTextBoxPosition()
        {
            float ang = AcquiredAngle;
            // Converts the pixel gap into world units at the current view scale so the box keeps
            // the same on-screen distance from the segment at any zoom.
            float lengthAndAnglePixelOffset = this.actionReceiver.DistanceToReal(this.lengthPixelOffset);
            float x1, y1;

            // The length box goes at the segment's midpoint pushed sideways: for a positive angle
            // along (−sin, cos), otherwise along (sin, −cos), the same sides Draw uses for its
            // bracket. Example: reference (0, 0), length 10, angle π/2 and a gap of 2 world units
            // give (−2, 5).
            if (ang > 0)
            {
                x1 = this.referencePoint.X + this.AcquiredLength * (float)Math.Cos(ang) / 2 - lengthAndAnglePixelOffset * (float)Math.Sin(ang);
                y1 = this.referencePoint.Y + this.AcquiredLength * (float)Math.Sin(ang) / 2 + lengthAndAnglePixelOffset * (float)Math.Cos(ang);
                // Converts to pixels and subtracts half the box's width and height so the box is
                // centred on the computed point instead of having its top-left corner there.
                SD.Point p = SD.Point.Round(this.actionReceiver.ToPixel(x1, y1).ToPointF());
                p.X -= this.lengthTextBox.Width / 2;
                p.Y -= this.lengthTextBox.Height / 2;
                MoveTextBox(this.lengthTextBox, p);
            }
            else
            {
                x1 = this.referencePoint.X + this.AcquiredLength * (float)Math.Cos(ang) / 2 + lengthAndAnglePixelOffset * (float)Math.Sin(ang);
                y1 = this.referencePoint.Y + this.AcquiredLength * (float)Math.Sin(ang) / 2 - lengthAndAnglePixelOffset * (float)Math.Cos(ang);
                SD.Point p = SD.Point.Round(this.actionReceiver.ToPixel(x1, y1).ToPointF());
                p.X -= this.lengthTextBox.Width / 2;
                p.Y -= this.lengthTextBox.Height / 2;
                MoveTextBox(this.lengthTextBox, p);
            }
            // da is always 0 here, so the half-angle below is just the possibly adjusted angle
            // divided by two.
            float da = 0.0f;
            float angleAndAnglePixelOffset = this.actionReceiver.DistanceToReal(this.anlgePixelOffset);
            double angle = this.AcquiredAngle;
            // Angles above π have 2π subtracted once, so 4 rad becomes about −2.283 and the box
            // sits at about −1.14 rad; a typed angle of several turns is reduced only once.
            if (angle > Math.PI)
            {
                angle = -2 * Math.PI + angle;
            }
            double adjustmentAngleRad = angle / 2 + da;
            // Half-angles closer than 0.15 rad to zero are shifted by 0.15 across zero: 0.1
            // becomes −0.05, −0.05 becomes 0.1 and 0 becomes −0.15.
            if (adjustmentAngleRad < 0 && adjustmentAngleRad > -0.15f)
            {
                adjustmentAngleRad += 0.15f;
            }
            else if (adjustmentAngleRad >= 0 && adjustmentAngleRad < 0.15f)
            {
                adjustmentAngleRad -= 0.15f;
            }
            // The angle box is centred on the point at the angle radius along the adjusted
            // half-angle, measured from the reference point, and again shifted by half its size in
            // pixels.
            x1 = this.referencePoint.X + angleAndAnglePixelOffset * (float)Math.Cos(adjustmentAngleRad);
            y1 = this.referencePoint.Y + angleAndAnglePixelOffset * (float)Math.Sin(adjustmentAngleRad);
            SD.Point p1 = SD.Point.Round(this.actionReceiver.ToPixel(x1, y1).ToPointF());
            p1.X -= this.angleTextBox.Width / 2;
            p1.Y -= this.angleTextBox.Height / 2;
            MoveTextBox(this.angleTextBox, p1);
        }

        /// <summary>
        /// Moves the box only when the new location differs by more than 2 pixels on either axis:
        /// from (100, 50), (102, 51) leaves it in place while (103, 50) moves it, so small mouse
        /// movements do not reposition the control each time.
        /// </summary>
        private static void MoveTextBox(NumericTextBox nud, SD.Point newLocation)
        {
            SD.Point formerLocation = nud.Location;
            if (Math.Abs(newLocation.X - formerLocation.X) > 2 || Math.Abs(newLocation.Y - formerLocation.Y) > 2)
            {
                nud.Location = newLocation;
            }
        }

        /// <summary>
        /// Action completée.
        /// </summary>
        /// <param name="sender">Source de l'évènement.</param>
        /// <param name="eventArgs">Evènement à exécuter.</param>
        private void ActionCompletedHandler(object sender, ActionResultEventArgs eventArgs)
        {
            // Handles completion of the point-getting action; it is removed from the receiver
            // first, and when the completion came from termination nothing else happens.
            this.actionReceiver.RemoveAction(this.pointGettingAction);
            if (!eventArgs.TerminationOccurred)
            {
                // The click sets the length only when neither box was touched; when only the angle
                // was typed or validated, the length keeps its last value from MouseMove or the
                // box. The click sets the angle whenever the angle box is NotEntered.
                if (this.lengthEntryState == LengthEntryState.NotEntered && this.angleEntryState == AngleEntryState.NotEntered)
                {
                    this.AcquiredLength = this.referencePoint.Distance(this.pointGettingAction.AcquiredPoint);
                }
                if (this.angleEntryState == AngleEntryState.NotEntered)
                {
                    this.AcquiredAngle = this.referencePoint.AngleTo(this.pointGettingAction.AcquiredPoint);
                }
                // When the validator rejects the length, a new point-getting action is created
                // with the reference-point tooltip, pushed, initialized with the same snap
                // directions when any were given, seeded from the current acquiredPoint field, and
                // subscribed to this handler; the method then returns with the boxes still active
                // so the user can pick again.
                if (this.validateLength != null && this.lengthValidation)
                {
                    LengthValidationEventArgs e = new LengthValidationEventArgs(this.acquiredLength);
                    this.validateLength(this, e);
                    if (!e.LengthIsValid)
                    {
                        this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
                        this.pointGettingAction.Tooltip = this.referencePointTooltip;
                        this.actionReceiver.PushAction(this.pointGettingAction);
                        if (setDirecitonSnap)
                        {
                            this.pointGettingAction.Initialize(actionReceiver, snapDirectionPoints);
                        }
                        else
                        {
                            this.pointGettingAction.Initialize(this.actionReceiver);
                        }
                        this.pointGettingAction.AcquiredPoint.CopyFrom(acquiredPoint);
                        this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
                        return;
                    }
                    
                    // Accepted length: removes and disposes the length box and raises
                    // ActionCompleted with default arguments.
                    this.actionReceiver.RemoveController(this.lengthTextBox);
                    lengthTextBox.Dispose();
                    if (this.actionCompleted != null)
                    {
                        this.actionCompleted(this, new ActionResultEventArgs());
                    }
                }
                else
                {
                    // No validator in use: removes and disposes both boxes and raises
                    // ActionCompleted with default arguments.
                    this.actionReceiver.RemoveController(this.lengthTextBox);
                    lengthTextBox.Dispose();
                    this.actionReceiver.RemoveController(this.angleTextBox);
                    angleTextBox.Dispose();
                    if (this.actionCompleted != null)
                    {
                        this.actionCompleted(this, new ActionResultEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Crée les boîtes de texte.
        /// </summary>
        private void CreateTextBoxes()
        {
            // Creates both boxes hidden and without borders; the length range is −max to max from
            // OnscreenValueBoxesMaxValue, or 0 to max with negatives refused when
            // positiveLengthOnly is set, and the angle range is −1000 to 1000 degrees.
            this.lengthTextBox = new NumericTextBox();
            this.lengthTextBox.Width = 43;
            this.lengthTextBox.Tooltip = "FullCircle.Cad.LengthAngle.Length.Tooltip";
            if (this.positiveLengthOnly)
            {
                this.lengthTextBox.NegativeNotAllowed = true;
                this.lengthTextBox.MinimumAllowed = 0f;
            }
            else
            {
                this.lengthTextBox.MinimumAllowed = -this.actionReceiver.Environment.OnscreenValueBoxesMaxValue;
            }
            this.lengthTextBox.MaximumAllowed = this.actionReceiver.Environment.OnscreenValueBoxesMaxValue;
            this.lengthTextBox.Visible = false;
            this.lengthTextBox.BorderStyle = BorderStyle.None;
            // Each box gets the same three handlers: TextChanged marks its value Entered,
            // Validating commits it, and Leave resets its state to NotEntered.
            this.lengthTextBox.TextChanged += this.LengthEntryAAKeyPress;
            this.lengthTextBox.Validating += this.LengthEntryAbortingValidationHandler;
            this.lengthTextBox.Leave += this.ABLengthEntryKeyPress;
            this.angleTextBox = new NumericTextBox();
            this.angleTextBox.Width = 39;
            this.angleTextBox.Tooltip = "FullCircle.Cad.LengthAngle.Angle.Tooltip";
            this.angleTextBox.MinimumAllowed = -1000.0f;
            this.angleTextBox.MaximumAllowed = 1000.0f;
            this.angleTextBox.Visible = false;
            this.angleTextBox.BorderStyle = BorderStyle.None;
            this.angleTextBox.ControlToFocusOnLeave = this.lengthTextBox;
            this.lengthTextBox.ControlToFocusOnLeave = this.angleTextBox;
            this.angleTextBox.TextChanged += this.ABAngleEntryKeyPress;
            this.angleTextBox.Validating += this.AngleEntryAAKeyPress;
            this.angleTextBox.Leave += this.AngleEntryABKeyPress;
            // Positions the boxes before they are added to the receiver; this needs actionReceiver
            // and referencePoint, which is why each Initialize assigns both before calling this
            // method.
            this.UpdateTextBoxPosition();
            this.actionReceiver.AddController(this.lengthTextBox);
            this.actionReceiver.AddController(this.angleTextBox);
        }

        /// <summary>
        /// Lock-free accessors: each reads the current delegate, builds the combined or reduced
        /// delegate, and stores it with Interlocked.CompareExchange only if the field still holds
        /// what was read; if another thread changed it in between, the loop retries with the newer
        /// value, so concurrent subscriptions are not lost.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                var original = actionCompleted;
                EventHandler<ActionResultEventArgs> updated;
                do
                {
                    updated = original;
                    var updatedReference = (EventHandler<ActionResultEventArgs>)Delegate.Combine(updated, value);
                    original = System.Threading.Interlocked.CompareExchange(ref actionCompleted, updatedReference, updated);
                } while (original != updated);
            }
            remove
            {
                var original = actionCompleted;
                EventHandler<ActionResultEventArgs> updated;
                do
                {
                    updated = original;
                    var updatedReference = (EventHandler<ActionResultEventArgs>)Delegate.Remove(updated, value);
                    original = System.Threading.Interlocked.CompareExchange(ref actionCompleted, updatedReference, updated);
                } while (original != updated);
            }
        }
        /// <summary>
        /// Appelle d'une fonction pour dessiner la visualisation de l'action.
        /// </summary>
        /// <param name="graphics">Environement graphique.</param>
        public void Draw(IShapeDraw graphics)
        {
            // Draws only when the boxes are enabled and only after MouseMove has set keyPressed,
            // so nothing appears before the first processed mouse move.
            if (this.actionReceiver.Environment.ShowOnscreenValueBoxes || offsetChanged)
            {
                if (this.keyPressed)
                {
                    float da = 0.0f;
                    float secondRadius = this.actionReceiver.DistanceToReal(this.lengthPixelOffset);
                    float ang = this.AcquiredAngle;
                    double x, y;
                    double x1, y1;
                    double xx, yy;
                    double x2, y2;
                    // Draws a three-segment bracket: from the reference point sideways by the
                    // length gap, parallel to the measured segment for AcquiredLength, then back
                    // to the segment's end, on the same side as the length box. Example: reference
                    // (0, 0), angle π/2, length 10 and gap 2 give (0, 0) → (−2, 0) → (−2, 10) →
                    // (0, 10).
                    if (ang > 0)
                    {
                        x = referencePoint.X;
                        y = referencePoint.Y;
                        x1 = referencePoint.X - secondRadius * Math.Sin(ang);
                        y1 = referencePoint.Y + secondRadius * Math.Cos(ang);
                        xx = x1 + this.AcquiredLength * Math.Cos(ang);
                        yy = y1 + this.AcquiredLength * Math.Sin(ang);
                        x2 = referencePoint.X + this.AcquiredLength * Math.Cos(ang);
                        y2 = referencePoint.Y + this.AcquiredLength * Math.Sin(ang);
                        graphics.SetDrawingColor(this.actionReceiver.Environment.ActionGuidesAndTextColor);
                        graphics.DrawLine((float)x, (float)y, (float)x1, (float)y1);
                        graphics.DrawLine((float)x1, (float)y1, (float)xx, (float)yy);
                        graphics.DrawLine((float)xx, (float)yy, (float)x2, (float)y2);
                    }
                    else
                    {
                        x = referencePoint.X;
                        y = referencePoint.Y;
                        x1 = referencePoint.X + secondRadius * Math.Sin(ang);
                        y1 = referencePoint.Y - secondRadius * Math.Cos(ang);
                        xx = x1 + this.AcquiredLength * Math.Cos(ang);
                        yy = y1 + this.AcquiredLength * Math.Sin(ang);
                        x2 = referencePoint.X + this.AcquiredLength * Math.Cos(ang);
                        y2 = referencePoint.Y + this.AcquiredLength * Math.Sin(ang);
                        graphics.SetDrawingColor(this.actionReceiver.Environment.ActionGuidesAndTextColor);
                        graphics.DrawLine((float)x, (float)y, (float)x1, (float)y1);
                        graphics.DrawLine((float)x1, (float)y1, (float)xx, (float)yy);
                        graphics.DrawLine((float)xx, (float)yy, (float)x2, (float)y2);
                    }
                    da = 0.0f;
                    float angleAndAnglePixelOffset = this.actionReceiver.DistanceToReal(this.anlgePixelOffset);
                    // Applies the same single 2π subtraction as UpdateTextBoxPosition so the drawn
                    // arc and the angle box use the same angle.
                    double angle = this.AcquiredAngle;
                    if (angle > Math.PI)
                    {
                        angle = -2 * Math.PI + angle;
                    }
                    graphics.SetDrawingColor(this.actionReceiver.Environment.ActionGuidesAndTextColor);
                    // With da at 0 the baseline runs from the reference point along the positive X
                    // axis for the angle radius; the elliptical arc is centred on the reference
                    // point with that radius and gets da and the adjusted angle as its last two
                    // arguments.
                    x = referencePoint.X + angleAndAnglePixelOffset * Math.Cos(da);
                    y = referencePoint.Y + angleAndAnglePixelOffset * Math.Sin(da);
                    graphics.DrawLine(this.referencePoint.X, this.referencePoint.Y, (float)x, (float)y);
                    graphics.DrawEllipticalArc(this.referencePoint.X, referencePoint.Y, angleAndAnglePixelOffset, 1.0f, 0.0f,
                        da, (float)angle);
                    // The boxes were created with BorderStyle.None, so these borders drawn in the
                    // guide colour are their only outline.
                    graphics.DrawBorder(this.lengthTextBox, this.actionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.DrawBorder(this.angleTextBox, this.actionReceiver.Environment.ActionGuidesAndTextColor);
                }
            }
        }

        /// <summary>
        /// Appelle d'une fonction permettant de compléter le menu contextuel.
        /// </summary>
        /// <param name="menus">Ensemble des menus.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // Throws ArgumentNullException when the list is null.
            if (menus == null)
            {
                throw new ArgumentNullException("ICAD#0015");
            }
            // Offers the item only when the environment hides the boxes and the menu has not
            // already turned them on; after the item is chosen, offsetChanged is true and it is no
            // longer added.
            if (!this.actionReceiver.Environment.ShowOnscreenValueBoxes)
            {
                if (!this.offsetChanged)
                {
                    if (this.contextMenuItemInfo == null)
                    {
                        this.contextMenuItemInfo = new ContextMenuItemInfo(
                            "FullCircle.Cad.ActionGrip.PointToAll.MenuText",
                            "FullCircle.Cad.ActionGrip.PointToAll.MenuDescription",
                            this.LengthEntryABKeyPress);
                    }
                    menus.Add(this.contextMenuItemInfo);
                }
            }
        }

        /// <summary>
        /// Initialise l'action.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Throws ArgumentNullException when the receiver is null; this overload also leaves
            // the mode at First and gives the point-getting action no tooltip.
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            this.actionReceiver = actReceiver;
            // Without a caller-supplied point the measurement starts from a new IxtadorPoint, and
            // the point-getting action's AcquiredPoint is seeded from it.
            this.referencePoint = new IxtadorPoint();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            // The point-getting action is pushed before it is initialized and subscribed;
            // CreateTextBoxes comes last because positioning needs actionReceiver and
            // referencePoint.
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Initialize l'action.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="positiveLengthOnly">Contrainte à la direction positive de la longueur.</param>
        public void Initialize(IActionReceiver actReceiver, bool positiveLengthOnly)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            this.actionReceiver = actReceiver;
            this.positiveLengthOnly = positiveLengthOnly;
            this.actionReceiver = actReceiver;
            this.referencePoint = new IxtadorPoint();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            // Uses ReferencePointTooltip, the tooltip that matches the Changing mode set a few
            // lines below.
            this.pointGettingAction.Tooltip = this.ReferencePointTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Changing;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Initialize l'action.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="referencePoint">Point de référence pour la saisie.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            // Overloads with a reference point measure from it, pass it to the point-getting
            // action's Initialize, and use lengthAndAngleTooltip.
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver, this.referencePoint);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Initialize l'action.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="referencePoint">Point de référence pour la saisie.</param>
        /// <param name="validateLength">method for length valuadation.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, EventHandler<LengthValidationEventArgs> validateLength)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            // Storing the validator and setting lengthValidation makes the Validating handler,
            // ActionCompletedHandler and MouseMove all run it on the current length.
            this.validateLength = validateLength;
            this.lengthValidation = true;
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver, this.referencePoint);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Initialize l'action.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="referencePoint">Point de référence pour la saisie.</param>
        /// <param name="positiveLengthOnly">Contrainte à la direction positive de la longueur.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, bool positiveLengthOnly)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            // positiveLengthOnly must be set before CreateTextBoxes, which reads it to set the
            // length box's minimum and its refusal of negative values.
            this.positiveLengthOnly = positiveLengthOnly;
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver, this.referencePoint);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Initialize l'action.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="referencePoint">Point de référence pour la saisie.</param>
        /// <param name="positiveLengthOnly">Contrainte à la direction positive de la longueur.</param>
        /// <param name="validateLength">method for length valuadation.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, bool positiveLengthOnly, EventHandler<LengthValidationEventArgs> validateLength)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            this.validateLength = validateLength;
            this.lengthValidation = true;
            this.positiveLengthOnly = positiveLengthOnly;
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver, this.referencePoint);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Initializes to the specified action receiver.
        /// </summary>
        /// <param name="actReceiver">Action receiver.</param>
        /// <param name="referencePoint">Reference point.</param>
        /// <param name="snapDirectionPoints">Direction of the pointer when snapping.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IList<IxtadorPoint> snapDirectionPoints)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            // Snap overloads pass snapDirectionPoints to the point-getting action's Initialize
            // instead of the reference point, and setDirecitonSnap makes the retry path in
            // ActionCompletedHandler do the same.
            this.snapDirectionPoints = snapDirectionPoints;
            this.setDirecitonSnap = true;
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver, snapDirectionPoints);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// `Initialize` avec le récepteur d'actions, le point de référence, le point d'objet et le point d'accrochage directionnel spécifiés.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="referencePoint">Point de référence.</param>
        /// <param name="snapDirectionPoints">Point qui détermine la direction de l'accroche.</param>
        /// <param name="objectSnapPoints">Liste des points d'objet pour l'objet à l'accroche.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IList<IxtadorPoint> snapDirectionPoints, IList<ObjectSnapPoint> objectSnapPoints)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            this.snapDirectionPoints = snapDirectionPoints;
            this.setDirecitonSnap = true;
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            // This overload also passes objectSnapPoints to the point-getting action; they are not
            // stored in a field, so a retry after a rejected length initializes with
            // snapDirectionPoints only.
            this.pointGettingAction.Initialize(this.actionReceiver, snapDirectionPoints, objectSnapPoints);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Objets `Initialize` avec le récepteur d'actions, le point de référence , la direction de l'accroche et les points de validation de la longueur spécifiés.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="referencePoint">Point de référence.</param>
        /// <param name="snapDirectionPoints">Point qui détermine la direction de l'accroche.</param>
        /// <param name="validateLength"> Méthode pour la validation de la longueur.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IList<IxtadorPoint> snapDirectionPoints, EventHandler<LengthValidationEventArgs> validateLength)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            this.validateLength = validateLength;
            this.lengthValidation = true;
            this.snapDirectionPoints = snapDirectionPoints;
            this.setDirecitonSnap = true;
            this.snapDirectionPoints = snapDirectionPoints;
            this.setDirecitonSnap = true;
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver, snapDirectionPoints);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Initialize l'action.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="referencePoint">Point de référence pour la saisie.</param>
        /// <param name="snapDirectionPoints"> point de l'accroche pour la direction. </param>
        /// <param name="positiveLengthOnly">Contrainte à la direction positive de la longueur.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IList<IxtadorPoint> snapDirectionPoints, bool positiveLengthOnly)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            this.snapDirectionPoints = snapDirectionPoints;
            this.setDirecitonSnap = true;
            this.positiveLengthOnly = positiveLengthOnly;
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver, snapDirectionPoints);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Initialize l'action.
        /// </summary>
        /// <param name="actReceiver">Récepteur d'actions.</param>
        /// <param name="referencePoint">Point de référence pour la saisie.</param>
        /// <param name="snapDirectionPoints"> point de l'accroche pour la direction. </param>
        /// <param name="positiveLengthOnly">Contrainte à la direction positive de la longueur.</param>
        /// <param name="validateLength">method for length valuadation.</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IList<IxtadorPoint> snapDirectionPoints, bool positiveLengthOnly, EventHandler<LengthValidationEventArgs> validateLength)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("ICAD#0003");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("FullCircle.Cad.LengthAndAngle.ArgumentNull.ReferencePoint.Message");
            }
            this.actionReceiver = actReceiver;
            this.validateLength = validateLength;
            this.lengthValidation = true;
            this.snapDirectionPoints = snapDirectionPoints;
            this.setDirecitonSnap = true;
            this.positiveLengthOnly = positiveLengthOnly;
            this.referencePoint = referencePoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.pointGettingAction.Tooltip = this.lengthAndAngleTooltip;
            this.actionReceiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver, snapDirectionPoints);
            this.pointGettingAction.AcquiredPoint.CopyFrom(referencePoint);
            this.pointGettingAction.ActionCompleted += this.ActionCompletedHandler;
            this.referencePointMode = ReferencePointMode.Change;
            this.CreateTextBoxes();
        }

        /// <summary>
        /// Gestionnaire de la pression d'une touche.
        /// </summary>
        /// <param name="keyEventArgs">Evénement associé.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("ICAD#0017");
            }
            // Return is marked handled only while a box holds changed text that has not passed
            // validation; the action layers are invalidated so the guides are redrawn.
            if (keyEventArgs.KeyCode == Keys.Return)
            {
                if (this.lengthEntryState == LengthEntryState.Entered || this.angleEntryState == AngleEntryState.Entered)
                {
                    this.actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                    keyEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Gestionnaire du relachement d'une touche.
        /// </summary>
        /// <param name="keyEventArgs">Evénement associé.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Gestionnaire de l'appuye sur le bouton de la souris.
        /// </summary>
        /// <param name="mouseEventArgs">Evénement associé.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Gestionnaire de déplacement du curseur.
        /// </summary>
        /// <param name="mouseEventArgs">Evénement associé.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("S353:12635");
            }
            
            // aaa and bbb hold the values from before this move so that a rejected length can
            // restore both.
            float aaa = this.acquiredLength;
            float bbb = this.acquiredAngle;
            if (this.actionReceiver.Environment.ShowOnscreenValueBoxes || offsetChanged)
            {
                // While either box holds unvalidated text the mouse changes nothing, and the early
                // return also skips validation, keyPressed and the visibility update.
                if (this.lengthEntryState == LengthEntryState.Entered || this.angleEntryState == AngleEntryState.Entered)
                {
                    return;
                }
                else
                {
                    // Only values that were not validated follow the mouse, and the boxes mirror
                    // them; the angle is shown in degrees, e.g. 0.5236 rad becomes about 30.
                    if (this.lengthEntryState != LengthEntryState.Typing)
                    {
                        AcquiredLength = this.referencePoint.Distance(this.pointGettingAction.AcquiredPoint);
                        this.lengthTextBox.TextBoxValue = AcquiredLength;
                    }
                    if (this.angleEntryState != AngleEntryState.Typing)
                    {
                        AcquiredAngle = this.referencePoint.AngleTo(this.pointGettingAction.AcquiredPoint);
                        this.angleTextBox.TextBoxValue = AcquiredAngle *180 / (float)Math.PI;
                    }
                }
                this.UpdateTextBoxPosition();
            } 
            else
            {
                // With the boxes off, both values always follow the tracked point and the boxes
                // are not updated.
                AcquiredLength = this.referencePoint.Distance(this.pointGettingAction.AcquiredPoint);
                AcquiredAngle = this.referencePoint.AngleTo(this.pointGettingAction.AcquiredPoint);
            }
            // When the validator rejects the new length, the fields are restored directly,
            // bypassing the properties, while the box text set above keeps the new value.
            if (this.validateLength != null && this.lengthValidation)
            {
                LengthValidationEventArgs e = new LengthValidationEventArgs(acquiredLength);
                this.validateLength(this, e);
                if (!e.LengthIsValid)
                {
                    acquiredLength = aaa;
                    acquiredAngle = bbb;
                }
            }
            // Lets Draw render guides from the first processed move on, then shows or hides the
            // boxes according to the current setting.
            keyPressed = true;
            this.UpdateTextBoxVisibility();
        }

        /// <summary>
        /// Gestionnaire du relachement du bouton de la souris.
        /// </summary>
        /// <param name="mouseEventArgs">Evénement associé.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Gestionnaire de la molette de la souris.
        /// </summary>
        /// <param name="mouseEventArgs">Evénement associé.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// De-initialise l'action.
        /// </summary>
        public void Terminate()
        {
            // Cancels the whole action: terminates the nested action, removes and disposes both
            // boxes, and raises ActionCompleted with ActionResultEventArgs(true), unlike the
            // completion paths, which pass default arguments.
            this.pointGettingAction.Terminate();
            this.actionReceiver.RemoveController(this.lengthTextBox);
            this.actionReceiver.RemoveController(this.angleTextBox);
            lengthTextBox.Dispose();
            angleTextBox.Dispose();
            if (this.actionCompleted != null)
            {
                this.actionCompleted(this, new ActionResultEventArgs(true));
            }
        }

        /// <summary>
        /// Libère les resources non gérées utilisées par ce composant et les ressources gérées éventuelles.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Libère les resources non gérées utilisées par ce composant et les ressources gérées éventuelles.
        /// </summary>
        /// <param name="disposing">true pour libérer les ressources gérées et non gérées; false pour ne libérer que les ressources non gérées.</param>
        private void Dispose(bool disposing)
        {
            // Disposes each box that exists when called with disposing true; the disposed flag
            // makes later calls do nothing, and it is set whether or not managed resources were
            // released.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.lengthTextBox != null)
                    {
                        lengthTextBox.Dispose();
                    }
                    if (this.angleTextBox != null)
                    {
                        angleTextBox.Dispose();
                    }
                }
            }
            this.disposed = true;
        }
    }
}
