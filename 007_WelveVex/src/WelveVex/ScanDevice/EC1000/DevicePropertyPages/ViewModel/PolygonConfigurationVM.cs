/*
 * Holds an editable, flat copy of a polygon scanner configuration for a device property page and
 * moves values between that copy and a PolygonConfiguration model. InitializeVM pulls the model's
 * values into the properties, the page edits them, and UpdateData pushes them back; nothing syncs
 * automatically, so the model and XmlData only see edits after UpdateData has run. Saving
 * serializes a PolygonConfiguration with the editor services' device type, loads the result into
 * an XmlDocument and passes it to TextFieldValidator.WriteXmlDocToFile. Clones wrap the same model
 * and services, so a write-back from any of them changes one shared object.
 */
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
  internal class PolygonConfigurationVM : DeviceConfigurationVM
  {
    /// <summary>
    /// Model that InitializeVM reads and UpdateData() writes. It is shared by reference with every
    /// instance produced by Clone, so it is never private to one view model.
    /// </summary>
    private PolygonConfiguration polygonConfig;

    /// <summary>
    /// Supplies the DeviceType passed to Serialize, both for XmlData and for every file written by
    /// the save methods.
    /// </summary>
    private IDevicePropertyPageEditorServices devicePropertyPageEditorServices;

    public bool IsAdministrative { get; set; }

    public string LatestVersion { get; set; }

    public int NumFacets { get; set; }

    public string WobbleCorrectionInMicrons { get; set; }

    public string SOSCorrectionInMicrons { get; set; }

    public float SOSOffSetInDegrees { get; set; }

    public float ScanFieldInDegrees { get; set; }

    public int NumOfEffectivePole { get; set; }

    public int EnablePort { get; set; }

    public int AtSyncPort { get; set; }

    public ActiveLevel EnablePortActiveLevel { get; set; }

    public ActiveLevel AtSyncPortActiveLevel { get; set; }

    public SpeedMode SpeedControlMode { get; set; }

    public string DiscreteSpeedControlPorts { get; set; }

    public int DiscreteSpeedSelection { get; set; }

    public string DiscreteSpeedsInLinesPerSec { get; set; }

    public ActiveLevel VariableSpeedEnablePortActiveLevel { get; set; }

    public int VariableSpeedEnablePort { get; set; }

    public string VariableSpeedRangeInLinesPerSec { get; set; }

    public float VariableSpeedSetPointInLinesPerSec { get; set; }

    public bool SingleFacetMode { get; set; }

    public int SelectedFacets { get; set; }

    public float JumpSpeed { get; set; }

    public int LineInsetInPercentage { get; set; }

    /// <summary>
    /// Only stores the two references. Every property keeps its type default until InitializeVM is
    /// called.
    /// </summary>
    public PolygonConfigurationVM(PolygonConfiguration polygonConfig, IDevicePropertyPageEditorServices devicePropertyPageEditorServices)
    {
      this.polygonConfig = polygonConfig;
      this.devicePropertyPageEditorServices = devicePropertyPageEditorServices;
    }

    /// <summary>
    /// Serializes the model, not these properties, so edits made on the page show up here only
    /// after UpdateData has copied them into polygonConfig.
    /// </summary>
    public override string XmlData
    {
      get
      {
        return polygonConfig.Serialize(devicePropertyPageEditorServices.DeviceType);
      }
    }

    public override ConfigurationCategory ConfigurationCategory
    {
      get
      {
        return ConfigurationCategory.PolygonConfiguration;
      }
    }

    /// <summary>
    /// Must run before the page shows or edits values. Until then every property holds its type
    /// default, and an UpdateData call at that point would write those defaults over the model.
    /// </summary>
    public override void InitializeVM()
    {
      IsAdministrative = polygonConfig.isAdministrative;
      LatestVersion = polygonConfig.LatestVersion;
      NumFacets = polygonConfig.NumFacets;
      WobbleCorrectionInMicrons = polygonConfig.WobbleCorrectionInMicrons;
      SOSCorrectionInMicrons = polygonConfig.SOSCorrectionInMicrons;
      SOSOffSetInDegrees = polygonConfig.SOSOffSetInDegrees;
      ScanFieldInDegrees = polygonConfig.ScanFieldInDegrees;
      NumOfEffectivePole = polygonConfig.NumOfEffectivePole;
      EnablePort = polygonConfig.EnablePort;
      AtSyncPort = polygonConfig.AtSyncPort;
      EnablePortActiveLevel = polygonConfig.EnablePortActiveLevel;
      AtSyncPortActiveLevel = polygonConfig.AtSyncPortActiveLevel;
      SpeedControlMode = polygonConfig.SpeedControlMode;
      DiscreteSpeedControlPorts = polygonConfig.DiscreteSpeedControlPorts;
      DiscreteSpeedSelection = polygonConfig.DiscreteSpeedSelection;
      DiscreteSpeedsInLinesPerSec = polygonConfig.DiscreteSpeedsInLinesPerSec;
      VariableSpeedRangeInLinesPerSec = polygonConfig.VariableSpeedRangeInLinesPerSec;
      VariableSpeedSetPointInLinesPerSec = polygonConfig.VariableSpeedSetPointInLinesPerSec;
      VariableSpeedEnablePort = polygonConfig.VariableSpeedEnablePort;
      VariableSpeedEnablePortActiveLevel = polygonConfig.VariableSpeedEnablePortActiveLevel;
      SingleFacetMode = polygonConfig.SingleFacetMode;
      SelectedFacets = polygonConfig.SelectedFacets;
      JumpSpeed = polygonConfig.JumpSpeed;
      LineInsetInPercentage = polygonConfig.LineInsetInPercentage;
    }

    /// <summary>
    /// Commits the current property values into the shared model in place, which also changes what
    /// XmlData and SaveToDisk(string) produce.
    /// </summary>
    public override void UpdateData()
    {
      UpdateData(polygonConfig);
    }

    /// <summary>
    /// Writes the edited values to a file without touching polygonConfig. The values go into a
    /// fresh PolygonConfiguration and only that copy is serialized, so members UpdateData does not
    /// set keep whatever a new PolygonConfiguration starts with.
    /// </summary>
    internal override void SaveCopyToDisk(string fileName)
    {
      PolygonConfiguration polyConfigCopy = new PolygonConfiguration();
      UpdateData(polyConfigCopy);
      SaveToDisk(fileName, polyConfigCopy);
    }

    /// <summary>
    /// Saves the model as it stands. Edits still held only in the properties are left out unless
    /// UpdateData ran first.
    /// </summary>
    internal override void SaveToDisk(string fileName)
    {
      SaveToDisk(fileName, polygonConfig);
    }

    /// <summary>
    /// The new instance wraps the same polygonConfig and services, so its UpdateData writes into
    /// the same model as this one. The property values are a snapshot: all are value types or
    /// strings, so later edits on either instance do not reach the other.
    /// </summary>
    internal override DeviceConfigurationVM Clone()
    {
      return new PolygonConfigurationVM(polygonConfig, devicePropertyPageEditorServices)
      {
        LatestVersion = LatestVersion,
        NumFacets = NumFacets,
        WobbleCorrectionInMicrons = WobbleCorrectionInMicrons,
        SOSCorrectionInMicrons = SOSCorrectionInMicrons,
        SOSOffSetInDegrees = SOSOffSetInDegrees,
        ScanFieldInDegrees = ScanFieldInDegrees,
        NumOfEffectivePole = NumOfEffectivePole,
        EnablePort = EnablePort,
        AtSyncPort = AtSyncPort,
        EnablePortActiveLevel = EnablePortActiveLevel,
        AtSyncPortActiveLevel = AtSyncPortActiveLevel,
        SpeedControlMode = SpeedControlMode,
        DiscreteSpeedControlPorts = DiscreteSpeedControlPorts,
        DiscreteSpeedSelection = DiscreteSpeedSelection,
        DiscreteSpeedsInLinesPerSec = DiscreteSpeedsInLinesPerSec,
        VariableSpeedRangeInLinesPerSec = VariableSpeedRangeInLinesPerSec,
        VariableSpeedSetPointInLinesPerSec = VariableSpeedSetPointInLinesPerSec,
        VariableSpeedEnablePortActiveLevel = VariableSpeedEnablePortActiveLevel,
        VariableSpeedEnablePort = VariableSpeedEnablePort,
        JumpSpeed = JumpSpeed,
        SingleFacetMode = SingleFacetMode,
        SelectedFacets = SelectedFacets,
        LineInsetInPercentage = LineInsetInPercentage
      };
    }

    /// <summary>
    /// Copies each edited property onto the given model. It serves both the wrapped model and the
    /// throwaway copy built in SaveCopyToDisk.
    /// </summary>
    private void UpdateData(PolygonConfiguration polyConfig)
    {
      polyConfig.LatestVersion = LatestVersion;
      polyConfig.NumFacets = NumFacets;
      polyConfig.WobbleCorrectionInMicrons = WobbleCorrectionInMicrons;
      polyConfig.SOSCorrectionInMicrons = SOSCorrectionInMicrons;
      polyConfig.SOSOffSetInDegrees = SOSOffSetInDegrees;
      polyConfig.ScanFieldInDegrees = ScanFieldInDegrees;
      polyConfig.NumOfEffectivePole = NumOfEffectivePole;
      polyConfig.EnablePort = EnablePort;
      polyConfig.AtSyncPort = AtSyncPort;
      polyConfig.EnablePortActiveLevel = EnablePortActiveLevel;
      polyConfig.AtSyncPortActiveLevel = AtSyncPortActiveLevel;
      polyConfig.SpeedControlMode = SpeedControlMode;
      polyConfig.DiscreteSpeedControlPorts = DiscreteSpeedControlPorts;
      polyConfig.DiscreteSpeedSelection = DiscreteSpeedSelection;
      polyConfig.DiscreteSpeedsInLinesPerSec = DiscreteSpeedsInLinesPerSec;
      polyConfig.VariableSpeedRangeInLinesPerSec = VariableSpeedRangeInLinesPerSec;
      polyConfig.VariableSpeedSetPointInLinesPerSec = VariableSpeedSetPointInLinesPerSec;
      polyConfig.VariableSpeedEnablePortActiveLevel = VariableSpeedEnablePortActiveLevel;
      polyConfig.VariableSpeedEnablePort = VariableSpeedEnablePort;
      polyConfig.JumpSpeed = JumpSpeed;
      polyConfig.SingleFacetMode = SingleFacetMode;
      polyConfig.SelectedFacets = SelectedFacets;
      polyConfig.LineInsetInPercentage = LineInsetInPercentage;
    }

    /// <summary>
    /// Assigning InnerXml parses the serialized string, so malformed output throws XmlException
    /// here, before anything reaches the file.
    /// </summary>
    private void SaveToDisk(string fileName, PolygonConfiguration savingSMConfigData)
    { 
      var xmlDoc = new XmlDocument();
      xmlDoc.InnerXml = savingSMConfigData.Serialize(devicePropertyPageEditorServices.DeviceType);
      TextFieldValidator.WriteXmlDocToFile(fileName, xmlDoc);
    }
  }
}
