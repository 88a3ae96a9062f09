/*
 * Backs a servo tuning property page with one flat set of properties per axis (X, Y and an
 * optional Z), mirrored from the ServoParameters objects inside a ServoConfiguration. InitializeVM
 * reads the model into the properties, UpdateData writes them back, and XmlData and the save
 * methods serialize a ServoConfiguration to XML. The Z axis is handled only when the wrapped model
 * already has ServoParametersZ, as reported by IsZAxisDataExist, and that one check gates reading,
 * cloning and writing alike. Clones wrap the same model, so a write-back from any clone lands in
 * the same object.
 */
using System.Xml;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
  internal class ServoConfigurationVM : DeviceConfigurationVM
  {
    /// <summary>
    /// Wrapped model. InitializeVM reads it, UpdateData() writes it in place, and XmlData and
    /// SaveToDisk(string) serialize it. It is shared with every clone, and it alone decides
    /// IsZAxisDataExist.
    /// </summary>
    private ServoConfiguration servoConfigurationData;

    /// <summary>
    /// X-axis fields, each mapped to a member of ServoParametersX. Some use another name there:
    /// CommandGainX maps to ServoRadiansPerVolt, AccelFFX to AccelerationFF, and PID_DelayX to
    /// PidDelay.
    /// </summary>
    public string AxisIDX { get; set; }

    public float CommandGainX { get; set; }

    public float AccelFFX { get; set; }

    public float BandwidthHzX { get; set; }

    public float DampingX { get; set; }

    public float FilterTimeSecX { get; set; }

    public float IntegratorBandWidthHzX { get; set; }

    public float MaxAccelX { get; set; }

    public float MaxVelocityX { get; set; }

    public float PositionFFX { get; set; }

    public float VelocityFFX { get; set; }

    public float DAC_FullScaleVoltsX { get; set; }

    /// <summary>
    /// With the next two properties, mirrors the axis's nested CommandFilter object (Type,
    /// Frequency, Decay). Reading or writing these dereferences CommandFilter, so it must be
    /// non-null on the parameters involved.
    /// </summary>
    public int CommandFilterTypeX { get; set; }

    public float CommandFilterFrequencyX { get; set; }

    public double CommandFilterDecayX { get; set; }

    public double CurrentLoopPole1X { get; set; }

    public double CurrentLoopPole2X { get; set; }

    public float ResPoleX { get; set; }

    public double PID_DelayX { get; set; }

    public double ResistanceX { get; set; }

    public double InductanceX { get; set; }

    public double TorqueConnstX { get; set; }

    public double InertiaX { get; set; }

    public LimiterType LimiterTypeX { get; set; }

    public double ModelDelayX { get; set; }

    /// <summary>
    /// Y-axis fields. They are the same set with the same mapping as X, but read from and written
    /// to ServoParametersY.
    /// </summary>
    public string AxisIDY { get; set; }

    public float CommandGainY { get; set; }

    public float AccelFFY { get; set; }

    public float BandwidthHzY { get; set; }

    public float DampingY { get; set; }

    public float FilterTimeSecY { get; set; }

    public float IntegratorBandWidthHzY { get; set; }

    public float MaxAccelY { get; set; }

    public float MaxVelocityY { get; set; }

    public float PositionFFY { get; set; }

    public float VelocityFFY { get; set; }

    public float DAC_FullScaleVoltsY { get; set; }

    public int CommandFilterTypeY { get; set; }

    public float CommandFilterFrequencyY { get; set; }

    public double CommandFilterDecayY { get; set; }

    public double CurrentLoopPole1Y { get; set; }

    public double CurrentLoopPole2Y { get; set; }

    public float ResPoleY { get; set; }

    public double PID_DelayY { get; set; }

    public double ResistanceY { get; set; }

    public double InductanceY { get; set; }

    public double TorqueConnstY { get; set; }

    public double InertiaY { get; set; }

    public LimiterType LimiterTypeY { get; set; }

    public double ModelDelayY { get; set; }

    /// <summary>
    /// Z-axis fields mirroring ServoParametersZ. They are filled only when the model has Z data;
    /// otherwise they keep their type defaults (null for AxisIDZ, zero for the numbers, the zero
    /// value for LimiterTypeZ) and are never written back.
    /// </summary>
    public string AxisIDZ { get; set; }

    public float CommandGainZ { get; set; }

    public float AccelFFZ { get; set; }

    public float BandwidthHzZ { get; set; }

    public float DampingZ { get; set; }

    public float FilterTimeSecZ { get; set; }

    public float IntegratorBandWidthHzZ { get; set; }

    public float MaxAccelZ { get; set; }

    public float MaxVelocityZ { get; set; }

    public float PositionFFZ { get; set; }

    public float VelocityFFZ { get; set; }

    public float DAC_FullScaleVoltsZ { get; set; }

    public int CommandFilterTypeZ { get; set; }

    public float CommandFilterFrequencyZ { get; set; }

    public double CommandFilterDecayZ { get; set; }

    public double CurrentLoopPole1Z { get; set; }

    public double CurrentLoopPole2Z { get; set; }

    public float ResPoleZ { get; set; }

    public double PID_DelayZ { get; set; }

    public double ResistanceZ { get; set; }

    public double InductanceZ { get; set; }

    public double TorqueConnstZ { get; set; }

    public double InertiaZ { get; set; }

    public LimiterType LimiterTypeZ { get; set; }

    public double ModelDelayZ { get; set; }

    /// <summary>
    /// True only when a model is wrapped and that model has Z parameters. It reads the field, so
    /// inside UpdateData(ServoConfiguration) it still describes the wrapped model, not the target
    /// passed in. Example: a model with X and Y parameters only gives false, so InitializeVM, Clone
    /// and UpdateData all skip their Z blocks.
    /// </summary>
    public bool IsZAxisDataExist { get { return servoConfigurationData != null && servoConfigurationData.ServoParametersZ != null; } }

    public override ConfigurationCategory ConfigurationCategory
    {
      get
      {
        return ConfigurationCategory.ServoConfiguration;
      }
    }
    /// <summary>
    /// Serializes the wrapped model without a device type argument. Property edits appear here only
    /// after UpdateData has copied them into the model.
    /// </summary>
    public override string XmlData
    {
      get
      {
        return servoConfigurationData.Serialize();
      }
    }

    /// <summary>
    /// Reads ServoParametersX, ServoParametersY and their CommandFilter objects without null
    /// checks, so the wrapped model must hold all of them or a NullReferenceException is thrown. Z
    /// is read only behind IsZAxisDataExist.
    /// </summary>
    public override void InitializeVM()
    {
      AxisIDX = servoConfigurationData.ServoParametersX.AxisId;
      CommandGainX = servoConfigurationData.ServoParametersX.ServoRadiansPerVolt;
      AccelFFX = servoConfigurationData.ServoParametersX.AccelerationFF;
      BandwidthHzX = servoConfigurationData.ServoParametersX.BandwidthHZ;
      DampingX = servoConfigurationData.ServoParametersX.Damping;
      FilterTimeSecX = servoConfigurationData.ServoParametersX.FilterTimeSec;
      IntegratorBandWidthHzX = servoConfigurationData.ServoParametersX.IntegratorBandwidthHZ;
      MaxAccelX = servoConfigurationData.ServoParametersX.MaxAcceleration;
      MaxVelocityX = servoConfigurationData.ServoParametersX.MaxVelocity;
      PositionFFX = servoConfigurationData.ServoParametersX.PositionFF;
      VelocityFFX = servoConfigurationData.ServoParametersX.VelocityFF;
      DAC_FullScaleVoltsX = servoConfigurationData.ServoParametersX.DACFullScaleVolts;
      CurrentLoopPole1X = servoConfigurationData.ServoParametersX.CurrentLoopPole1;
      CurrentLoopPole2X = servoConfigurationData.ServoParametersX.CurrentLoopPole2;
      ResPoleX = servoConfigurationData.ServoParametersX.ResPole;
      PID_DelayX = servoConfigurationData.ServoParametersX.PidDelay;
      ResistanceX = servoConfigurationData.ServoParametersX.Resistance;
      InductanceX = servoConfigurationData.ServoParametersX.Inductance;
      TorqueConnstX = servoConfigurationData.ServoParametersX.TorqueConnst;
      InertiaX = servoConfigurationData.ServoParametersX.Inertia;
      LimiterTypeX = servoConfigurationData.ServoParametersX.LimiterType;
      CommandFilterTypeX = servoConfigurationData.ServoParametersX.CommandFilter.Type;
      CommandFilterFrequencyX = servoConfigurationData.ServoParametersX.CommandFilter.Frequency;
      CommandFilterDecayX = servoConfigurationData.ServoParametersX.CommandFilter.Decay;
      ModelDelayX = servoConfigurationData.ServoParametersX.ModelDelay;

      // Y is loaded the same way as X, with the same renamed members.
      AxisIDY = servoConfigurationData.ServoParametersY.AxisId;
      CommandGainY = servoConfigurationData.ServoParametersY.ServoRadiansPerVolt;
      AccelFFY = servoConfigurationData.ServoParametersY.AccelerationFF;
      BandwidthHzY = servoConfigurationData.ServoParametersY.BandwidthHZ;
      DampingY = servoConfigurationData.ServoParametersY.Damping;
      FilterTimeSecY = servoConfigurationData.ServoParametersY.FilterTimeSec;
      IntegratorBandWidthHzY = servoConfigurationData.ServoParametersY.IntegratorBandwidthHZ;
      MaxAccelY = servoConfigurationData.ServoParametersY.MaxAcceleration;
      MaxVelocityY = servoConfigurationData.ServoParametersY.MaxVelocity;
      PositionFFY = servoConfigurationData.ServoParametersY.PositionFF;
      VelocityFFY = servoConfigurationData.ServoParametersY.VelocityFF;
      DAC_FullScaleVoltsY = servoConfigurationData.ServoParametersY.DACFullScaleVolts;
      CurrentLoopPole1Y = servoConfigurationData.ServoParametersY.CurrentLoopPole1;
      CurrentLoopPole2Y = servoConfigurationData.ServoParametersY.CurrentLoopPole2;
      ResPoleY = servoConfigurationData.ServoParametersY.ResPole;
      PID_DelayY = servoConfigurationData.ServoParametersY.PidDelay;
      ResistanceY = servoConfigurationData.ServoParametersY.Resistance;
      InductanceY = servoConfigurationData.ServoParametersY.Inductance;
      TorqueConnstY = servoConfigurationData.ServoParametersY.TorqueConnst;
      InertiaY = servoConfigurationData.ServoParametersY.Inertia;
      LimiterTypeY = servoConfigurationData.ServoParametersY.LimiterType;
      CommandFilterTypeY = servoConfigurationData.ServoParametersY.CommandFilter.Type;
      CommandFilterFrequencyY = servoConfigurationData.ServoParametersY.CommandFilter.Frequency;
      CommandFilterDecayY = servoConfigurationData.ServoParametersY.CommandFilter.Decay;
      ModelDelayY = servoConfigurationData.ServoParametersY.ModelDelay;
      // Without Z data the Z properties are left as they were, which for a freshly constructed
      // view model means type defaults.
      if(IsZAxisDataExist)
      {
        AxisIDZ = servoConfigurationData.ServoParametersZ.AxisId;
        CommandGainZ = servoConfigurationData.ServoParametersZ.ServoRadiansPerVolt;
        AccelFFZ = servoConfigurationData.ServoParametersZ.AccelerationFF;
        BandwidthHzZ = servoConfigurationData.ServoParametersZ.BandwidthHZ;
        DampingZ = servoConfigurationData.ServoParametersZ.Damping;
        FilterTimeSecZ = servoConfigurationData.ServoParametersZ.FilterTimeSec;
        IntegratorBandWidthHzZ = servoConfigurationData.ServoParametersZ.IntegratorBandwidthHZ;
        MaxAccelZ = servoConfigurationData.ServoParametersZ.MaxAcceleration;
        MaxVelocityZ = servoConfigurationData.ServoParametersZ.MaxVelocity;
        PositionFFZ = servoConfigurationData.ServoParametersZ.PositionFF;
        VelocityFFZ = servoConfigurationData.ServoParametersZ.VelocityFF;
        DAC_FullScaleVoltsZ = servoConfigurationData.ServoParametersZ.DACFullScaleVolts;
        CurrentLoopPole1Z = servoConfigurationData.ServoParametersZ.CurrentLoopPole1;
        CurrentLoopPole2Z = servoConfigurationData.ServoParametersZ.CurrentLoopPole2;
        ResPoleZ = servoConfigurationData.ServoParametersZ.ResPole;
        PID_DelayZ = servoConfigurationData.ServoParametersZ.PidDelay;
        ResistanceZ = servoConfigurationData.ServoParametersZ.Resistance;
        InductanceZ = servoConfigurationData.ServoParametersZ.Inductance;
        TorqueConnstZ = servoConfigurationData.ServoParametersZ.TorqueConnst;
        InertiaZ = servoConfigurationData.ServoParametersZ.Inertia;
        LimiterTypeZ = servoConfigurationData.ServoParametersZ.LimiterType;
        CommandFilterTypeZ = servoConfigurationData.ServoParametersZ.CommandFilter.Type;
        CommandFilterFrequencyZ = servoConfigurationData.ServoParametersZ.CommandFilter.Frequency;
        CommandFilterDecayZ = servoConfigurationData.ServoParametersZ.CommandFilter.Decay;
        ModelDelayZ = servoConfigurationData.ServoParametersZ.ModelDelay;
      }
    }

    /// <summary>
    /// Commits edits into the wrapped model in place. Afterwards XmlData and SaveToDisk(string)
    /// reflect them.
    /// </summary>
    public override void UpdateData()
    {
      UpdateData(servoConfigurationData);
    }

    /// <summary>
    /// Serializes the edited values through a new ServoConfiguration, so the wrapped model is left
    /// unchanged. UpdateData dereferences ServoParametersX and ServoParametersY on the copy, so
    /// this depends on a newly constructed ServoConfiguration already holding those objects. The
    /// copy receives Z parameters exactly when the wrapped model has them.
    /// </summary>
    internal override void SaveCopyToDisk(string fileName)
    {
      ServoConfiguration servoConfigCopy = new ServoConfiguration();
      UpdateData(servoConfigCopy);
      SaveToDisk(fileName, servoConfigCopy);
    }

    /// <summary>
    /// Writes the wrapped model as it is. Call UpdateData first if the page's edits should be in
    /// the file.
    /// </summary>
    internal override void SaveToDisk(string fileName)
    {
      SaveToDisk(fileName, servoConfigurationData);
    }

    /// <summary>
    /// Values are copied as a snapshot: every property is a value type or a string, so later edits
    /// on the original or the clone stay separate even though both wrap one model.
    /// </summary>
    internal override DeviceConfigurationVM Clone()
    {
      // The clone shares the same ServoConfiguration reference. Every property that UpdateData
      // writes is carried over below, so the clone can be written back without InitializeVM.
      var clonedInstance = new ServoConfigurationVM(servoConfigurationData);
      clonedInstance.AxisIDX = AxisIDX;
      clonedInstance.CommandGainX = CommandGainX;
      clonedInstance.AccelFFX = AccelFFX;
      clonedInstance.BandwidthHzX = BandwidthHzX;
      clonedInstance.DampingX = DampingX;
      clonedInstance.FilterTimeSecX = FilterTimeSecX;
      clonedInstance.IntegratorBandWidthHzX = IntegratorBandWidthHzX;
      clonedInstance.MaxAccelX = MaxAccelX;
      clonedInstance.MaxVelocityX = MaxVelocityX;
      clonedInstance.PositionFFX = PositionFFX;
      clonedInstance.VelocityFFX = VelocityFFX;
      clonedInstance.DAC_FullScaleVoltsX = DAC_FullScaleVoltsX;
      clonedInstance.CommandFilterTypeX = CommandFilterTypeX;
      clonedInstance.CommandFilterFrequencyX = CommandFilterFrequencyX;
      clonedInstance.CommandFilterDecayX = CommandFilterDecayX;
      clonedInstance.CurrentLoopPole1X = CurrentLoopPole1X;
      clonedInstance.CurrentLoopPole2X = CurrentLoopPole2X;
      clonedInstance.ResPoleX = ResPoleX;
      clonedInstance.PID_DelayX = PID_DelayX;
      clonedInstance.ResistanceX = ResistanceX;
      clonedInstance.InductanceX = InductanceX;
      clonedInstance.TorqueConnstX = TorqueConnstX;
      clonedInstance.InertiaX = InertiaX;
      clonedInstance.LimiterTypeX = LimiterTypeX;
      clonedInstance.ModelDelayX = ModelDelayX;
      clonedInstance.AxisIDY = AxisIDY;
      clonedInstance.CommandGainY = CommandGainY;
      clonedInstance.AccelFFY = AccelFFY;
      clonedInstance.BandwidthHzY = BandwidthHzY;
      clonedInstance.DampingY = DampingY;
      clonedInstance.FilterTimeSecY = FilterTimeSecY;
      clonedInstance.IntegratorBandWidthHzY = IntegratorBandWidthHzY;
      clonedInstance.MaxAccelY = MaxAccelY;
      clonedInstance.MaxVelocityY = MaxVelocityY;
      clonedInstance.PositionFFY = PositionFFY;
      clonedInstance.VelocityFFY = VelocityFFY;
      clonedInstance.DAC_FullScaleVoltsY = DAC_FullScaleVoltsY;
      clonedInstance.CommandFilterTypeY = CommandFilterTypeY;
      clonedInstance.CommandFilterFrequencyY = CommandFilterFrequencyY;
      clonedInstance.CommandFilterDecayY = CommandFilterDecayY;
      clonedInstance.CurrentLoopPole1Y = CurrentLoopPole1Y;
      clonedInstance.CurrentLoopPole2Y = CurrentLoopPole2Y;
      clonedInstance.ResPoleY = ResPoleY;
      clonedInstance.PID_DelayY = PID_DelayY;
      clonedInstance.ResistanceY = ResistanceY;
      clonedInstance.InductanceY = InductanceY;
      clonedInstance.TorqueConnstY = TorqueConnstY;
      clonedInstance.InertiaY = InertiaY;
      clonedInstance.LimiterTypeY = LimiterTypeY;
      clonedInstance.ModelDelayY = ModelDelayY;
      // IsZAxisDataExist reads the shared model, so the clone gets the same answer as this
      // instance. When it is false the clone's Z fields stay at defaults and its UpdateData skips
      // Z too.
      if(IsZAxisDataExist)
      {
        clonedInstance.AxisIDZ = AxisIDZ;
        clonedInstance.CommandGainZ = CommandGainZ;
        clonedInstance.AccelFFZ = AccelFFZ;
        clonedInstance.BandwidthHzZ = BandwidthHzZ;
        clonedInstance.DampingZ = DampingZ;
        clonedInstance.FilterTimeSecZ = FilterTimeSecZ;
        clonedInstance.IntegratorBandWidthHzZ = IntegratorBandWidthHzZ;
        clonedInstance.MaxAccelZ = MaxAccelZ;
        clonedInstance.MaxVelocityZ = MaxVelocityZ;
        clonedInstance.PositionFFZ = PositionFFZ;
        clonedInstance.VelocityFFZ = VelocityFFZ;
        clonedInstance.DAC_FullScaleVoltsZ = DAC_FullScaleVoltsZ;
        clonedInstance.CommandFilterTypeZ = CommandFilterTypeZ;
        clonedInstance.CommandFilterFrequencyZ = CommandFilterFrequencyZ;
        clonedInstance.CommandFilterDecayZ = CommandFilterDecayZ;
        clonedInstance.CurrentLoopPole1Z = CurrentLoopPole1Z;
        clonedInstance.CurrentLoopPole2Z = CurrentLoopPole2Z;
        clonedInstance.ResPoleZ = ResPoleZ;
        clonedInstance.PID_DelayZ = PID_DelayZ;
        clonedInstance.ResistanceZ = ResistanceZ;
        clonedInstance.InductanceZ = InductanceZ;
        clonedInstance.TorqueConnstZ = TorqueConnstZ;
        clonedInstance.InertiaZ = InertiaZ;
        clonedInstance.LimiterTypeZ = LimiterTypeZ;
        clonedInstance.ModelDelayZ = ModelDelayZ;
      }

      // The clone is returned without calling InitializeVM. Its values come from this instance's
      // properties, not from the model.
      return clonedInstance;
    }

    /// <summary>
    /// Only stores the reference; values load when InitializeVM is called. A null model makes
    /// IsZAxisDataExist false, but InitializeVM, UpdateData() and XmlData would then throw
    /// NullReferenceException.
    /// </summary>
    public ServoConfigurationVM(ServoConfiguration servoConfiguration)
    {
      servoConfigurationData = servoConfiguration;
    }

    /// <summary>
    /// The parameter shadows the field of the same name, so every assignment below targets the
    /// passed object, while IsZAxisDataExist still checks the wrapped model. Example: called from
    /// SaveCopyToDisk, the target is the fresh copy, and it gets Z values only if the wrapped model
    /// has ServoParametersZ.
    /// </summary>
    private void UpdateData(ServoConfiguration servoConfigurationData)
    {
      servoConfigurationData.ServoParametersX.AxisId = AxisIDX;
      servoConfigurationData.ServoParametersX.ServoRadiansPerVolt = CommandGainX;
      servoConfigurationData.ServoParametersX.AccelerationFF = AccelFFX;
      servoConfigurationData.ServoParametersX.BandwidthHZ = BandwidthHzX;
      servoConfigurationData.ServoParametersX.Damping = DampingX;
      servoConfigurationData.ServoParametersX.FilterTimeSec = FilterTimeSecX;
      servoConfigurationData.ServoParametersX.IntegratorBandwidthHZ = IntegratorBandWidthHzX;
      servoConfigurationData.ServoParametersX.MaxAcceleration = MaxAccelX;
      servoConfigurationData.ServoParametersX.MaxVelocity = MaxVelocityX;
      servoConfigurationData.ServoParametersX.PositionFF = PositionFFX;
      servoConfigurationData.ServoParametersX.VelocityFF = VelocityFFX;
      servoConfigurationData.ServoParametersX.DACFullScaleVolts = DAC_FullScaleVoltsX;
      servoConfigurationData.ServoParametersX.CurrentLoopPole1 = CurrentLoopPole1X;
      servoConfigurationData.ServoParametersX.CurrentLoopPole2 = CurrentLoopPole2X;
      servoConfigurationData.ServoParametersX.ResPole = ResPoleX;
      servoConfigurationData.ServoParametersX.Resistance = ResistanceX;
      servoConfigurationData.ServoParametersX.Inductance = InductanceX;
      servoConfigurationData.ServoParametersX.PidDelay = PID_DelayX;
      servoConfigurationData.ServoParametersX.TorqueConnst = TorqueConnstX;
      servoConfigurationData.ServoParametersX.Inertia = InertiaX;
      servoConfigurationData.ServoParametersX.LimiterType = LimiterTypeX;
      servoConfigurationData.ServoParametersX.CommandFilter.Type = CommandFilterTypeX;
      servoConfigurationData.ServoParametersX.CommandFilter.Frequency = CommandFilterFrequencyX;
      servoConfigurationData.ServoParametersX.CommandFilter.Decay = CommandFilterDecayX;
      servoConfigurationData.ServoParametersX.ModelDelay = ModelDelayX;

      // Y is written the same way as X, with each property mapped to its renamed model member.
      servoConfigurationData.ServoParametersY.AxisId = AxisIDY;
      servoConfigurationData.ServoParametersY.ServoRadiansPerVolt = CommandGainY;
      servoConfigurationData.ServoParametersY.AccelerationFF = AccelFFY;
      servoConfigurationData.ServoParametersY.BandwidthHZ = BandwidthHzY;
      servoConfigurationData.ServoParametersY.Damping = DampingY;
      servoConfigurationData.ServoParametersY.FilterTimeSec = FilterTimeSecY;
      servoConfigurationData.ServoParametersY.IntegratorBandwidthHZ = IntegratorBandWidthHzY;
      servoConfigurationData.ServoParametersY.MaxAcceleration = MaxAccelY;
      servoConfigurationData.ServoParametersY.MaxVelocity = MaxVelocityY;
      servoConfigurationData.ServoParametersY.PositionFF = PositionFFY;
      servoConfigurationData.ServoParametersY.VelocityFF = VelocityFFY;
      servoConfigurationData.ServoParametersY.DACFullScaleVolts = DAC_FullScaleVoltsY;
      servoConfigurationData.ServoParametersY.CurrentLoopPole1 = CurrentLoopPole1Y;
      servoConfigurationData.ServoParametersY.CurrentLoopPole2 = CurrentLoopPole2Y;
      servoConfigurationData.ServoParametersY.ResPole = ResPoleY;
      servoConfigurationData.ServoParametersY.Resistance = ResistanceY;
      servoConfigurationData.ServoParametersY.Inductance = InductanceY;
      servoConfigurationData.ServoParametersY.PidDelay = PID_DelayY;
      servoConfigurationData.ServoParametersY.TorqueConnst = TorqueConnstY;
      servoConfigurationData.ServoParametersY.Inertia = InertiaY;
      servoConfigurationData.ServoParametersY.LimiterType = LimiterTypeY;
      servoConfigurationData.ServoParametersY.CommandFilter.Type = CommandFilterTypeY;
      servoConfigurationData.ServoParametersY.CommandFilter.Frequency = CommandFilterFrequencyY;
      servoConfigurationData.ServoParametersY.CommandFilter.Decay = CommandFilterDecayY;
      servoConfigurationData.ServoParametersY.ModelDelay = ModelDelayY;

      // Decided by the wrapped model, not by the target. A target with its own Z parameters keeps
      // them untouched when the wrapped model has none.
      if (IsZAxisDataExist)
      {
        // Replaces the target's Z parameters with a new object on every write rather than updating
        // the existing one. Any ServoParameters member not assigned below reverts to the new
        // object's initial value, and any other holder of the old Z object no longer sees updates.
        // The CommandFilter lines below use this new object, so ServoParameters must create its
        // own CommandFilter.
        servoConfigurationData.ServoParametersZ = new ServoParameters() { AxisId = "Z" };
        servoConfigurationData.ServoParametersZ.AxisId = AxisIDZ;
        servoConfigurationData.ServoParametersZ.ServoRadiansPerVolt = CommandGainZ;
        servoConfigurationData.ServoParametersZ.AccelerationFF = AccelFFZ;
        servoConfigurationData.ServoParametersZ.BandwidthHZ = BandwidthHzZ;
        servoConfigurationData.ServoParametersZ.Damping = DampingZ;
        servoConfigurationData.ServoParametersZ.FilterTimeSec = FilterTimeSecZ;
        servoConfigurationData.ServoParametersZ.IntegratorBandwidthHZ = IntegratorBandWidthHzZ;
        servoConfigurationData.ServoParametersZ.MaxAcceleration = MaxAccelZ;
        servoConfigurationData.ServoParametersZ.MaxVelocity = MaxVelocityZ;
        servoConfigurationData.ServoParametersZ.PositionFF = PositionFFZ;
        servoConfigurationData.ServoParametersZ.VelocityFF = VelocityFFZ;
        servoConfigurationData.ServoParametersZ.DACFullScaleVolts = DAC_FullScaleVoltsZ;
        servoConfigurationData.ServoParametersZ.CurrentLoopPole1 = CurrentLoopPole1Z;
        servoConfigurationData.ServoParametersZ.CurrentLoopPole2 = CurrentLoopPole2Z;
        servoConfigurationData.ServoParametersZ.ResPole = ResPoleZ;
        servoConfigurationData.ServoParametersZ.Resistance = ResistanceZ;
        servoConfigurationData.ServoParametersZ.Inductance = InductanceZ;
        servoConfigurationData.ServoParametersZ.PidDelay = PID_DelayZ;
        servoConfigurationData.ServoParametersZ.TorqueConnst = TorqueConnstZ;
        servoConfigurationData.ServoParametersZ.Inertia = InertiaZ;
        servoConfigurationData.ServoParametersZ.LimiterType = LimiterTypeZ;
        servoConfigurationData.ServoParametersZ.CommandFilter.Type = CommandFilterTypeZ;
        servoConfigurationData.ServoParametersZ.CommandFilter.Frequency = CommandFilterFrequencyZ;
        servoConfigurationData.ServoParametersZ.CommandFilter.Decay = CommandFilterDecayZ;
        servoConfigurationData.ServoParametersZ.ModelDelay = ModelDelayZ;
      }
    }

    /// <summary>
    /// Static because the servo model serializes without the editor services' device type.
    /// Assigning InnerXml parses the string, so malformed output throws XmlException before the
    /// file write.
    /// </summary>
    private static void SaveToDisk(string fileName, ServoConfiguration savingServoConfiguration)
    { 
      var xmlDoc = new XmlDocument();
      xmlDoc.InnerXml = savingServoConfiguration.Serialize();
      TextFieldValidator.WriteXmlDocToFile(fileName, xmlDoc);
    }
  }
}
