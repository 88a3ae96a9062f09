/*
 * Read-only context for laser property editing: the laser settings, the document's current unit,
 * the project and the collection of variable names.
 */
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using System.Collections.Generic;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    public interface ILaserPropertyEditingHelperService
    {        
        LaserSettings LaserSettings { get; }		
		Unit CurrentDocumentUnits { get; }
        ScanProject ScanProject { get; }
        ICollection<string> VariableNames { get; }
    }

}
