using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Localizing
{
    /// <summary>
    /// Markup extension giving a dependency property the string or object of a .resx resource
    /// (ResxName is the resource's base name, Key its name) in the current UI culture. The
    /// targets are held weakly and given their value again by <see cref="UpdateAllTargets"/>
    /// when the culture changes.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class ResxExtension : MarkupExtension
    {
        private static readonly List<KeyValuePair<WeakReference, ResxExtension>> targets = new List<KeyValuePair<WeakReference, ResxExtension>>();

        private DependencyProperty targetProperty;

        public string ResxName { get; set; }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            IProvideValueTarget target = serviceProvider == null ? null : serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (target != null && target.TargetObject is DependencyObject && target.TargetProperty is DependencyProperty)
            {
                targetProperty = (DependencyProperty)target.TargetProperty;
                lock (targets)
                {
                    targets.Add(new KeyValuePair<WeakReference, ResxExtension>(new WeakReference(target.TargetObject), this));
                }
            }

            return GetValue();
        }

        public static void UpdateAllTargets()
        {
            List<KeyValuePair<WeakReference, ResxExtension>> live;
            lock (targets)
            {
                targets.RemoveAll(pair => !pair.Key.IsAlive);
                live = targets.ToList();
            }

            foreach (KeyValuePair<WeakReference, ResxExtension> pair in live)
            {
                DependencyObject targetObject = pair.Key.Target as DependencyObject;
                if (targetObject != null)
                {
                    targetObject.SetValue(pair.Value.targetProperty, pair.Value.GetValue());
                }
            }
        }

        private object GetValue()
        {
            string resourceName = ResxName + ".resources";
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(resourceName));
            if (assembly == null)
            {
                return Key;
            }

            return new ResourceManager(ResxName, assembly).GetObject(Key, ApplicationCulture.UICulture) ?? Key;
        }
    }
}
