/*
 * Loads and saves the designer's users and roles as a binary file and imports or exports them as a
 * second file layout. Serialize writes a disk fingerprint, a version and the log-on flag, then
 * SerializeToFile writes an index of users and roles whose 8-byte slots are back-patched with the
 * positions of their data blocks. The readers parse that index into AllUsers and AllRoles, then
 * seek to the stored offsets for all entries, for none, or for one user and that user's roles.
 * ExportToFile and ImportFromFile use a fixed header and a version in place of the fingerprint.
 * The methods that open a file show the file, format and end-of-stream errors they catch in
 * message boxes instead of rethrowing them, and the readers then return null or a partly filled
 * object.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows.Forms;

using Ixtador.Framework.Serialize;
using Ixtador.Framework.Security;

using ScanMaster.Data.Project;


namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Holds the users, the roles and the log-on switch. Instances are built by the readers below
    /// or by Clone, and are written back by Serialize or ExportToFile.
    /// </summary>
    public class UserAndRoleData
    {
        private const string UserAndRolDataFileName = "makeloginfile.dat";
        /// <summary>
        /// Written first in exported files. ImportFromFile compares the first four bytes, read as
        /// an int, against it to tell an export from a file without a header.
        /// </summary>
        private const uint   FileHeader = 0x1A1C48D5;
		/// <summary>
		/// Versions are stored as a 4-byte float. Below Version2000 the readers use the sequential
		/// layout. From Version2000 on they use the indexed layout with offsets. From Version2200
		/// on, DeserializeUser loads only the requested user.
		/// </summary>
		public const float Version1400 = 14f;
		public const float Version2000 = 20f;
		public const float Version2200 = 22f;

		/// <summary>
		/// For files of version 20 and later, the readers first fill each entry with only its name
		/// and password. The rest of a user's data is read only when its offset is followed.
		/// </summary>
		public Collection<User> AllUsers                     { get; private set; }
        /// <summary>
        /// Keyed by the name stored in the file separately from RoleId and RoleName. That key is
        /// what the offset table and a user's RoleNames look up.
        /// </summary>
        internal Dictionary<string, Role> AllRoles           { get; set; }
        /// <summary>
        /// Version tag written by Serialize and ExportToFile. Being Version2200, it sends newly
        /// saved log-on files down DeserializeUser's per-user path.
        /// </summary>
        internal static float CurrentVersion                 { get { return ScanMasterDesigner.Framework.UsersAndGroups.UserAndRoleData.Version2200; } } 
        /// <summary>
        /// Stored as one boolean after the version in the log-on file. It is not part of exported
        /// files, and ImportFromFile sets it to true.
        /// </summary>
        public bool LogOnEnabled                      { get; set; }
        

        /// <summary>
        /// Starts with empty collections so the indexed readers can add to them directly.
        /// </summary>
        public UserAndRoleData()
        {
            AllRoles = new Dictionary<string, Role>();
            AllUsers = new Collection<User>();
        }

        #region Public Methods

        /// <summary>
        /// Writes the whole store to the log-on file, replacing its contents. Caught failures are
        /// shown in a message box and not rethrown, so this void method gives the caller no sign
        /// that the write failed.
        /// </summary>
        public void Serialize()
        {
            // Right-to-left message boxes when the current UI culture reads right to left, no
            // extra options otherwise.
            MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : 0;

            FileStream fileStream = null;
            BinaryWriter logOnDataFile = null;

            try
            {
                // FileMode.Create truncates an existing file on open, so the earlier content is
                // gone before any new data is written.
                fileStream = File.Open(UserManager.LogOnDataFileName, FileMode.Create, FileAccess.Write);
                logOnDataFile = new BinaryWriter(fileStream);

                SerializeLogOnData(logOnDataFile);
            }
            catch (InvalidLogOnDataFoundException error5)
            {
                MessageBox.Show(error5.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_ScanProjectEditor_FileNotFound, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_ScanProjectEditor_FileIsReadOnly, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (ScanMaster.Data.Project.InvalidFileFormatException error)
            {
                MessageBox.Show(error.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (EndOfStreamException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ScanProjectEditor_Msg_FileMayBeCorrupted, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            finally
            {
                // Runs whether writing succeeded or threw, so the handle is released in every
                // case.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (logOnDataFile != null)
                {
                    logOnDataFile.Close();
                }
            }
        }

        /// <summary>
        /// Reads only the log-on file's index: users get name and password, and roles get key, id
        /// and name, but no data block is followed. Files below version 20 are still read in full
        /// by the sequential layout.
        /// </summary>
        public static UserAndRoleData Deserialize()
        {
            return Deserialize(false);
        }

        /// <summary>
        /// Reads the log-on file and then follows every user and role offset, so each entry is
        /// fully loaded.
        /// </summary>
        public static UserAndRoleData DeserializeFully()
        {
            return Deserialize(true);
        }

        /// <summary>
        /// Loads the index and, for version 22 files, the full data of the one entry whose name and
        /// password match the given user, plus the roles that user names. For earlier files it
        /// falls back to the index-only read.
        /// </summary>
        public static UserAndRoleData DeserializeUser(User user)
        {
            UserAndRoleData userAndRoleData = null;

            MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : 0;


            FileStream fileStream = null;
            BinaryReader fileData = null;
            try
            {
                // FileShare.ReadWrite lets the file open while other handles have it open for
                // reading or writing.
                fileStream = File.Open(UserManager.LogOnDataFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                fileData = new BinaryReader(fileStream);

                string Fingerprint = SerializeHelper.DeserializeStringAsBytes(fileData);
                float version = fileData.ReadSingle();

                // Accepted files are either a version 14 file with an empty fingerprint, or a
                // version 20 or later file whose fingerprint equals SystemFingerprint.DiskId()
                // under an ordinal comparison. Anything else, such as version 14 with a
                // fingerprint or any version between 14 and 20, throws
                // InvalidLogOnDataFoundException, which is shown below.
                if ((string.IsNullOrEmpty(Fingerprint) && version == Version1400) ||
                    (version >= Version2000 && string.Compare(Fingerprint, SystemFingerprint.DiskId(), StringComparison.Ordinal) == 0))
                {
                    userAndRoleData = new UserAndRoleData();
                    userAndRoleData.LogOnEnabled = fileData.ReadBoolean();
                    int count = fileData.ReadInt32();

                    // Example: a file tagged 20 goes through the general reader with readAllData
                    // false, so only the index is loaded and the given user is not filled in. A
                    // file tagged 22 takes the per-user path.
                    if (version < Version2200)
                    {
                        Deserialize(fileData, userAndRoleData, version, count, false);
                    }
                    else
                    {
						Deserialize(user, fileData, userAndRoleData, version, count);
                    }
                }
                else
                {
                    throw new InvalidLogOnDataFoundException(A.UsersAndGroupsTexts.ErrorMsg_UserAndRoleData_LoginDataLoadingFailed);
                }
                return userAndRoleData;
            }
            catch (InvalidLogOnDataFoundException error2)
            {
                MessageBox.Show(error2.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorruptedOrDeleted, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadReadOnlyOrNoPermission, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (ScanMaster.Data.Project.InvalidFileFormatException error)
            {
                MessageBox.Show(error.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (EndOfStreamException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorupted, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            finally
            {
                if (fileData != null)
                {
                    fileData.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            // Reached only after a caught error. If the error came after the object was created,
            // for example an EndOfStreamException inside the index, the partly filled object is
            // returned; if it came earlier, null is returned.
            return userAndRoleData;
        }

        /// <summary>
        /// Each role goes through Role.Copy and each user through User.Clone into new collections.
        /// How deep the copies go depends on those two methods.
        /// </summary>
        public UserAndRoleData Clone()
        {
            UserAndRoleData userAndRoleData = new UserAndRoleData();

            // Replaces the empty dictionary the constructor made. Keys are kept as they are, so
            // lookups by role key still work on the copy.
            userAndRoleData.AllRoles = new Dictionary<string, Role>();
            foreach (string key in this.AllRoles.Keys)
            {
                userAndRoleData.AllRoles.Add(key, this.AllRoles[key].Copy());
            }

            userAndRoleData.AllUsers = new Collection<User>();
            foreach (User user in AllUsers)
            {
                userAndRoleData.AllUsers.Add(user.Clone());
            }

            userAndRoleData.LogOnEnabled = this.LogOnEnabled;

            return userAndRoleData;
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Writes an exchange file: FileHeader, CurrentVersion, then the same user and role index
        /// and data blocks as the log-on file, but without the disk fingerprint and the log-on
        /// flag. Caught errors are shown, not rethrown.
        /// </summary>
        internal void ExportToFile(string FileName)
        {
            MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : 0;

            FileStream fileStream = null;
            BinaryWriter fileData = null;
            try
            {
                fileStream = File.Open(FileName, FileMode.Create, FileAccess.Write);
                fileData = new BinaryWriter(fileStream);

                // The header goes first so ImportFromFile can tell this layout from files without
                // a header.
                fileData.Write(ScanMasterDesigner.Framework.UsersAndGroups.UserAndRoleData.FileHeader);
                fileData.Write(CurrentVersion);

                SerializeToFile(fileData);
            }
            catch (InvalidLogOnDataFoundException ex1)
            {
                MessageBox.Show(ex1.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_ScanProjectEditor_FileNotFound, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_ScanProjectEditor_FileIsReadOnly, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (ScanMaster.Data.Project.InvalidFileFormatException ex2)
            {
                MessageBox.Show(ex2.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (EndOfStreamException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ScanProjectEditor_Msg_FileMayBeCorrupted, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (fileData != null)
                {
                    fileData.Close();
                }
            }
        }

        /// <summary>
        /// Reads an exchange file with every user and role fully loaded, then calls
        /// UserManagerHelper.RegenerateKeys on the result. Returns null after any error it shows.
        /// </summary>
        internal static UserAndRoleData ImportFromFile(string FileName)
        {
            MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : 0;


            FileStream fileStream = null;
            BinaryReader fileData = null;
            try
            {
                fileStream = File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                fileData = new BinaryReader(fileStream);
                UserAndRoleData userAndRolData = new UserAndRoleData();
                // Exchange files carry no log-on flag, so imported data has log-on turned on.
                userAndRolData.LogOnEnabled = true;

                // The first four bytes are either FileHeader or, in files without a header, the
                // user count.
                int count = fileData.ReadInt32();
                // Example: a file without a header holding 3 users reads 3, which differs from
                // FileHeader, so it is read as version 1.1 with count 3 by the sequential layout.
                // A file from ExportToFile reads FileHeader, then its version, then the user
                // count. The int is widened for the comparison with the uint constant, which fits
                // in the positive int range, so an exact match still compares equal.
                if (count != FileHeader)
                {
                    Deserialize(fileData, userAndRolData, 1.1f, count, true);
                }
                else
                {
                    float version = fileData.ReadSingle();
                    int userCount = fileData.ReadInt32();
                    Deserialize(fileData, userAndRolData, version, userCount, true);
                }

                // Runs only after a complete read. On a caught error, the catch blocks skip it and
                // null is returned.
                UserManagerHelper.RegenerateKeys(userAndRolData);

                return userAndRolData;
            }
            catch (InvalidLogOnDataFoundException error2)
            {
                MessageBox.Show(error2.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_ScanProjectEditor_FileNotFound, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_ScanProjectEditor_FileIsReadOnly, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (ScanMaster.Data.Project.InvalidFileFormatException error)
            {
                MessageBox.Show(error.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (EndOfStreamException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ScanProjectEditor_Msg_FileMayBeCorrupted, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            finally
            {
                if (fileData != null)
                {
                    fileData.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            return null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Shared body of Deserialize and DeserializeFully: opens the log-on file for reading,
        /// hands it to the stream reader, and turns the errors it catches into message boxes with a
        /// null result.
        /// </summary>
        private static UserAndRoleData Deserialize(bool readAllData)
        {
            MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : 0;

            FileStream fileStream = null;
            BinaryReader fileData = null;
            try
            {
                fileStream = File.Open(UserManager.LogOnDataFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                fileData = new BinaryReader(fileStream);

                return Deserialize(fileData, readAllData);
            }
            catch (InvalidLogOnDataFoundException error2)
            {
                MessageBox.Show(error2.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorruptedOrDeleted, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadReadOnlyOrNoPermission, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (ScanMaster.Data.Project.InvalidFileFormatException error)
            {
                MessageBox.Show(error.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            catch (EndOfStreamException)
            {
                MessageBox.Show(A.UsersAndGroupsTexts.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorupted, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
            }
            finally
            {
                // Closing the reader also closes its stream, so the FileStream Close that follows
                // has nothing left to do.
                if (fileData != null)
                {
                    fileData.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the log-on header (fingerprint, version, log-on flag and user count), then the
        /// users and roles.
        /// </summary>
        private static UserAndRoleData Deserialize(BinaryReader fileData, bool readAllData)
        {
            string fingerprint = SerializeHelper.DeserializeStringAsBytes(fileData);
            float version = fileData.ReadSingle();

            // Unlike DeserializeUser, files of version 20 and later are accepted here without
            // comparing the fingerprint with the disk id. Only a version 14 file needs an empty
            // fingerprint; any other version below 20 throws InvalidLogOnDataFoundException.
            if ((string.IsNullOrEmpty(fingerprint) && version == Version1400) || version >= Version2000)
            {
                UserAndRoleData userAndRoleData = new UserAndRoleData();
                userAndRoleData.LogOnEnabled = fileData.ReadBoolean();
                int count = fileData.ReadInt32();
                Deserialize(fileData, userAndRoleData, version, count, readAllData);
                return userAndRoleData;
            }

            throw new InvalidLogOnDataFoundException(A.UsersAndGroupsTexts.ErrorMsg_UserAndRoleData_LoginDataLoadingFailed);
        }

        /// <summary>
        /// Log-on file layout: disk fingerprint, version, log-on flag, then the user and role
        /// block. The readers consume the fields in exactly this order.
        /// </summary>
        private void SerializeLogOnData(BinaryWriter fileData)
        {
            SerializeHelper.SerializeStringAsBytes(fileData, SystemFingerprint.DiskId());
            fileData.Write(CurrentVersion);
            fileData.Write(LogOnEnabled);
            SerializeToFile(fileData);
        }

        /// <summary>
        /// Writes the user and role block in three passes. First an index: the user count, then
        /// each user's name, password and an 8-byte slot; then the role count and each role's key,
        /// id, name and an 8-byte slot. Next, each user's data and each role's data in the same
        /// order. Finally, it seeks back and fills each slot with the position where that entry's
        /// data starts, so readers can jump straight to one entry.
        /// </summary>
        private void SerializeToFile(BinaryWriter fileData)
        {

            //write all user add offset fields
            //write all role and add off set fields
            //write user data and update the offset value
            //write role data and update the offsets
            //seek and write user and role's ofsets  

            long[] userOffsetInfo = new long[this.AllUsers.Count];
            long[] roleOffsetInfo = new long[this.AllRoles.Count];
            long[] userDataOffsetInfo = new long[this.AllUsers.Count];
            long[] roleDataOffsetInfo = new long[this.AllRoles.Count];
            long offset = -1;


            // Read back as the user count by every reader. ImportFromFile's check for a header
            // relies on this being the first value after the header.
            fileData.Write(this.AllUsers.Count);

            //Leave blank spaces for the user and role offsets... 
            //to me updated later once user and role data offests are computed

            int index = 0;
            foreach (User user in AllUsers)
            {
                SerializeHelper.SerializeStringAsBytes(fileData, user.UserName);
                SerializeHelper.SerializeStringAsBytes(fileData, user.Password);
                // The slot first receives its own position as a placeholder. Example: if the slot
                // starts at byte P, P is written there and remembered; later, when this user's
                // data turns out to begin at Q, the writer seeks to P and overwrites it with Q.
                offset = fileData.BaseStream.Position;
                fileData.Write(offset);
                userOffsetInfo[index] = offset;
                index += 1;

            }

            fileData.Write(this.AllRoles.Count);

            index = 0;
            // The loops over AllRoles.Keys do not change the dictionary between them, so they
            // visit the keys in the same order and index i names the same role in every offset
            // array.
            foreach (string key in this.AllRoles.Keys)
            {
                Role role = this.AllRoles[key];
                SerializeHelper.SerializeStringAsBytes(fileData, key);
                SerializeHelper.SerializeStringAsBytes(fileData, role.RoleId);
                SerializeHelper.SerializeStringAsBytes(fileData, role.RoleName);
                offset = fileData.BaseStream.Position;
                fileData.Write(offset);
                roleOffsetInfo[index] = offset;
                index += 1;
            }

            index = 0;

            //Serialize user datas and fillin the fileoffset values
            foreach (User user in AllUsers)
            {
                // Data blocks follow the index directly, one after another, in the same order as
                // the index entries.
                offset = fileData.BaseStream.Position;
                userDataOffsetInfo[index] = offset;

                user.Serialize(fileData);
                index += 1;
            }

            index = 0;
            foreach (string key in this.AllRoles.Keys)
            {
                offset = fileData.BaseStream.Position;
                roleDataOffsetInfo[index] = offset;
                AllRoles[key].Serialize(fileData);

                index += 1;
            }

            //now fillin user and role offsets
            index = 0;
            // Each slot is overwritten in place. This leaves the stream after the last patched
            // slot rather than at the end of the file, and nothing is written after this pass.
            foreach (User user in AllUsers)
            {
                long after = fileData.BaseStream.Seek(userOffsetInfo[index], SeekOrigin.Begin);
                fileData.Write(userDataOffsetInfo[index]);
                index += 1;
            }

            index = 0;
            foreach (string key in this.AllRoles.Keys)
            {
                long after = fileData.BaseStream.Seek(roleOffsetInfo[index], SeekOrigin.Begin);
                fileData.Write(roleDataOffsetInfo[index]);
                index += 1;
            }
        }

        /// <summary>
        /// Fills the given instance from the stream, starting after the user count. Versions below
        /// 20 use the sequential layout: full users, then a role count, then each role's name and
        /// data. Later versions read the index and, only when readAllData is true, seek to each
        /// user's and role's data.
        /// </summary>
        private static void Deserialize(BinaryReader fileData, UserAndRoleData user, float version, int userCount, bool readAllData)
        {
            if (version < Version2000)
            {
                #region Version 1.4
                // The sequential layout replaces both collections and reads all data whatever
                // readAllData says.
                user.AllUsers = new Collection<User>();
                int index = 0;

                for (index = 0; index < userCount; index += 1)
                {
                    User loggedInUser = User.Deserialize(fileData, version);
                    user.AllUsers.Add(loggedInUser);
                }

                int roleCount = fileData.ReadInt32();
                user.AllRoles = new Dictionary<string, Role>();

                for (index = 0; index < roleCount; index += 1)
                {
                    string name = SerializeHelper.DeserializeStringAsBytes(fileData);
                    Role role = Role.DeserializeXMLFile(fileData, version);
                    user.AllRoles.Add(name, role);
                }
                #endregion
            }
            else
            {
                #region Version 2.0
                // Offsets are keyed by user name, so two users with the same name make
                // Dictionary.Add throw ArgumentException, which none of the calling methods' catch
                // blocks handle.
                Dictionary<string, long> UserOffsetInfo = new Dictionary<string, long>();
                long offset = 0;

                for (int index = 0; index < userCount; index += 1)
                {
                    User loggedInUser = new User();
                    loggedInUser.UserName = SerializeHelper.DeserializeStringAsBytes(fileData);
                    loggedInUser.Password = SerializeHelper.DeserializeStringAsBytes(fileData);
                    user.AllUsers.Add(loggedInUser);
                    offset = fileData.ReadInt64();
                    UserOffsetInfo.Add(loggedInUser.UserName, offset);
                    offset = fileData.BaseStream.Position;
                }

                int roleCount = fileData.ReadInt32();

                Dictionary<string, long> RoleOffsetInfo = new Dictionary<string, long>();

                for (int index = 0; index < roleCount; index += 1)
                {
                    string name = SerializeHelper.DeserializeStringAsBytes(fileData);
                    Role role = new Role();
                    role.RoleId = SerializeHelper.DeserializeStringAsBytes(fileData);
                    role.RoleName = SerializeHelper.DeserializeStringAsBytes(fileData);
                    // Role keys must be unique as well: AllRoles.Add and RoleOffsetInfo.Add both
                    // throw on a repeated key.
                    user.AllRoles.Add(name, role);
                    offset = fileData.ReadInt64();
                    RoleOffsetInfo.Add(name, offset);
                }

                // Without readAllData the stream stays after the index, and entries keep only
                // their index fields.
                if (readAllData)
                {
                    for (int index = 0; index < userCount; index += 1)
                    {
                        // Each entry is passed as the user to find, so it matches itself by name
                        // and password and its data is loaded in place.
                        DeserializeUserData(user.AllUsers[index], UserOffsetInfo, user, fileData, version);
                    }

                    // Each role is read by seeking to its stored offset, so the order in which the
                    // data blocks lie in the file does not matter.
                    foreach (string roleName in user.AllRoles.Keys)
                    {
                        Role role = user.AllRoles[roleName];
                        offset = RoleOffsetInfo[roleName];
                        long roleLoc = fileData.BaseStream.Seek(offset, SeekOrigin.Begin);
                        role.Deserialize(fileData, version);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Per-user reader used for version 22 files: it reads the index into the given instance,
        /// then loads only userToLoad's data and its roles. For versions below 20 it reads nothing
        /// beyond what the caller already read.
        /// </summary>
        private static void Deserialize(User userToLoad, BinaryReader fileData, UserAndRoleData userAndRolData, float version, int userCount)
        {
            if (version >= Version2000)
            {

                #region Version 2.0
                Dictionary<string, long> UserOffsetInfo = new Dictionary<string, long>();
                long offset = 0;

                for (int index = 0; index < userCount; index += 1)
                {
                    User loggedInUser = new User();
                    loggedInUser.UserName = SerializeHelper.DeserializeStringAsBytes(fileData);
                    loggedInUser.Password = SerializeHelper.DeserializeStringAsBytes(fileData);
                    userAndRolData.AllUsers.Add(loggedInUser);
                    offset = fileData.ReadInt64();
                    UserOffsetInfo.Add(loggedInUser.UserName, offset);
                }

                int roleCount = fileData.ReadInt32();

                Dictionary<string, long> RoleOffsetInfo = new Dictionary<string, long>();

                for (int index = 0; index < roleCount; index += 1)
                {
                    string name = SerializeHelper.DeserializeStringAsBytes(fileData);
                    Role role = new Role();
                    role.RoleId = SerializeHelper.DeserializeStringAsBytes(fileData);
                    role.RoleName = SerializeHelper.DeserializeStringAsBytes(fileData);
                    userAndRolData.AllRoles.Add(name, role);
                    offset = fileData.ReadInt64();
                    RoleOffsetInfo.Add(name, offset);
                }

                // A null userToLoad leaves every entry with only its index fields.
                if (userToLoad != null)
                {
                    DeserializeUserData(userToLoad, UserOffsetInfo, RoleOffsetInfo, userAndRolData, fileData, version);
                }
                #endregion
            }
        }

        /// <summary>
        /// Finds the entry whose name and password both equal userToLoad's under string Equals,
        /// which is case-sensitive. It reads that entry's data into userToLoad and puts userToLoad
        /// in the entry's place, so the caller's object becomes the one held in AllUsers.
        /// </summary>
        private static void DeserializeUserData(User userToLoad, Dictionary<string, long> UserOffsetInfo, Dictionary<string, long> RoleOffsetInfo, UserAndRoleData user, BinaryReader fileData, float version)
        {
            for (int index = 0; index < user.AllUsers.Count; index += 1)
            {
                User loggedInUser = user.AllUsers[index];

                if (loggedInUser.UserName.Equals(userToLoad.UserName))
                {
                    if (loggedInUser.Password.Equals(userToLoad.Password))
                    {
                        long offset = UserOffsetInfo[loggedInUser.UserName];
                        long usrLoc = fileData.BaseStream.Seek(offset, SeekOrigin.Begin);
                        userToLoad.DeserializeData(fileData, version);
                        user.AllUsers[index] = userToLoad;
                        break;
                    }
                }
            }

            // Role loading runs even when no entry matched, using whatever RoleNames userToLoad
            // already holds. A role name that is not a key in AllRoles makes the indexer throw
            // KeyNotFoundException, which the callers do not catch.
            if (userToLoad != null)
            {
                foreach (string roleName in userToLoad.RoleNames)
                {
                    Role role = user.AllRoles[roleName];
                    long offset = RoleOffsetInfo[roleName];
                    DeserializeRole(role, offset, fileData, version);
                }
            }
        }


        /// <summary>
        /// Loads the matching entry's data into that entry itself rather than into userToLoad. When
        /// no entry matches, nothing is read.
        /// </summary>
        private static void DeserializeUserData(User userToLoad, Dictionary<string, long> UserOffsetInfo, UserAndRoleData user, BinaryReader fileData, float version)
        {
            foreach (User loggedInUser in user.AllUsers)
            {
                if (loggedInUser.UserName.Equals(userToLoad.UserName))
                {
                    if (loggedInUser.Password.Equals(userToLoad.Password))
                    {
                        long offset = UserOffsetInfo[loggedInUser.UserName];
                        fileData.BaseStream.Seek(offset, SeekOrigin.Begin);
                        loggedInUser.DeserializeData(fileData, version);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Seeks to a role's data block and reads it into the given role. Because each read starts
        /// from a stored offset, roles can be read in any order.
        /// </summary>
        private static void DeserializeRole(Role role, long offset, BinaryReader fileData, float version)
        {
            fileData.BaseStream.Seek(offset, SeekOrigin.Begin);
            role.Deserialize(fileData, version);
        }

        #endregion
    }
}
