using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Windows.Forms;
using EC1000ScriptAssistant.Logging;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Framework.Algorithms;
using ScanMasterDesigner.Framework.UsersAndGroups;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using Xunit;

namespace Tests.ScanMasterDesigner
{
    /// <summary>
    /// The WinForms dialogs that take their texts and layout from their form resources: each is
    /// made as the program makes it (the canvas's dialog factory, the user editor, the device
    /// explorer) and shows its controls inside their parents and apart from each other, with its
    /// OK and Cancel buttons inside the dialog. The user dialogs' permission lists read hidden
    /// strings (RuleMatrix): the user dialog is laid out before it fills them, the job file
    /// editor has no users to list, the script assistant's log window no logs.
    /// </summary>
    public class DialogLayoutTests
    {
        public static IEnumerable<object[]> Dialogs()
        {
            foreach (string name in new[] { "JoiningTolerance", "SimplifyPolylinesTolerance", "OverlapRemoving", "Mirroring", "Divide",
                "HatchingInserting", "HatchingEditing", "BezierPathFreehandSmoothness", "CurveFitting",
                "ChangePassword", "EntityRename", "AddNewUserRole", "UserFileBrowser", "UserJobFileEditor", "ManageJobData",
                "UploadJob", "ControllerConfigurationPage", "LoggerView" })
                yield return new object[] { name };
        }

        private static Control Make(string name)
        {
            var users = new UserAndRoleData();
            users.AllUsers.Add(new User("anna", "secret"));
            switch (name)
            {
                case "CurveFitting":
                    return new CurveFittingDialog();
                case "ChangePassword":
                    return new ChangePasswordDialog(users.AllUsers[0]);
                case "EntityRename":
                    return new EntityRenameDialog(UserRoleEditType.User, "anna", users);
                case "AddNewUserRole":
                    return new AddNewUserRoleDialog(UserRoleEditType.User, users);
                case "UserFileBrowser":
                    return new UserFileBrowser("anna", new List<string>(), null);
                case "UserJobFileEditor":
                    return new UserJobFileEditor(new UserAndRoleData());
                case "ManageJobData":
                    Type form = Assembly.Load("ScanMasterDesigner").GetType("A.FormManageJobData");
                    return (Control)Activator.CreateInstance(form, new object[] { new ScanDeviceManager(), "none" });
                case "UploadJob":
                    return LaidOut(typeof(ScanMaster.UploadJobDialog));
                case "ControllerConfigurationPage":
                    var services = new SMCConfigurationEditor(null);
                    DeviceConfigurationVM viewModel = ConfigurationPageFactory.CreateViewModel(
                        new ControllerConfiguration().Serialize(DeviceType.SMC), "ControlConfig.xml", ConfigurationCategory.ControllerConfiguration, services);
                    return LaidOut(typeof(ControlConfigurationPropertyPagesSMC), viewModel, services);
                case "LoggerView":
                    return new LoggerView(new NoLogs());
                default:
                    var kind = (CanvasDialogType)Enum.Parse(typeof(CanvasDialogType), name);
                    return (Control)new CanvasDialogFactory().CreateDialog(kind);
            }
        }

        private class NoLogs : ILoggerManagerServices
        {
            public List<Filter> MessageFilters { get; } = new List<Filter>();
            public List<Log> LogList { get; } = new List<Log>();
            public IEnumerable<Log> GetSelectedLogs() => LogList;
            public void SaveLog() { }
        }

