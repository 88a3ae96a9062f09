using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;

namespace ScanMasterDesigner.Framework.Scanning
{
    /// <summary>
    /// This class contains constants for all of the currently known ScanMaster Designer
    /// commands. Use these constants within ScanMaster scripts to work with Designer
    /// command API.
    /// </summary>
    public static class ScriptApiCommand
    {
        /// <summary>
        /// Command ID for requesting that a message be displayed within a modal message
        /// box.
        /// </summary>
        /// <remarks>
        /// Command arguments :
        /// <list type="table">
        /// <listheader>
        /// <term>Index</term> <description> Description </description>
        /// </listheader>
        /// <item>
        /// <term>0</term>
        /// <description>
        /// Icon displayed within message box. Valid values include the following integers :
        /// <list type="bullet">
        /// <item><description>0 : MessageBoxIcon.Error</description></item>
        /// <item><description>1 : MessageBoxIcon.Warning</description></item>
        /// <item><description>2 : MessageBoxIcon.Question</description></item>
        /// <item><description>3 : MessageBoxIcon.Information</description></item>
        /// </list>
        /// </description>
        /// </item>
        /// <item>
        /// <term>1</term>
        /// <description>
        /// Button configuration option. Valid values include the following integers :
        /// <list type="number">
        /// <item><description>MessageBoxButtons.OK</description></item>
        /// <item><description>MessageBoxButtons.OKCancel</description></item>
        /// <item><description>MessageBoxButtons.AbortRetryIgnore</description></item>
        /// <item><description>MessageBoxButtons.YesNoCancel</description></item>
        /// <item><description>MessageBoxButtons.YesNo</description></item>
        /// </list>
        /// </description>
        /// </item>
        /// <item>
        /// <term>2</term>
        /// <description>
        /// (Optional) Title to apply to the message box. By default, the text "ScanMaster
        /// Designer" will be displayed as the title.
        /// </description>
        /// </item>
        /// <item>
        /// <term>3</term>
        /// <description>
        /// (Required) Message to display within the message box.
        /// </description>
        /// </item>
        /// </list>
        /// </remarks>
        public const string MessageBoxCommandId = "9803ED01FFA14da08707B727F87C3FF2";

        /// <summary>
        /// Event ID for reporting the result of a user dismissing the message.
        /// </summary>
        /// <remarks>
        /// Event returns the button clicked :
        /// <list type="number">
        /// <item><description>DialogResult.OK</description></item>
        /// <item><description>DialogResult.Cancel</description></item>
        /// <item><description>DialogResult.Yes</description></item>
        /// <item><description>DialogResult.No</description></item>
        /// <item><description>DialogResult.Retry</description></item>
        /// <item><description>DialogResult.Ignore</description></item>
        /// <item><description>DialogResult.Abort</description></item>
        /// </list>
        /// </remarks>
        public const string MessageBoxResultCommandId = "DEF97A1738F941df993E85F9BBE2FA6E";

        /// <summary>
        /// Command ID for requesting a custom input dialog of the user.
        /// </summary>
        /// <remarks>
        /// Command arguments :
        /// <list type="table">
        /// <listheader>
        /// <term>Index</term> <description> Description </description>
        /// </listheader>
        /// <item>
        /// <term>0</term>
        /// <description>
        /// Title to be prepended to every input item.
        /// </description>
        /// </item>
        /// <item>
        /// <term>1..~</term>
        /// <description>
        /// One or more input definitions. Every input definition must be separated by 
        /// using the command argument delimiter as the first character in a separate
        /// command argument element. The value for the argument delimiter
        /// is an asterisk. When describing each command argument below, we will depict each
        /// element with curly braces.
        /// 
        /// <example>] InputBox * TextBox * Which type of product do we want to scan? *</example>
        ///
        /// Each command argument elements must describe :
        /// 
        /// <list type="number">
        /// <item>
        /// <description>
        /// The type of input desired in the form of a string. Valid input type
        /// strings include the following :
        /// 
        /// <list type="bullet">
        /// <item><description>TextBox</description></item>
        /// <item><description>RadioButton</description></item>
        /// <item><description>CheckBox</description></item>
        /// </list>
        /// 
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// The text that will be displayed on input item.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// Initial value of input element. For check boxes and radio buttons, this
        /// value can be either an empty string if the box or button is not checked,
        /// or "Checked" if the box or button is check. The "Checked" value must be
        /// case sensitive.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// Group name for radio button. All radio buttons in a group must specify
        /// the same group name, and no such radio button may be checked by default.
        /// In the typical scenario, a user must select only one of the radio buttons
        /// for a group. If no group is specified, all radio buttons will not show as
        /// checked, even if they are actually checked.
        /// </description>
        /// </item>
        /// </list>
        /// </item>
        /// </list> 
        /// </remarks>
        public const string InputBoxCommandId = "75EF409D017C4f56B4E870116FFAD22A";

