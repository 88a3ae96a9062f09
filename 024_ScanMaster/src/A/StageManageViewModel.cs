/*
 * Two view models: one jogs a scanning device's stage through a working X/Y offset, and the other
 * backs a modal save prompt. The stage model sends each new position over the service's priority
 * channel. It copies the working offset into currentOffset only when CommitOffset runs.
 * LoadCurrentOffset seeds the working offset from currentOffset; the jog commands then add or
 * subtract MovementUnits on one axis and resend. In the prompt model, each button command stores a
 * DialogResult and closes the window, and ShowDialog returns that stored value once the modal call
 * ends. Most methods pass exceptions to a QPK method along with the instance, then rethrow them.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using WelveVex.ScanDevice;
using ScanMaster.View;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    /// <summary>
    /// Keeps a working offset separate from currentOffset; jogs change only the working copy until
    /// CommitOffset commits it.
    /// </summary>
    internal class StageManageViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Working offset. Both coordinates start at zero, so jogging before LoadCurrentOffset or
        /// MoveOrigin moves relative to 0,0 rather than to currentOffset.
        /// </summary>
        private float offsetX;
        private float offsetY;
        private IScanningService scanningService;
        /// <summary>
        /// Committed offset, written only by CommitOffset. The constructor copies the argument into
        /// this field, so whether the caller sees those writes depends on whether OffsetVector is a
        /// reference type.
        /// </summary>
        private OffsetVector currentOffset;
        private DelegateCommand moveRightCommand;
        private DelegateCommand moveLeftCommand;
        private DelegateCommand moveUpCommand;
        private DelegateCommand moveDownCommand;
        private DelegateCommand moveOriginCommand;
        /// <summary>
        /// Step size added or subtracted per jog; its starting value comes from ROK.A.
        /// </summary>
        private int movementUnits = ROK.A(23023);
        /// <summary>
        /// CommitOffset sends this text verbatim, because string.Format with no arguments and no
        /// placeholders returns it unchanged.
        /// </summary>
        private string commitOffsetCommand = "MVU 0";
        private string readOffsetCommand = "OFFSTZ1";

        public StageManageViewModel(IScanningService service, ref OffsetVector currentOffset)
        {
            scanningService = service;
            this.currentOffset = currentOffset;

            // The commands are created once here and exposed through the properties below; their
            // setters let a caller replace them.
            MoveRightCommand = new DelegateCommand(MoveRight);
            MoveLeftCommand = new DelegateCommand(MoveLeft);
            MoveUpCommand = new DelegateCommand(MoveUp);
            MoveDownCommand = new DelegateCommand(MoveDown);
            MoveOriginCommand = new DelegateCommand(MoveOrigin);
        }

        public DelegateCommand MoveRightCommand
        {
            get
            {
                return moveRightCommand;
            }
            set
            {
                moveRightCommand = value;
            }
        }

        public DelegateCommand MoveLeftCommand
        {
            get
            {
                return moveLeftCommand;
            }
            set
            {
                moveLeftCommand = value;
            }
        }

        public DelegateCommand MoveUpCommand
        {
            get
            {
                return moveUpCommand;
            }
            set
            {
                moveUpCommand = value;
            }
        }

        public DelegateCommand MoveDownCommand
        {
            get
            {
                return moveDownCommand;
            }
            set
            {
                moveDownCommand = value;
            }
        }

        public DelegateCommand MoveOriginCommand
        {
            get
            {
                return moveOriginCommand;
            }
            set
            {
                moveOriginCommand = value;
            }
        }

        public int MovementUnits
        {
            get { return movementUnits; }
            set
            {
                // Compares through the getter and raises PropertyChanged only on a real change, so
                // setting the same step again sends no notification.
                if (MovementUnits != value)
                {
                    movementUnits = value;
                    RaisePropertyChanged(() => MovementUnits);
                }
            }
        }

        /// <summary>
        /// Sends readOffsetCommand on the stream channel, not the priority channel used for moves.
        /// It then resets the working offset to currentOffset and sends that position, which
        /// discards any uncommitted jog.
        /// </summary>
        public void LoadCurrentOffset()
        {
            try
            {
                scanningService.SendStreamDataSelectedDevice(readOffsetCommand);
                offsetX = currentOffset.X;
                offsetY = currentOffset.Y;
                SendMove(offsetX, offsetY);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void MoveRight()
        {
            try
            {
                // Example: with offsetX at 10 and a step of 5, MoveRight sends 15 and a following
                // MoveLeft brings it back to 10; the int step is converted to float before adding.
                offsetX += movementUnits;
                SendMove(offsetX, offsetY);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void MoveLeft()
        {
            try
            {
                offsetX -= movementUnits;
                SendMove(offsetX, offsetY);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void MoveUp()
        {
            try
            {
                // Up raises Y and Down lowers it; each jog changes one axis but resends both
                // coordinates.
                offsetY += movementUnits;
                SendMove(offsetX, offsetY);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void MoveDown()
        {
            try
            {
                offsetY -= movementUnits;
                SendMove(offsetX, offsetY);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void MoveOrigin()
        {
            try
            {
                // The origin coordinates come from ROK.esw rather than zero. Like a jog, this
                // changes only the working offset until CommitOffset runs.
                offsetX = ROK.esw(23015);
                offsetY = ROK.esw(23019);
                SendMove(offsetX, offsetY);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void CommitOffset()
        {
            // message starts as null so the catch can still report it when formatting fails.
            string message = default(string);
            try
            {
                message = string.Format(CultureInfo.InvariantCulture, commitOffsetCommand);
                // The device command goes out before currentOffset is updated. If sending throws,
                // the committed offset keeps its old values and the exception reaches the caller.
                scanningService.SendPriorityDataSelectedDevice(message);
                currentOffset.X = offsetX;
                currentOffset.Y = offsetY;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, message);
                throw;
            }
        }

        /// <summary>
        /// Every jog and LoadCurrentOffset go through here with both coordinates. A failed send is
        /// reported to QPK.E with x, y and the message, then rethrown up through the jog method.
        /// </summary>
        private void SendMove(float x, float y)
        {
            string message = default(string);
            try
            {
                message = string.Format(CultureInfo.InvariantCulture, ".", x, y);
                scanningService.SendPriorityDataSelectedDevice(message);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, x, y, message);
                throw;
            }
        }
    }

    /// <summary>
    /// Modal yes/no/cancel save prompt whose answer is read back through ShowDialog after the window
    /// closes.
    /// </summary>
    internal class SaveConfirmVM
    {
        private string fileName;
        private SaveConfirmView view;
        private DialogResult result;
        private bool applyDecisionToAll;

        public SaveConfirmVM(string fileName)
        {
            this.fileName = fileName;
            // result starts with this default, so closing the window without pressing a button
            // makes ShowDialog return it.
            result = (DialogResult)ROK.A(23047);
            // The view is created once and bound to this instance, so its bindings read the
            // commands and properties below.
            view = new SaveConfirmView
            {
                DataContext = this
            };
        }

        public string Message
        {
            get
            {
                try
                {
                    // Builds the prompt text from a resource format string with fileName as its
                    // argument. A malformed placeholder in that resource makes string.Format
                    // throw, which is reported and rethrown.
                    return string.Format(MJJ.ErrorMsg_Mainframe_SaveConfirm, fileName);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public System.Windows.Media.ImageSource MessageIcon
        {
            get
            {
                try
                {
                    // Each read of this property builds a new icon, sized by two ROK.A values, and
                    // converts its handle into a WPF ImageSource.
                    var icon = new System.Drawing.Icon(System.Drawing.SystemIcons.Question, ROK.A(23027), ROK.A(23031));
                    return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// A plain stored flag with no change notification. Nothing in this class reads it, so it
        /// is left for the caller to read after ShowDialog.
        /// </summary>
        public bool IsApplyDecisionToAll
        {
            get
            {
                try
                {
                    return applyDecisionToAll;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    applyDecisionToAll = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public DelegateCommand YesCommand
        {
            get
            {
                try
                {
                    // Each read returns a new DelegateCommand wrapping OnYes; NoCommand and
                    // CancelCommand behave the same way.
                    return new DelegateCommand(OnYes);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand NoCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnNo);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnCancel);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The result is set before the window is closed, so it is already in place when ShowDialog
        /// returns in ShowDialog.
        /// </summary>
        private void SetYesResult()
        {
            try
            {
                result = (DialogResult)ROK.A(23035);
                CloseView();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void SetCancelResult()
        {
            try
            {
                result = (DialogResult)ROK.A(23039);
                CloseView();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void SetNoResult()
        {
            try
            {
                result = (DialogResult)ROK.A(23043);
                CloseView();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// All three Set methods call this as their last step, which ends the modal call inside
        /// ShowDialog.
        /// </summary>
        private void CloseView()
        {
            try
            {
                view.Close();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Blocks in WindowHelper.ShowDialog until the view closes, then returns the result field.
        /// That is a button's value, or the constructor's default if the window closed any other
        /// way.
        /// </summary>
        public DialogResult ShowDialog()
        {
            try
            {
                WindowHelper.ShowDialog(view);
                return result;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// OnYes, OnNo and OnCancel only forward to the matching Set method, adding one more
        /// report-and-rethrow layer around it.
        /// </summary>
        private void OnYes()
        {
            try
            {
                SetYesResult();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void OnNo()
        {
            try
            {
                SetNoResult();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void OnCancel()
        {
            try
            {
                SetCancelResult();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
    }
}