        // The upload dialog and the controller's configuration page go on, after their layout, to
        // read hidden strings (the upload texts PMJKeys, the page's list texts A.LocalizingResources), where their
        // constructors stop: the test runs their base constructor and their InitializeComponent.
        private static Control LaidOut(Type type, params object[] baseArguments)
        {
            object control = FormatterServices.GetUninitializedObject(type);
            ConstructorInfo constructor = type.BaseType.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Single(c => c.GetParameters().Length == baseArguments.Length);
            constructor.Invoke(control, baseArguments);
            type.GetMethod("InitializeComponent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, null);
            return (Control)control;
        }

        // Each visible control lies in its parent's client area; controls placed side by side
        // (not docked) do not overlap. A tabbed page is checked on each of its tabs.
        private static void AssertLaidOut(Control parent)
        {
            List<Control> shown = parent.Controls.Cast<Control>().Where(c => c.Visible).ToList();
            foreach (Control control in shown)
            {
                Assert.True(parent.ClientRectangle.Contains(control.Bounds), control.Name + " " + control.Bounds + " outside " + parent.Name + " " + parent.ClientRectangle);
                AssertLaidOut(control);
            }
            List<Control> placed = shown.Where(c => c.Dock == DockStyle.None).ToList();
            for (int i = 0; i < placed.Count; i++)
                for (int j = i + 1; j < placed.Count; j++)
                    Assert.False(placed[i].Bounds.IntersectsWith(placed[j].Bounds), placed[i].Name + " overlaps " + placed[j].Name);
        }

        [Theory]
        [MemberData(nameof(Dialogs))]
        public void EachDialogIsMadeWithItsControlsLaidOut(string name)
        {
            Control made = Make(name);
            Form form = made as Form ?? new Form { Text = name, ClientSize = made.Size, Controls = { made } };
            try
            {
                form.Show();
                Assert.NotEqual("", form.Text);
                AssertLaidOut(form);
                foreach (TabControl tabs in form.Controls.Find("tabControlControlConfig", true))
                    foreach (TabPage page in tabs.TabPages)
                    {
                        tabs.SelectedTab = page;
                        Assert.NotEqual("", page.Text);
                        AssertLaidOut(form);
                    }
                foreach (IButtonControl button in new[] { form.AcceptButton, form.CancelButton })
                {
                    var control = button as Control;
                    if (control == null)
                        continue;
                    Assert.True(control.Visible && control.Text != "", name + ": " + control.Name);
                    Rectangle bounds = form.RectangleToClient(control.RectangleToScreen(control.ClientRectangle));
                    Assert.True(form.ClientRectangle.Contains(bounds), name + ": " + control.Name + " outside the dialog");
                }
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }

        // The device explorer's laser test fire (EnterLaserDiagnos makes A.UXK): its form
        // resources give the start button, the captions and the fields their texts and places, up
        // to the pulse period's limits, which are the part's hidden constants: the layout stops
        // there (its constructor hands the dialog the selected device first).
        [Fact]
        public void TheTestFireDialogTakesItsFormResourcesUpToItsHiddenConstants()
        {
            Type type = Assembly.Load("ScanMasterDesigner").GetType("A.UXK");
            var dialog = (Form)FormatterServices.GetUninitializedObject(type);
            type.BaseType.GetConstructor(Type.EmptyTypes).Invoke(dialog, null);

            var error = Assert.Throws<TargetInvocationException>(() => type.GetMethod("InitializeComponent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, null));

            Assert.IsType<TypeInitializationException>(error.InnerException);
            Control Field(string name) => (Control)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            Assert.Equal("Start", Field("_startStopButton").Text);
            Assert.Equal("Close", Field("btnClose").Text);
            Assert.Equal("Duty cycle:", Field("lblDutyCycleM").Text);
            Assert.Equal(new Rectangle(272, 8, 70, 20), Field("txtPulsePeriod").Bounds);
            dialog.Dispose();
        }

        /// <summary>Answers every call with its type's default and keeps the calls' names.</summary>
        private class Recorder : RealProxy
        {
            public readonly List<string> Calls = new List<string>();
            public Recorder(Type type) : base(type) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call.MethodName);
                Type result = ((MethodInfo)call.MethodBase).ReturnType;
                return new ReturnMessage(result.IsValueType && result != typeof(void) ? Activator.CreateInstance(result) : null, null, 0, call.LogicalCallContext, call);
            }
        }

        // The device is lost (no status snapshot) while the test fire runs, when the start
        // button is disabled: the dialog stops the scan on the device.
        [Fact]
        public void TheTestFireDialogStopsTheLaserWhenTheDeviceIsLostWhileFiring()
        {
            Type type = Assembly.Load("ScanMasterDesigner").GetType("A.UXK");
            var dialog = (Form)FormatterServices.GetUninitializedObject(type);
            type.BaseType.GetConstructor(Type.EmptyTypes).Invoke(dialog, null);
            Assert.Throws<TargetInvocationException>(() => type.GetMethod("InitializeComponent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, null));
            void Set(string name, object value) => type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, value);
            var device = new Recorder(typeof(WelveVex.ScanDevice.ScanInterface.IScanDevice));
            var document = (ScanDocument)FormatterServices.GetUninitializedObject(typeof(ScanDocument));
            typeof(ScanDocument).GetField("scanningDevice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, device.GetTransparentProxy());
            Set("_scanningService", new Recorder(typeof(global::ScanMasterDesigner.Framework.IScanningService)).GetTransparentProxy());
            Set("_buttonBlinkTimer", new Timer());
            Set("_scanDocument", document);
            Set("_isLaserOn", true);
            ((Control)type.GetField("_startStopButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Enabled = false;
            // The handler queues its message on the dialog's window (run off below, before the
            // dialog goes).
            IntPtr handle = dialog.Handle;

            type.GetMethod("_OnScanningService_DeviceStatusChanged", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(dialog, null);

            Application.DoEvents();
            Assert.Contains("StopScanning", device.Calls);
            Assert.False((bool)type.GetField("_isLaserOn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
            dialog.Dispose();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Invoke(object target, string handler)
        {
            target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        // Joining: the dialog hands on the closing method checked and, on OK, a tolerance
        // within its limits; a tolerance past them keeps it open.
        [Fact]
        public void TheJoiningDialogHandsOnItsToleranceAndClosingMethod()
        {
            using (var dialog = new JoiningToleranceDialog())
            {
                int previews = 0, entered = 0;
                dialog.PreviewRequested += delegate { previews++; };
                dialog.ValuesEntered += delegate { entered++; };
                Find<RadioButton>(dialog, "m_radioButtonGeometricRobust").Checked = true;
                Assert.Equal(ClosingOption.GEOMETRIC_ROBUST, dialog.ClosingOption);

                var tolerance = Find<NumericTextBox>(dialog, "m_nudJoinTolerance");
                tolerance.Text = "20000";
                Invoke(dialog, "OnOkBtnClick");
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.Equal(0, entered);

                tolerance.Text = "0.5";
                Invoke(dialog, "OnOkBtnClick");
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(1, entered);
                Assert.Equal(0.5f, dialog.JoiningTolerance);
                Assert.True(previews > 0);
            }
        }

        // Curve fitting: the dialog opens on the error it is given, written in its box.
        [Fact]
        public void TheCurveFittingDialogOpensOnItsError()
        {
            using (var dialog = new CurveFittingDialog())
            {
                dialog.Initialize(null, 0.05f, 10, 5, null);
                Assert.Equal("0.05", Find<NumericTextBox>(dialog, "_errorValueTextBox").Text);
            }
        }

        // Curve fitting: a slider move or a double click while the error box is empty or holds a
        // decimal comma keeps the last error, and the slider moves on from it (0.01 a tick).
        [Fact]
        public void TheCurveFittingSliderKeepsTheLastErrorWhenTheBoxHoldsNoNumber()
        {
            using (var dialog = new CurveFittingDialog())
            {
                dialog.ErrorValueChanged += delegate { };
                dialog.Initialize(null, 0.5f, 10, 5, null);
                foreach (string text in new[] { "", "0,4" })
                {
                    Find<NumericTextBox>(dialog, "_errorValueTextBox").Text = text;
                    Find<TrackBar>(dialog, "_errorValueTrackBar").Value++;
                    Invoke(dialog, "IndividualErrorChanged");
                }
                Find<NumericTextBox>(dialog, "_errorValueTextBox").Text = "";
                typeof(CurveFittingDialog).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(MouseEventArgs) }, null).Invoke(dialog, new object[] { null, null });
                Assert.Equal(0.52f, dialog.CurrentError, 4);
            }
        }

        // Spiral editing: the final amplitude is checked against the initial amplitude typed in
        // its box, so a final 5 under an initial amplitude lowered from 10 to 4 is refused.
        [Fact]
        public void TheSpiralDialogRefusesAFinalAmplitudeAboveTheTypedInitialOne()
        {
            var settings = new global::Ixtador.Framework.Shapes.SpiralSettings { AmplitudeInner = 10, AmplitudeOuter = 5, BankingMax = 1, NodesPerLap = 8, ControlStepsBetweenPoints = 4 };
            using (var dialog = new SpiralEditingDialog())
            {
                dialog.InitializeDialog(settings, Tests.IxtadorForms.CanvasEditingTests.NewCanvas(), true);
                Find<NumericTextBox>(dialog, "Amplitude_Start_Numeric_TextBox").Text = "4";
                object[] error = { null };
                Assert.True((bool)typeof(SpiralEditingDialog).GetMethod("CheckData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, error));
                Assert.Equal("Invalid final amplitude.", error[0]);
            }
        }

        // Array editing: beside each caption, the box holds the array's value of that name.
        [Fact]
        public void TheArrayEditingDialogShowsEachValueBesideItsCaption()
        {
            var array = (global::Ixtador.Framework.Shapes.IxtadorRectangularArray)global::Ixtador.Framework.Factory.ShapeFactory.CreateShape(global::Ixtador.Framework.Shapes.IxtadorShapeType.RectangularArray);
            array.RowCount = 2;
            array.ColumnCount = 3;
            array.RowOffset = 10;
            array.ColumnOffset = 5;
            array.ArrayAngle = (float)(Math.PI / 6);
            using (var dialog = new RectangularArrayEditingDialog())
            {
                dialog.Initialize(array, Tests.IxtadorForms.CanvasEditingTests.NewCanvas());
                Control group = Find<GroupBox>(dialog, "groupBox");
                Func<string, string> beside = caption =>
                {
                    Label label = group.Controls.OfType<Label>().Single(l => l.Text == caption);
                    return group.Controls.OfType<NumericTextBox>().Where(b => Math.Abs(b.Top - label.Top) < 5 && b.Left > label.Left).OrderBy(b => b.Left).First().Text;
                };
                Assert.Equal(new[] { "2", "3", "10", "5", "30" }, new[] { "Rows Count:", "Columns Count:", "X-Offset (%):", "Y-Offset:", "Angle:" }.Select(beside));
            }
        }

        // Array editing: offsets of 2.5 and 1.5 and a turn of 22.5 degrees come back from the
        // dialog as they went in.
        [Fact]
        public void TheArrayEditingDialogKeepsFractionalOffsetsAndAngle()
        {
            var array = (global::Ixtador.Framework.Shapes.IxtadorRectangularArray)global::Ixtador.Framework.Factory.ShapeFactory.CreateShape(global::Ixtador.Framework.Shapes.IxtadorShapeType.RectangularArray);
            array.RowOffset = 2.5f;
            array.ColumnOffset = 1.5f;
            array.ArrayAngle = (float)(Math.PI / 8);
            using (var dialog = new RectangularArrayEditingDialog())
            {
                dialog.Initialize(array, Tests.IxtadorForms.CanvasEditingTests.NewCanvas());
                Assert.Equal(new[] { 2.5, 1.5, 22.5 }, new[] { dialog.RowOffset, dialog.ColumnOffset, Math.Round(dialog.ArrayAngle * 180 / Math.PI, 3) });
            }
        }

        // The password change: the dialog closes with OK only for the signed-in user's
        // password and a new one typed the same twice, and hands on the new one's hash.
        [Fact]
        public void ThePasswordChangeTakesTheOldPasswordAndTheNewOneTwice()
        {
            var data = new UserAndRoleData();
            data.AllUsers.Add(new User("anna", "secret"));
            UserManager.LoadedData = data;
            try
            {
                using (var dialog = new ChangePasswordDialog(data.AllUsers[0]))
                {
                    void Type(string current, string password, string confirm)
                    {
                        Find<TextBox>(dialog, "mTxtCurrentPassword").Text = current;
                        Find<TextBox>(dialog, "mTxtPassword").Text = password;
                        Find<TextBox>(dialog, "mTxtConfirmPassword").Text = confirm;
                        Invoke(dialog, "pBtnOk_Click");
                    }

                    Type("wrong", "new", "new");
                    Assert.Equal(DialogResult.None, dialog.DialogResult);
                    Type("secret", "new", "other");
                    Assert.Equal(DialogResult.None, dialog.DialogResult);
                    Type("secret", "new", "new");
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    Assert.Equal(UserManagerHelper.CreateMD5Hash("new"), dialog.NewPasswordHash);
                    Assert.Equal('*', Find<TextBox>(dialog, "mTxtPassword").PasswordChar);
                }
            }
            finally
            {
                UserManager.LoadedData = null;
            }
        }
    }
}
