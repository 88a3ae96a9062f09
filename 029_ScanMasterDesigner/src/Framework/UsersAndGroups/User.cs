using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Serialize;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// A user of the designer: a name, the hash of its password, the ids of the roles (groups)
    /// it belongs to, and the job files it may open. Two users with the same name are equal, so a
    /// copy of the logged-on user still matches that user in the loaded data.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Constructor used when deserializing.
        /// </summary>
        public User()
        {
            this.AssignedRoles = new List<string>();
            this.FileSet = new List<string>();
        }

        /// <summary>
        /// Constructor used when creating a user; the password is stored as its hash.
        /// </summary>
        public User(string userName, string password)
            : this()
        {
            this.UserName = userName;
            this.Password = UserManagerHelper.CreateMD5Hash(password);
        }

        public string UserName { get; set; }

        /// <summary>
        /// The hash of the password (see UserManagerHelper.CreateMD5Hash).
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The ids of the roles the user belongs to, as AllRoles of UserAndRoleData is keyed.
        /// </summary>
        public List<string> AssignedRoles { get; private set; }

        internal IEnumerable<string> RoleNames => this.AssignedRoles;

        /// <summary>
        /// The job files the user may open when it may open job-list files only.
        /// </summary>
        public List<string> FileSet { get; private set; }

        /// <summary>
        /// Reads a whole user (name, password hash, then its data), as files before version 2.0
        /// store it.
        /// </summary>
        internal static User Deserialize(BinaryReader reader, float version)
        {
            User user = new User();
            user.UserName = SerializeHelper.DeserializeStringAsBytes(reader);
            user.Password = SerializeHelper.DeserializeStringAsBytes(reader);
            user.DeserializeData(reader, version);
            return user;
        }

        /// <summary>
        /// Writes the user's data: its role ids and its job files. The name and password hash are
        /// written apart by UserAndRoleData.
        /// </summary>
        internal void Serialize(BinaryWriter writer)
        {
            writer.Write(this.AssignedRoles.Count);
            foreach (string roleId in this.AssignedRoles)
            {
                SerializeHelper.SerializeStringAsBytes(writer, roleId);
            }
            writer.Write(this.FileSet.Count);
            foreach (string file in this.FileSet)
            {
                SerializeHelper.SerializeStringAsBytes(writer, file);
            }
        }

        /// <summary>
        /// Reads what Serialize writes, replacing the user's roles and job files.
        /// </summary>
        internal void DeserializeData(BinaryReader reader, float version)
        {
            this.AssignedRoles = new List<string>();
            for (int count = reader.ReadInt32(); count > 0; count--)
            {
                this.AssignedRoles.Add(SerializeHelper.DeserializeStringAsBytes(reader));
            }
            this.FileSet = new List<string>();
            for (int count = reader.ReadInt32(); count > 0; count--)
            {
                this.FileSet.Add(SerializeHelper.DeserializeStringAsBytes(reader));
            }
        }

        public User Clone()
        {
            User user = new User();
            user.UserName = this.UserName;
            user.Password = this.Password;
            user.AssignedRoles.AddRange(this.AssignedRoles);
            user.FileSet.AddRange(this.FileSet);
            return user;
        }

        public override bool Equals(object obj)
        {
            return obj is User other && string.Equals(other.UserName, this.UserName, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return this.UserName == null ? 0 : this.UserName.GetHashCode();
        }

        public override string ToString()
        {
            return this.UserName;
        }
    }
}