        /// <summary>
        /// Event ID for reporting the result of a user dismissing the input dialog.
        /// </summary>
        /// <remarks>
        /// Event returns either a collection of strings. If the user did not cancel
        /// out of the input dialog, each line of the collection corresponds to the
        /// order the input boxes were being rendered and will be a key/value pair,
        /// delimited by a comma (since comma is not a valid character in an XML
        /// attribute name). Training double quotes will also be added since values
        /// may also contain commas.
        /// 
        /// <example>
        /// [ "text box 1" = "Text that the user entered." ]
        /// </example>
        ///
        /// If the user did cancel out of the input dialog, the collection will contain
        /// one string "Cancel" or one element containing the value of 
        /// Cancel = "true". This makes it easy for the user to determine if the 
        /// dialog has been cancelled the first time they get an event instance.
        /// 
        /// <example>
        /// [ "Cancel = true" ]
        /// </example>
        /// </remarks>
        public const string InputBoxCommandResultId = "2A09046D8655492cAC7DB068ADBC5CC0";

        /// <summary>
        /// Command ID for clearing the SMD output window.
        /// </summary>
        public const string ClearSmdOutputWindowCommandId = "0C5040B639C24065852CA9A62BD08664";

        /// <summary>
        /// Argument 0 chooses the icon (0 to 3), argument 1 the buttons (0 to 4), argument 2 the
        /// title and argument 3 the text. An unparsable or out-of-range value keeps the default
        /// icon or buttons; with fewer than four arguments, reading index 3 throws.
        /// </summary>
        private static void HandleMessageBoxCommand(string[] commandArgs, ScanDocument scanDocument)
        {
            MessageBoxButtons buttonOption = MessageBoxButtons.OK;
            MessageBoxIcon iconOption = MessageBoxIcon.None;
            string title = ApplicationInformation.ApplicationName;
            MessageBoxOptions options = default;
            DialogResult result = default;
            int builtInInt = default;
            int buttonOptionValue = default;
            try
            {
                // at least one parameter is necessary for this bit
                if (commandArgs.Length > 0)
                {
                    if (int.TryParse(commandArgs[0], out builtInInt))
                    {
                        switch (builtInInt)
                        {
                            case 0:
                                iconOption = MessageBoxIcon.Error;
                                break;
                            case 1:
                                iconOption = MessageBoxIcon.Warning;
                                break;
                            case 2:
                                iconOption = MessageBoxIcon.Question;
                                break;
                            case 3:
                                iconOption = MessageBoxIcon.Information;
                                break;
                        }
                    }
                }

                if (commandArgs.Length > 1)
                {
                    if (int.TryParse(commandArgs[1], out buttonOptionValue))
                    {
                        // Values 0 to 4 are cast straight to MessageBoxButtons, so the script
                        // numbering must match the enum order OK, OKCancel, AbortRetryIgnore,
                        // YesNoCancel, YesNo.
                        if (buttonOptionValue >= 0 && buttonOptionValue <= 4)
                        {
                            buttonOption = (MessageBoxButtons)buttonOptionValue;
                        }
                    }
                }

                if (commandArgs.Length > 2)
                {
                    title = commandArgs[2];
                }

                // create message box options
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;

                // display message box and obtain return value
                result = MessageBox.Show(commandArgs[3], title, buttonOption, iconOption, MessageBoxDefaultButton.Button1, options);

                // report the result of the message box
                scanDocument.SendCommand(MessageBoxResultCommandId, new[] { result.ToString() });
            }
            catch (Exception ex)
            {
                ex.Data["commandArgs"] = commandArgs;
                ex.Data["scanDocument"] = scanDocument;
                ex.Data["buttonOption"] = buttonOption;
                ex.Data["iconOption"] = iconOption;
                ex.Data["title"] = title;
                ex.Data["options"] = options;
                ex.Data["result"] = result;
                ex.Data["builtInInt"] = builtInInt;
                ex.Data["buttonOptionValue"] = buttonOptionValue;

                Logger.LogAndRethrow(ex, commandArgs, scanDocument, buttonOption, iconOption);
                throw;
            }
        }

