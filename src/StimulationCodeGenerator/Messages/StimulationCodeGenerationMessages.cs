namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Messages
{
  using torneTec.SystemDesk.Components.StimulationCodeGenerator.Properties;
  using torneTec.SystemDesk.Core;

  /// <summary>
  /// Error message returned when the RTE test point configuration file does not exist.
  /// </summary>
  public class ErrorRteTestPointConfigurationFileDoesNotExistsMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorRteTestPointConfigurationFileDoesNotExistsMessage" /> class.
    /// </summary>
    /// <param name="moduleConfigurationName">module configuration name</param>
    /// <param name="linkInfoModuleConfiguration">module configuration link</param>
    /// <param name="vpuName">VPU name</param>
    /// <param name="linkInfoVpu">VPU link</param>
    public ErrorRteTestPointConfigurationFileDoesNotExistsMessage(string moduleConfigurationName, string linkInfoModuleConfiguration, string vpuName, string linkInfoVpu)
      : base(Severity.Error)
    {
      // The messages in this file continue the group of SystemDeskComponentMessages with the codes
      // 1016 to 1020, outside the range that file keeps to itself.
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1016;
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(moduleConfigurationName, linkInfoModuleConfiguration);
      this.AddParameter(vpuName, linkInfoVpu);
    }
  }

  /// <summary>
  /// Warning message returned when no signal generator is defined for a stimulus variable.
  /// </summary>
  public class WarnNoSignalGeneratorDefinedMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WarnNoSignalGeneratorDefinedMessage" /> class.
    /// </summary>
    /// <param name="stimulusVariable">name of stimulusVariable</param>
    /// <param name="linkInfoStimulusVariable">stimulusVariable link</param>
    public WarnNoSignalGeneratorDefinedMessage(string stimulusVariable, string linkInfoStimulusVariable)
      : base(Severity.Warning)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1017;
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(stimulusVariable, linkInfoStimulusVariable);
    }
  }

  /// <summary>
  /// Error message returned when the member of a stimulus variable is not of a scalar data type.
  /// </summary>
  public class ErrorNonScalarMemberDataTypeFoundMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorNonScalarMemberDataTypeFoundMessage" /> class.
    /// </summary>
    /// <param name="stimulusVariable">name of stimulusVariable</param>
    /// <param name="linkInfoStimulusVariable">stimulusVariable link</param>
    public ErrorNonScalarMemberDataTypeFoundMessage(string stimulusVariable, string linkInfoStimulusVariable)
      : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1018;
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(stimulusVariable, linkInfoStimulusVariable);
    }
  }

  /// <summary>
  /// Error message returned when several stimulus variables are defined for one element.
  /// </summary>
  public class ErrorSeveralStimulusVariablesDefinedMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorSeveralStimulusVariablesDefinedMessage" /> class.
    /// </summary>
    /// <param name="elementName">element Name</param>
    /// <param name="linkInfoElement">element link</param>
    public ErrorSeveralStimulusVariablesDefinedMessage(string elementName, string linkInfoElement)
      : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1019;
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(elementName, linkInfoElement);
    }
  }

  /// <summary>
  /// Error message returned when the validation of the RTE test point configuration failed.
  /// </summary>
  public class ErrorDuringValidationOfRteTestPointConfigurationMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorDuringValidationOfRteTestPointConfigurationMessage" /> class.
    /// </summary>
    /// <param name="rteConfigurationName">rte Configuration Name</param>
    /// <param name="linkInfoRteConfiguration">rte Configuration link</param>
    /// <param name="vpuName">VPU Name</param>
    /// <param name="linkInfoVpu">vpu link</param>
    public ErrorDuringValidationOfRteTestPointConfigurationMessage(string rteConfigurationName, string linkInfoRteConfiguration, string vpuName, string linkInfoVpu)
      : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1020;
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(rteConfigurationName, linkInfoRteConfiguration);
      this.AddParameter(vpuName, linkInfoVpu);
    }
  }
}
