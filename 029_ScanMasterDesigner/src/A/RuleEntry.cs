/*
 * Holds one access rule as a namespace string plus a state. It saves and loads the rule in binary
 * and applies it to a caller-owned dictionary that maps upper-cased rule keys to allow flags.
 * ApplyRule is the entry point. A namespace ending in the suffix it checks is trimmed and matched
 * against group names, and each group expands through RuleMatrix.ConfigureRule into every leaf key
 * under it. Any other namespace goes to SetIndividualRule, which overwrites an existing key or
 * maps a known name to one or two fixed leaf keys. All writes end in an upsert, so a later rule
 * replaces an earlier value for the same key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixtador.Framework.Serialize;
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace A
{
    /// <summary>
    /// A class contains rule matrix properties and methods.
    /// </summary>
    internal class RuleEntry
    {
        #region Constants

        /// <summary>
        /// The rule matrix RootNamespace
        /// </summary>
        public const string RootNamespace = "scanmaster";

        /// <summary>
        /// The rule matrix with children RootNamespaceWithChildren.
        /// </summary>
        public const string RootNamespaceWithChildren = "scanmaster.*";

        #endregion

        #region Fields

        /// <summary>
        /// The rule's namespace exactly as given or read. ApplyRule picks group handling or
        /// single-rule handling by how this string ends. It stays null after the parameterless
        /// constructor unless an object initializer in this class sets it, and ApplyRule then fails
        /// on it.
        /// </summary>
        private string _namespace;

        /// <summary>
        /// Only RuleEntryState.Allow counts as granting in ApplyRule; every other value, named or
        /// not, is applied as false.
        /// </summary>
        private RuleEntryState _ruleState;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleEntry"/> class.
        /// </summary>
        public RuleEntry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleEntry"/> class.
        /// </summary>
        /// <param name="ruleNamespace">The namespace.</param>
        /// <param name="ruleState">State of the rule.</param>
        public RuleEntry(string ruleNamespace, RuleEntryState ruleState)
        {
            // Both values are stored as given without checks, so a null or empty namespace is
            // accepted here and only fails later when ApplyRule reads it.
            _namespace = ruleNamespace;
            _ruleState = ruleState;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the namespace.
        /// </summary>
        /// <value>The namespace.</value>
        public string Namespace
        {
            // The namespace has no public setter; it is assigned only by the constructor,
            // Deserialize and Clone.
            get
            {
                try
                {
                    // A caught exception is passed with this instance to HEL.A and rethrown with
                    // throw;, which keeps the original stack trace; the same pattern wraps every
                    // accessor and method in this class.
                    return _namespace;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the state of the rule.
        /// </summary>
        /// <value>State of the rule.</value>
        internal RuleEntryState RuleState
        {
            get
            {
                try
                {
                    return _ruleState;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }

            // Any RuleEntryState value is stored without a range check, including values cast from
            // integers that match no named member.
            set
            {
                try
                {
                    _ruleState = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// Serializes the object to binary.
        /// </summary>
        /// <param name="writer">Binary writer instance</param>
        internal void Serialize(System.IO.BinaryWriter writer)
        {
            try
            {
                // The namespace is written first through SerializeHelper, so Deserialize must read
                // that string before the four-byte state; changing the order here without changing
                // Deserialize misreads every saved rule.
                SerializeHelper.SerializeStringAsBytes(writer, _namespace);
                // The state is written as a 32-bit int, so reordering or renumbering RuleEntryState members
                // changes the meaning of rules already saved.
                writer.Write((int)_ruleState);
            }
            catch (Exception ex)
            {
                HEL.D(ex, this, writer);
                throw;
            }
        }

        /// <summary>
        /// Deserializes a rule from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="upgradeFromVersion">The upgrade from version.</param>
        /// <returns>type RuleEntry</returns>
        internal static RuleEntry Deserialize(System.IO.BinaryReader reader, float upgradeFromVersion)
        {
            try
            {
                // Reads in exactly the order Serialize writes: the string first, then a four-byte
                // int. The state int is cast without range checks, so an out-of-range value
                // becomes a RuleEntryState with no named member. The version argument does not change the
                // read here.
                var rule = new RuleEntry { _namespace = SerializeHelper.DeserializeStringAsBytes(reader), _ruleState = (RuleEntryState)reader.ReadInt32() };
                return rule;
            }
            catch (Exception ex)
            {
                // Only the reader and version are passed on, because no instance exists yet; a
                // stream that ends early surfaces here as the reader's own exception and is
                // rethrown.
                HEL.D(ex, reader, upgradeFromVersion);
                throw;
            }
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        /// <returns>The copy.</returns>
        internal RuleEntry Clone()
        {
            try
            {
                // The copy shares the namespace string, which is immutable, and takes the state
                // through the RuleState setter; changing the state of either instance later does
                // not affect the other.
                var newRule = new RuleEntry
                                  {
                                      _namespace = _namespace,
                                      RuleState = RuleState
                                  };
                return newRule;
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }

        #region Methods

        /// <summary>
        /// Applies the rule to the rules dictionary.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="rules">The rules.</param>
        internal static void ApplyRule(RuleEntry rule, Dictionary<string, bool> rules)
        {
            // Declared before the try so the catch can pass the values reached so far to HEL.E; if
            // reading the namespace throws, they are still null and false.
            string ns = default;
            bool allow = default;
            try
            {
                ns = rule.Namespace;
                // The flag is computed once and used for every key this rule touches, so one rule
                // either grants or revokes its whole expansion, never a mix.
                allow = rule.RuleState == RuleEntryState.Allow;
                // Only namespaces ending in the suffix checked here are handled as groups; the
                // test ignores case, and a null namespace throws here and goes to the catch.
                if (ns.EndsWith(HDL.A(12111), StringComparison.InvariantCultureIgnoreCase))
                {
                    // TrimEnd strips every trailing '.' and '*' character, not just one pair; for
                    // example "abc.*" and "abc..**" both become "abc".
                    ns = ns.TrimEnd('.', '*');

                    #region Configuration Project Management Rule Matrix

                    // This name is the same string RuleMatrix passes as the third constructor
                    // argument to every top-level rule, and matching it expands all eight
                    // top-level trees at once.
                    if (ns.Equals(HDL.A(42207), StringComparison.InvariantCultureIgnoreCase))
                    {
                        SetAllRules(allow, rules);
                    }
                    else if (ns.Equals(HDL.A(42228), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Each group match from here on expands one subtree of RuleMatrix into all
                        // of its leaf keys, so one rule can set many dictionary entries.
                        SetDeviceManagementRule(allow, rules);
                    }
                    else if (ns.Equals(HDL.A(42263), StringComparison.InvariantCultureIgnoreCase))
                    {
                        SetDesignCanvasRule(allow, rules);
                    }
                    else if (ns.Equals(HDL.A(42304), StringComparison.InvariantCultureIgnoreCase))
                    {
                        SetMarkingProcessRule(allow, rules);
                    }
                    else if (ns.Equals(HDL.A(42341), StringComparison.InvariantCultureIgnoreCase))
                    {
                        SetApplicationRule(allow, rules);
                    }
                    else if (ns.Equals(HDL.A(42386), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The project properties subtree lies inside the project management tree,
                        // so this branch sets only part of what the project management branch
                        // sets.
                        SetProjectPropertiesRule(allow, rules);
                    }
                    else if (ns.Equals(HDL.A(42439), StringComparison.InvariantCultureIgnoreCase))
                    {
                        SetProjectManagementRule(allow, rules);
                    }
                    else
                    {
                        // A trimmed group name that matches no group is tried as a single rule, so
                        // it can still hit an existing key or one of the known names in
                        // SetIndividualRule.
                        SetIndividualRule(ns, allow, rules);
                    }

                    #endregion
                }
                else
                {
                    #region Configuration Individual rule

                    // Names without the suffix reach SetIndividualRule untrimmed, so any trailing
                    // characters stay part of the key.
                    SetIndividualRule(ns, allow, rules);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // All four values, including the partly computed namespace and flag, go to HEL.E
                // before the exception is rethrown unchanged; dictionary entries already written
                // stay written.
                HEL.E(ex, rule, rules, ns, allow);
                throw;
            }
        }

        /// <summary>
        /// Configures the rule of a feature and its sub features.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        internal static void ConfigureFeatureRule(Feature feature, bool allow, Dictionary<string, bool> rules)
        {
            // Declared before the try so the catch can report how far the walk got: the property
            // list, the index and the child being handled.
            PropertyInfo[] properties = default;
            PropertyInfo[] array = default;
            int i = default;
            Feature subFeature = default;
            try
            {
                // Public Feature properties decide whether a feature is a group or a leaf; the
                // properties every Feature has (such as ErrorMessage) do not count.
                properties = Array.FindAll(feature.GetType().GetProperties(), p => typeof(Feature).IsAssignableFrom(p.PropertyType));

                // A feature with at least one Feature-typed public property is treated as a branch
                // and recursed into; one without such properties is a leaf and gets an entry.
                if (properties.Length > 0)
                {
                    #region Property exist in the class

                    array = properties;
                    for (i = 0; i < array.Length; i++)
                    {
                        // GetValue returns null for an unset property, and the as-cast turns a
                        // value that is not a Feature into null; both are skipped. A branch whose
                        // child properties are all null therefore adds no key at all.
                        subFeature = array[i].GetValue(feature, null) as Feature;
                        if (subFeature != null)
                        {
                            string fullName = subFeature.RuleKey;

                            // Recursion goes through RuleMatrix.ConfigureRule, which applies the
                            // same branch-or-leaf test, so this method handles only the top level
                            // of a call.
                            RuleMatrix.ConfigureRule(subFeature, allow, rules);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region No Child Property exist in the class

                    // Keys are upper-cased with the invariant culture, as in SetRule, so a RuleKey
                    // of "Abc.Def" is stored and looked up as "ABC.DEF" whichever case the feature
                    // uses.
                    if (!rules.ContainsKey(feature.RuleKey.ToUpperInvariant()))
                    {
                        rules.Add(feature.RuleKey.ToUpperInvariant(), allow);
                    }
                    else
                    {
                        rules[feature.RuleKey.ToUpperInvariant()] = allow;
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                HEL.D(ex, feature, allow, rules, properties, array, i, subFeature);
                throw;
            }
        }

        #region Setting all rules

        /// <summary>
        /// Sets all rules.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetAllRules(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // The arguments are passed in the other order, rules first, because
                // RuleMatrix.SetAllRules takes them that way.
                RuleMatrix.SetAllRules(rules, allow);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region setting Rule For Device management

        /// <summary>
        /// Sets the device management rule.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetDeviceManagementRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Expands the whole device management tree; SetDeviceConfigurationRule and
                // SetIOPinStatusRule cover only two of its branches.
                RuleMatrix.ConfigureRule(RuleMatrix.DeviceManageRule, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region settingRuleForProjectManagement

        /// <summary>
        /// Sets the project management rule.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetProjectManagementRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Expands the whole project management tree, which includes the project properties
                // subtree set by SetProjectPropertiesRule.
                RuleMatrix.ConfigureRule(RuleMatrix.ProjectManagementRule, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region setting Rule For MarkingProcess

        /// <summary>
        /// Sets the marking process rule.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetMarkingProcessRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Expands every leaf of the marking process tree with the same flag.
                RuleMatrix.ConfigureRule(RuleMatrix.MarkingProcessRule, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region setting Rule For Application

        /// <summary>
        /// Sets the application rule.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetApplicationRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Expands every leaf of the application tree, including the view and modify
                // preference keys that SetIndividualRule sets one at a time.
                RuleMatrix.ConfigureRule(RuleMatrix.ApplicationRule, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region setting Rule For ProjectProperties

        /// <summary>
        /// Sets the Project Properties Rule.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetProjectPropertiesRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Reaches the project properties subtree through RuleMatrix.ProjectManagementRule,
                // so it depends on that property being set by RuleMatrix's static constructor.
                RuleMatrix.ConfigureRule(RuleMatrix.ProjectManagementRule.ProjectProperties, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region setting Rule for Design Rule

        /// <summary>
        /// Sets the Design Rule.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetDesignCanvasRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Expands the whole design canvas tree, which includes the geometric and laser
                // property keys that SetIndividualRule can set one at a time.
                RuleMatrix.ConfigureRule(RuleMatrix.DesignCanvasRule, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region setting Rule for Design Rule - Marking Attribute

        /// <summary>
        /// Sets the Design Rule - Marking Attribute.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetGeometricPropertyRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Writes only the RuleKey of this one feature through SetRule and does not walk
                // its children, unlike the ConfigureRule-based setters beside it.
                SetRule(RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty.RuleKey, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region Setting Rule For device management configuration

        /// <summary>
        /// Sets the device configuration rule of the device management.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetDeviceConfigurationRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Expands only the device configuration branch, leaving the rest of the device
                // management keys unchanged.
                RuleMatrix.ConfigureRule(RuleMatrix.DeviceManageRule.DeviceConfiguration, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region Setting Rule For device management IOPinStatus

        /// <summary>
        /// Sets the IO pin status rule of the device management.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetIOPinStatusRule(bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Expands only the IO pin status branch; SetIndividualRule can set its view and
                // modify keys as a pair by name.
                RuleMatrix.ConfigureRule(RuleMatrix.DeviceManageRule.IOPinStatus, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, allow, rules);
                throw;
            }
        }
        #endregion

        #region Set Project Management Rule

        /// <summary>
        /// Sets an individual rule.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetIndividualRule(string propertyName, bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // A name that is already a key is set directly and the list of names below is
                // skipped, so existing keys take priority over the names matched below.
                if (rules.ContainsKey(propertyName.ToUpperInvariant()))
                {
                    rules[propertyName.ToUpperInvariant()] = allow;
                    return;
                }
                // A name that matches none of the branches below falls through and changes
                // nothing; no key is created for it.
                if (propertyName.Equals(HDL.A(42478), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ProjectManagementRule.CreateProject.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(42525), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(42574), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ProjectManagementRule.SaveProject.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(42623), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ProjectManagementRule.ExportProject.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(42676), StringComparison.InvariantCultureIgnoreCase))
                {
                    // This name grants or denies only viewing; the branches that follow add the
                    // matching modify key as well.
                    SetRule(RuleMatrix.ProjectManagementRule.ProjectProperties.ViewProjectProperties.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(42777), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Several names set a view key together with an edit key, so allowing an edit
                    // right also allows seeing where it lives, and denying it denies both.
                    SetRule(RuleMatrix.ProjectManagementRule.ProjectProperties.ViewProjectProperties.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.ScriptEdit.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(42884), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ProjectManagementRule.ProjectProperties.ViewProjectProperties.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.ScriptEdit.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(42993), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Each application preference name below pairs the view preference key with
                    // one modify key, so the view key ends with the flag of whichever of these
                    // rules was applied last.
                    SetRule(RuleMatrix.ApplicationRule.ViewApplicationPreference.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ConfigureJobList.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43098), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ApplicationRule.ViewApplicationPreference.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43183), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ApplicationRule.ViewApplicationPreference.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.DefaultscriptFilePath.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43272), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ApplicationRule.ViewApplicationPreference.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptFilePath.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43371), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ApplicationRule.ViewApplicationPreference.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptEnableForAll.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43496), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ApplicationRule.ViewApplicationPreference.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptFilePath.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43597), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ApplicationRule.ViewApplicationPreference.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptEnableForAll.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43724), StringComparison.InvariantCultureIgnoreCase))
                {
                    // The device entries pair the view and modify keys of one area, so both end up
                    // with the same flag.
                    SetRule(RuleMatrix.DeviceManageRule.IOPinStatus.ViewIOSatus.RuleKey, allow, rules);
                    SetRule(RuleMatrix.DeviceManageRule.IOPinStatus.Modify.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43777), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.DeviceManageRule.DeviceConfiguration.ViewConfiguration.RuleKey, allow, rules);
                    SetRule(RuleMatrix.DeviceManageRule.DeviceConfiguration.Modify.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43852), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Manage jobs and laser diagnostic map to one key each, with no separate view
                    // key.
                    SetRule(RuleMatrix.DeviceManageRule.ManageJobs.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43909), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.DeviceManageRule.LaserDiagnostic.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(43978), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Marking option selection, change marking and laser property each set a
                    // single key.
                    SetRule(RuleMatrix.MarkingProcessRule.MarkingOptionSelction.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(44047), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.DesignCanvasRule.AllowChangeMarking.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(44130), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.DesignCanvasRule.ModifyProperties.LaserProperty.RuleKey, allow, rules);
                }
                else if (propertyName.StartsWith(HDL.A(44211), StringComparison.InvariantCultureIgnoreCase))
                {
                    // This branch alone matches by prefix, so any name beginning with that text
                    // sets the geometric property key; names that equal an earlier branch are
                    // caught there first and never reach it.
                    SetRule(RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(44298), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Script view and modify are set together here, while a later name sets the
                    // view key alone.
                    SetRule(RuleMatrix.ProjectContentRule.ScanScript.View.RuleKey, allow, rules);
                    SetRule(RuleMatrix.ProjectContentRule.ScanScript.Modify.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(44367), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.DesignCanvasRule.ModifyShapesOnCanvas.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(44434), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(44497), StringComparison.InvariantCultureIgnoreCase))
                {
                    SetRule(RuleMatrix.ProjectContentRule.ScanScript.View.RuleKey, allow, rules);
                }
                else if (propertyName.Equals(HDL.A(44540), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Writes the RuleKey of the admin privileges feature itself rather than
                    // walking its children, unlike RuleMatrix.AddAdminPrivilegesRule, which
                    // expands that tree.
                    SetRule(RuleMatrix.AdminPrivilegesRule.RuleKey, allow, rules);
                }
            }
            catch (Exception ex)
            {
                // The name, flag and dictionary go to HEL.B and the exception is rethrown; keys
                // set before the failure remain.
                HEL.B(ex, propertyName, allow, rules);
                throw;
            }
        }

        /// <summary>
        /// Sets the rule to dictionary object.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        private static void SetRule(string propertyName, bool allow, Dictionary<string, bool> rules)
        {
            try
            {
                // Updates in place when the upper-cased key exists and adds it otherwise, so
                // repeated rules for the same key never throw for a duplicate; a null name fails
                // at ToUpperInvariant and goes to the catch.
                if (rules.ContainsKey(propertyName.ToUpperInvariant()))
                {
                    rules[propertyName.ToUpperInvariant()] = allow;
                    return;
                }
                rules.Add(propertyName.ToUpperInvariant(), allow);
            }
            catch (Exception ex)
            {
                HEL.B(ex, propertyName, allow, rules);
                throw;
            }
        }
        #endregion
        #endregion
    }
}
