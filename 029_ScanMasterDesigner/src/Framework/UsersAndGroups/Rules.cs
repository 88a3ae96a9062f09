/*
 * Defines twenty-two rule types that each derive from Feature and add nothing but a constructor.
 * Every constructor takes a rule text, a rule name and a parent namespace and passes all three, in
 * that order, straight to the Feature base constructor, so any state and behaviour come from
 * Feature. These classes differ from one another only by their type, so beyond the three strings a
 * type check on a Feature is the only way to tell them apart.
 */
using System.Windows;
using System.Linq.Expressions;
using System.Runtime.Serialization.Formatters.Binary;
using ScanMasterDesigner.Framework;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public class JobExecutionRule : Feature
    {
        /// <summary>
        /// No checks run before the base call, so a null or empty argument reaches Feature as given
        /// and is handled however Feature handles it.
        /// </summary>
        public JobExecutionRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    /// <summary>
    /// Like every class here, it declares no fields or members of its own, so an instance holds
    /// only what Feature stores.
    /// </summary>
    public class StreamingAllowRule : Feature
    {
        public StreamingAllowRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class MarkingOptionSelctionRule : Feature
    {
        /// <summary>
        /// All three parameters are strings, so swapping ruleText and ruleName at a call site still
        /// compiles but hands Feature the wrong values; keep the text, name, namespace order.
        /// </summary>
        public MarkingOptionSelctionRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class MarkingRule : Feature
    {
        public MarkingRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class VisibilityRule : Feature
    {
        public VisibilityRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class MarkingOrderChangeRule : Feature
    {
        public MarkingOrderChangeRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class CanvasViewChangeRule : Feature
    {
        public CanvasViewChangeRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class ModifyShapesOnCanvasRule : Feature
    {
        public ModifyShapesOnCanvasRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class GeometricPropertyRule : Feature
    {
        public GeometricPropertyRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class LaserPropertyRule : Feature
    {
        public LaserPropertyRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    /// <summary>
    /// LayerPropertyRule and LayerRule are unrelated sibling types, so a type check for one never
    /// matches an instance of the other.
    /// </summary>
    public class LayerPropertyRule : Feature
    {
        public LayerPropertyRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class ContentOfShapesRule : Feature
    {
        public ContentOfShapesRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class AssociasionHandleRule : Feature
    {
        public AssociasionHandleRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class TextShapeTextPropertyRule : Feature
    {
        public TextShapeTextPropertyRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    /// <summary>
    /// The barcode and text variants have identical constructors; only the chosen class records
    /// which kind of shape text the rule covers.
    /// </summary>
    public class BarcodeShapeTextPropertyRule : Feature
    {
        public BarcodeShapeTextPropertyRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class LayerRule : Feature
    {
        public LayerRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    /// <summary>
    /// Neither TwoDShapeRule nor ThreeDShapeRule derives from the other, so a test for
    /// TwoDShapeRule is false for a ThreeDShapeRule instance.
    /// </summary>
    public class TwoDShapeRule : Feature
    {
        public TwoDShapeRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class ThreeDShapeRule : Feature
    {
        public ThreeDShapeRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class ManageJobRule : Feature
    {
        public ManageJobRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    public class LaserDiagnosticRule : Feature
    {
        public LaserDiagnosticRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    /// <summary>
    /// The constructor forwards its arguments without change, so two ConnectionRule instances built
    /// from the same three strings differ only in identity.
    /// </summary>
    public class ConnectionRule : Feature
    {
        public ConnectionRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
    /// <summary>
    /// A new rule kind would follow the same pattern: a Feature subclass whose only constructor
    /// forwards text, name and namespace to the base.
    /// </summary>
    public class SyncConfigurationDataRule : Feature
    {
        public SyncConfigurationDataRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {

        }
    }
}
