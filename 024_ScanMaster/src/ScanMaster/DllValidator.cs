using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Framework;

namespace ScanMaster
{
    /// <summary>
    /// A class to validate dlls' integrity.
    /// </summary>
    public static class DllValidator
    {
        /// <summary>
        /// Verifies the DLLs of all service components. This process will take place in another thread for verification.
        /// </summary>
        public static void VerifyDlls()
        {
            // Verification runs on its own thread so startup is not held up while every listed
            // file is hashed; only a failure to start that thread is caught here.
            try
            {
                (new Thread(Verify_DllsThread) { Name = Constants.ThreadName_DllValidator_VerifyDllsThread }).Start();
            }
            catch (Exception ex_94)
            {
                Program.HandleException(ex_94);
                throw;
            }
        }

        /// <summary>
        /// Hashes each listed DLL under the startup folder with SHA-256 and compares the Base64
        /// digest with the stored value. The first mismatch stops the loop, shows a warning and
        /// schedules process exit.
        /// </summary>
        private static void Verify_DllsThread()
        {
            // These locals are declared before the try block so the catch block can pass their
            // last values to the exception handler.
            bool isCorrectPath = default;
            SHA256Managed harsher = default;
            IEnumerator<KeyValuePair<string, string>> enumerator_3 = default;
            KeyValuePair<string, string> keyValue = default;
            string path = default, copyRight_1 = default, copyRight_2 = default;
            FileStream fileStream = default;
            MessageBoxOptions messageBoxOptions = default;

            try
            {
                ValidDlls var_DllName_CopyRight_Pairs = new ValidDlls();

                // This starts as true, so an empty hash table passes the check and no warning is
                // shown.
                isCorrectPath = true;

                // One hasher instance is reused for every file, which works because ComputeHash
                // starts a new digest on each call.
                harsher = new SHA256Managed();

                /// Check the validity of all dll files
                using (enumerator_3 = var_DllName_CopyRight_Pairs.DllHashes.GetEnumerator())
                {
                    while (enumerator_3.MoveNext())
                    {
                        keyValue = enumerator_3.Current;

                        /// Get the absolute path of target dll
                        path = Path.Combine(Application.StartupPath, keyValue.Key);

                        /// Get the pre-defined copy right string
                        copyRight_1 = keyValue.Value;

                        /// Initialize the base64 string computed from the target dll
                        copyRight_2 = string.Empty;
                        // This is reset on each pass so the finally block never closes a stream
                        // left over from the previous file.
                        fileStream = null;
                        /// Compute the base64 string from the target dll
                        try
                        {
                            // Only IOException is caught, so a missing or locked file leaves the
                            // digest empty and counts as a mismatch. Other failures, such as
                            // access being denied, reach the outer handler and are rethrown.
                            fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                            copyRight_2 = Convert.ToBase64String(harsher.ComputeHash(fileStream));
                        }
                        catch (IOException)
                        {
                            /// An unreadable dll keeps the empty base64 string and fails the check
                        }
                        finally
                        {
                            if (fileStream != null)
                            {
                                fileStream.Close();
                            }
                        }

                        /// Verify the base64 string computed from the target dll matches
                        /// the pre-defined base64 string; otherwise, the dll is invalid
                        if (copyRight_1 != copyRight_2)
                        {
                            isCorrectPath = false;
                            // One bad file is enough to fail, so the remaining files are not
                            // hashed.
                            break;
                        }
                    }
                }

                if (!isCorrectPath)
                {
                    /// To really support Arabic or Hebrew, it can't leave it to the framework
                    /// to decide what is right or left in a RTL reading environment
                    /// (because it gets it wrong).
                    ///
                    /// Otherwise, we could have left it to the framework to automatically figure
                    /// out the optimal configurations by passing MessageBoxOptions.None.
                    ///
                    messageBoxOptions = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading
                        : MessageBoxOptions.None;

                    (new Thread(() =>
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(15000);
                            // An exit code of -1 marks this shutdown as abnormal.
                            System.Environment.Exit(-1);
                        }
                        catch (Exception exceptionInvokingKillCommand)
                        {
                            Program.HandleException(exceptionInvokingKillCommand);
                            throw;
                        }
                    })
                    { Name = Constants.ThreadName_DllValidator_VerifyDllsThread }).Start();

                    DialogResult var_DialogResult = MessageBox.Show(
                        Messages.ErrorMessage_DllValidater_FailedLoadingApplicationComponents, ApplicationInformation.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
                        messageBoxOptions);
                }
            }
            catch (Exception ex_16)
            {
                Program.HandleException(ex_16, isCorrectPath, harsher, enumerator_3, keyValue, path, copyRight_1, copyRight_2, fileStream, messageBoxOptions);
                throw;
            }
        }
    }
}