        /// <summary>
        /// Argument 0 is the dialog title. The arguments after it are read as groups of a type
        /// token followed by its fields: a text box or radio button uses 5 slots and a check box
        /// uses 4. An unknown token is skipped one slot at a time, so the reader can resync on the
        /// next known type.
        /// </summary>
        private static void HandleInputBoxCommand(string[] commandArgs, ScanDocument scanDocument)
        {
            List<string> outputResult = default;
            DialogResult result = default;
            int index = default;
            string inputType = default;
            try
            {
                InputDialog dialog = new InputDialog(commandArgs[0]);

                for (index = 1; index < commandArgs.Length;)
                {
                    inputType = commandArgs[index];

                    if (inputType == UserInputCommand.TextBox)
                    {
                        // A group cut short at the end of the array throws an index exception, and
                        // that exception is logged and rethrown.
                        dialog.AddTextBox(commandArgs[index + 1], commandArgs[index + 2], commandArgs[index + 3], commandArgs[index + 4]);
                        index += 5;
                    }
                    else if (inputType == UserInputCommand.RadioButton)
                    {
                        dialog.AddRadioButton(commandArgs[index + 1], commandArgs[index + 2], commandArgs[index + 3], commandArgs[index + 4]);
                        index += 5;
                    }
                    else if (inputType == UserInputCommand.CheckBox)
                    {
                        dialog.AddCheckBox(commandArgs[index + 1], commandArgs[index + 2], commandArgs[index + 3]);
                        index += 4;
                    }
                    else
                    {
                        index++;
                    }
                }

                // If the device goes back to Idle while the dialog is open, the dialog is
                // cancelled so it does not wait on a finished job. The handler is removed again
                // once the dialog has closed.
                EventHandler<DocumentScanningStatusEventArgs> cancelOnIdle = (sender, eventArgs) =>
                {
                    try
                    {
                        if (eventArgs.ScanningStatus == DocumentScanningStatus.Idle)
                        {
                            dialog.CancelDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Data["sender"] = sender;
                        ex.Data["eventArgs"] = eventArgs;

                        Logger.LogAndRethrow(ex, dialog, sender, eventArgs);
                        throw;
                    }
                };
                scanDocument.DocumentScanningStatusChanged += cancelOnIdle;

                outputResult = new List<string>();
                result = dialog.ShowDialog();
                // A dialog cancelled because the device went idle sends no result, since the
                // script is no longer waiting. A user cancel still sends "Cancel = true" followed
                // by the current values.
                if (!dialog.Cancel)
                {
                    if (result == DialogResult.OK)
                    {
                        // The cancel flag always comes first, so a script can check element 0
                        // before it reads the input values.
                        outputResult.Add("Cancel = false");
                    }
                    else
                    {
                        outputResult.Add("Cancel = true");
                    }

                    foreach (InputBoxElementDefinition element in dialog.InputDefinition)
                    {
                        outputResult.Add(element.ToResultString());
                    }

                    scanDocument.SendCommand(UserInputCommand.CommandResult, outputResult.ToArray());
                }

                scanDocument.DocumentScanningStatusChanged -= cancelOnIdle;
                dialog.Dispose();
            }
            catch (Exception ex)
            {
                ex.Data["commandArgs"] = commandArgs;
                ex.Data["scanDocument"] = scanDocument;
                ex.Data["outputResult"] = outputResult;
                ex.Data["result"] = result;
                ex.Data["index"] = index;
                ex.Data["inputType"] = inputType;

                Logger.LogAndRethrow(ex, commandArgs, scanDocument);
                throw;
            }
        }

        /// <summary>
        /// This method should be called by your scanning device in response to a 
        /// ScriptCommand within a job script of whatever kind, that needs the custom
        /// command from ScanMaster Designer.
        /// </summary>
        /// <param name="scanDocument">The actual scanning document from which 
        /// front-end script or controlling software executed a custom command.</param>
        /// <param name="scriptCommandEventArgs">Holds the Command and Args properties that
        /// describe the scripting event being executed.</param>
        /// <returns>True if the command was handled and no other further action is required, false otherwise.</returns>
        public static bool OnScriptCommand(ScanDocument scanDocument, ScriptCommandEventArgs scriptCommandEventArgs)
        {
            // Returns true only for the message box and input box commands. Any other command
            // returns false so the caller can handle it elsewhere.
            string command = default;
            try
            {
                command = scriptCommandEventArgs.Command;

                if (command == ScriptApiCommand.MessageBoxCommandId)
                {
                    HandleMessageBoxCommand(scriptCommandEventArgs.Args, scanDocument);
                    return true;
                }
                else if (command == UserInputCommand.CommandId)
                {
                    HandleInputBoxCommand(scriptCommandEventArgs.Args, scanDocument);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ex.Data["scanDocument"] = scanDocument;
                ex.Data["scriptCommandEventArgs"] = scriptCommandEventArgs;
                ex.Data["command"] = command;

                Logger.LogAndRethrow(ex, scanDocument, scriptCommandEventArgs, command);
                throw;
            }
        }
    }
}
