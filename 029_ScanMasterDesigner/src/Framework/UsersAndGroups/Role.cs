using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Serialize;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Defines the rights of a respective role. This class allows you to access its rule set, so you can see which rules are allowed / denied.
    /// </summary>
    public class Role
    {
        #region Fields

        /// <summary>
        /// The name of the current role.
        /// </summary>
        private string roleName;

        /// <summary>
        /// A backup of the rules defined in the file. Useful for restoring side effects when the file data is updated.
        /// </summary>        
        private IList<A.RuleEntry> ruleSet;

        /// <summary>
        /// An alternative storage format for the rules.
        /// </summary>        
        private Dictionary<string, bool> rules;


        /// <summary>
        /// New Id's are created per item
        /// </summary>        
        private string roleGuid;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Constructor used when creating a completely new role.
        /// </summary>
        /// <param name="roleName">The role name. Must be unique.</param>
        public Role(string roleName)
        {
            this.RoleId = Guid.NewGuid().ToString();
            this.RoleName = roleName;
            this.RuleSet = new List<A.RuleEntry>();
            this.Rules = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Constructor used when defining a new role.
        /// </summary>
        /// <param name="roleName">The role name. Must be unique.</param>
        /// <param name="ruleDictionary">The dictionary holding the rules. A deep copy is not performed, so that means you should not change it later.</param>
        public Role(string roleName, Dictionary<string, bool> ruleDictionary)
        {
            this.RoleId = Guid.NewGuid().ToString();
            this.RoleName = roleName;
            this.RuleSet = new List<A.RuleEntry>();
            this.Rules = ruleDictionary;
        }

        /// <summary>
        /// Constructor used when deseralizing.
        /// </summary>
        public Role()
        {
            this.RoleId = Guid.NewGuid().ToString();
            this.RuleSet = new List<A.RuleEntry>();
            this.Rules = new Dictionary<string, bool>();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// The name of the current role.
        /// </summary>
        public string RoleName { get => roleName; set => roleName = value; }

        /// <summary>
        /// A list containing the rule objects for current role.
        /// </summary>
        internal IList<A.RuleEntry> RuleSet { get => ruleSet; private set => ruleSet = value; }

        /// <summary>
        /// An alternative storage format for the rules. Exposing this for more efficient rule set manip.
        /// </summary>
        internal Dictionary<string, bool> Rules { get => rules; private set => rules = value; }

        /// <summary>
        /// A unique identifier for the current role.
        /// </summary>
        public string RoleId { get => roleGuid; set => roleGuid = value; }

        #endregion Public Properties

        #region Methods
        #region Serialization

        /// <summary>
        /// Used to serialize the role object by writing to the binary writer param.
        /// </summary>
        /// <param name="writer">The binary writer to write to.</param>
        internal void SerializeXMLFile(BinaryWriter writer)
        {
            SerializeHelper.SerializeStringAsBytes(writer, this.RoleId);
            SerializeHelper.SerializeStringAsBytes(writer, this.RoleName);
            // Layout: id, name, a count, then one name and bool pair per rule; DeserializeXMLFile
            // reads it back only for file version 1.1 or later.
            writer.Write(this.Rules.Count);

            foreach (string feature in this.Rules.Keys)
            {
                SerializeHelper.SerializeStringAsBytes(writer, feature);
                writer.Write(this.Rules[feature]);
            }
        }

        /// <summary>
        /// Hydrates a role object, using binary reader.
        /// </summary>
        /// <param name="reader">The binary reader to read from.</param>
        /// <param name="version">The file version.</param>
        /// <returns>A newly initialized Role object.</returns>
        internal static Role DeserializeXMLFile(BinaryReader reader, float version)
        {
            Role r = new Role();

            // Files older than 1.1 store rule objects and go through RuleEntry to
            // build the dictionary; newer files store plain name and bool pairs.
            if (version < 1.1f)
            {
                r.RoleId = SerializeHelper.DeserializeStringAsBytes(reader);
                r.RoleName = SerializeHelper.DeserializeStringAsBytes(reader);
                int numberofRules = reader.ReadInt32();
                r.RuleSet = new List<A.RuleEntry>();
                r.Rules = new Dictionary<string, bool>();

                for (int i = 0; i < numberofRules; i++)
                {
                    A.RuleEntry.ApplyRule(A.RuleEntry.Deserialize(reader, version), r.Rules);
                }
            }
            else
            {
                r.RoleId = SerializeHelper.DeserializeStringAsBytes(reader);
                r.RoleName = SerializeHelper.DeserializeStringAsBytes(reader);
                int numberofItems = reader.ReadInt32();
                r.Rules = new Dictionary<string, bool>();

                for (int i = 0; i < numberofItems; i++)
                {
                    // Names are upper-cased on read to match the keys used by lookups; two names
                    // that differ only in case make Add throw.
                    string feature = SerializeHelper.DeserializeStringAsBytes(reader).ToUpperInvariant();
                    bool value = reader.ReadBoolean();
                    r.Rules.Add(feature, value);
                }
            }

            return r;
        }

        /// <summary>
        /// Used to serialize the role object.
        /// </summary>
        /// <param name="writer">The writer object to use.</param>
        internal void Serialize(BinaryWriter writer)
        {
            // Holds only the rule pairs, without id or name, and must mirror Deserialize.
            writer.Write(this.Rules.Count);

            foreach (string feature in this.Rules.Keys)
            {
                SerializeHelper.SerializeStringAsBytes(writer, feature);
                writer.Write(this.Rules[feature]);
            }
        }

        /// <summary>
        /// Used to serialize the role object.
        /// </summary>
        /// <param name="reader">The reader object to use.</param>
        /// <param name="version">The current version.</param>
        internal void Deserialize(BinaryReader reader, float version)
        {
            int numberofItems = reader.ReadInt32();

            // Replaces the dictionary instead of merging, so rules missing from the stream are
            // dropped.
            this.Rules = new Dictionary<string, bool>();

            for (int i = 0; i < numberofItems; i++)
            {
                string feature = SerializeHelper.DeserializeStringAsBytes(reader).ToUpperInvariant();
                bool value = reader.ReadBoolean();
                this.Rules.Add(feature, value);
            }
        }
        #endregion Serialization
        #region Copying
        /// <summary>
        /// Used when duplicating a role.
        /// </summary>
        /// <returns>A new copy of the role.</returns>
        internal Role Copy()
        {
            Role returnValue = new Role();
            returnValue.RoleName = this.RoleName;

            returnValue.Rules = new Dictionary<string, bool>();
            // The copy keeps the same RoleId, so it matches the source role in any lookup by id;
            // it needs a new id to act as a separate role.
            returnValue.RoleId = this.RoleId;

            foreach (string ruleName in this.Rules.Keys)
            {
                // The dictionary is copied entry by entry so later edits on the copy leave the
                // source unchanged; RuleSet is not copied.
                returnValue.Rules.Add(ruleName, this.Rules[ruleName]);
            }
            return returnValue;
        }
        #endregion Copying
        #region Dictionary control

        /// <summary>
        /// This method can be used update the rule set from a collection.
        /// </summary>
        /// <param name="newRuleSet">The dictionary containing the state to update to.</param>
        internal void ReplaceDictionaryValues(Dictionary<string, bool> newRuleSet)
        {
            // Keys are taken as given without upper-casing, unlike
            // UpdateDictionaryValuesForSpecificRole, so the caller must pass upper-case names for
            // lookups to hit them.
            this.Rules.Clear();
            foreach (string ruleName in newRuleSet.Keys)
            {
                this.Rules.Add(ruleName, newRuleSet[ruleName]);
            }
        }

        /// <summary>
        /// This method can be used update the rule set from a collection.
        /// </summary>
        /// <param name="newRuleSet">The dictionary containing the state to update to.</param>
        internal void PartialUpdateDictionaryValues(Dictionary<string, bool> newRuleSet)
        {
            // Rules missing from newRuleSet keep their current values; this adds or overwrites
            // only.
            foreach (string ruleName in newRuleSet.Keys)
            {
                this.UpdateDictionaryValuesForSpecificRole(ruleName, newRuleSet[ruleName]);
            }
        }

        /// <summary>
        /// Used to update a Dictionary value.
        /// </summary>
        /// <param name="ruleName">The dictionary key.</param>
        /// <param name="ruleValue">The dictionary element.</param>
        internal void UpdateDictionaryValuesForSpecificRole(string ruleName, bool ruleValue)
        {
            // Keys are upper-cased on both paths so differently cased names land on the same
            // entry.
            if (!this.Rules.ContainsKey(ruleName.ToUpperInvariant()))
            {
                this.Rules.Add(ruleName.ToUpperInvariant(), ruleValue);
            }
            else
            {
                this.Rules[ruleName.ToUpperInvariant()] = ruleValue;
            }
        }
        #endregion Dictionary control
        #region Converting Objects To Strings
        /// <summary>
        /// Override the ToString method to return the role name.
        /// </summary>
        /// <returns>The role name.</returns>
        public override string ToString()
        {
            return this.RoleName;
        }
        #endregion Converting Objects To Strings
        #endregion Methods
    }
}
