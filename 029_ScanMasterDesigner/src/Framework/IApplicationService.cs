/*
 * Sets out what the application offers its parts. These are managers for project editors, user
 * accounts, the ribbon and project types, plus the scanning service, preferences, extensions, and
 * lookups of laser types and hardware profiles. The configuration editors are read-write
 * properties, so an implementation can be assigned from outside and callers open dialogs through
 * the interface alone. The lists of laser types and hardware are each paired with a Refill method.
 * Hardware profiles have acquire, release and can-acquire members that work on a HardwareProfile
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DevComponents.DotNetBar.Rendering;
using ScanMaster.Extender;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Laser;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Services offered by the application.
/// </summary>
public interface IApplicationService
{
	void UpdateUIStyle(eOffice2007ColorScheme colorTable, Color baseSchemeColor);

	ServiceCatalog ServiceCatalog { get; }

	IProjectEditorManager ProjectEditorManager { get; }

	IUserAccountManager UserAccountManager { get; }

	IRibbonManager RibbonManager { get; }

	System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar RibbonQuickAccessToolBar { get; }

	IEnumerable<IProjectTypeManager> ProjectTypeManagers { get; }

	IScanningService ScanningService { get; }

	ApplicationPreference ApplicationPreference { get; }

	IEnumerable<ISmdExtension> SmdExtensions { get; }

	/// <summary>
	/// A Hashtable is untyped, so keys and values come back as object and callers must cast them.
	/// </summary>
	Hashtable AvailableLaserTypes { get; }

	void RefillAvailableLaserTypes();

	IEnumerable<HardwareProfile> AvailableHardware { get; }

	void RefillAvailableHardware();

	HardwareProfile GetHardwareProfile(HardwareProfileIdentity hardwareProfileIdentity);

	ScanMaster.Data.Laser.LaserSettings GetLaserSettingOfLaserType(string laserTypeName);

	void AddCommonEntryToQuickAccessToolBar(string entryName);

	bool TryCloseApplication();

	void StartScriptAssistant();

	DelegateCommand CloseProjectCommand { get; }

	DelegateCommand CloseAllProjectsCommand { get; }

	/// <summary>
	/// The editors are settable, so whoever sets one decides which implementation every later
	/// caller gets.
	/// </summary>
	IDrillConfigurationEditor DrillConfigurationEditor { get; set; }

	ILaserConfigurationEditor LaserConfigurationEditor { get; set; }

	IHatchConfigurationEditor HatchConfigurationEditor { get; set; }

	IRasterConfigurationEditor RasterProfileConfigurationEditor { get; set; }

	IPixelEnergyProfileEditor PixelEnergyProfileEditor { get; set; }

	IHatchProfileConfigurationEditor HatchProfileConfigurationEditor { get; set; }

	/// <summary>
	/// These three members form one set for a profile: a bool query, a take and a give-back, all on
	/// the same HardwareProfile.
	/// </summary>
	void AcquireHardwareProfile(HardwareProfile profile);

	void ReleaseHardwareProfile(HardwareProfile profile);

	bool CanAcquireHardwareProfile(HardwareProfile profile);
}
