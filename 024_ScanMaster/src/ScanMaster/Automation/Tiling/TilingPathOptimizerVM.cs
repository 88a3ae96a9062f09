/*
 * Stores the path optimiser dialog's one option, whether complex shapes are exploded, in the base
 * class's property store. The constructor seeds it with the caller's current value.
 */
using System;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Util;

namespace ScanMaster.Automation.Tiling
{
    public class TilingPathOptimizerVM : PropertyStoreViewModelBase
    {
        public TilingPathOptimizerVM(bool explodeComplexShapes)
        {
            this.ExplodeComplexShapes = explodeComplexShapes;
        }

        public Boolean ExplodeComplexShapes
        {
            get { return GetFromStore(() => ExplodeComplexShapes); }
            set { SetToStore(() => ExplodeComplexShapes, value); }
        }
    }
}
