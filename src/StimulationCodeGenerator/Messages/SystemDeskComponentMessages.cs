namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Messages
{
  using torneTec.SystemDesk.Components.StimulationCodeGenerator.Properties;
  using torneTec.SystemDesk.Core;

  /// <summary>
  /// Error message returned when the dataType of a stimulus variable is not defined.
  /// </summary>
  public class ErrorDataTypeOfStimulusVariableIsNotDefinedMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorDataTypeOfStimulusVariableIsNotDefinedMessage" /> class.
    /// </summary>
    /// <param name="stimulusVariable">name of stimulusVariable</param>
    /// <param name="linkInfoStimulusVariable">stimulusVariable link</param>
    public ErrorDataTypeOfStimulusVariableIsNotDefinedMessage(string stimulusVariable, string linkInfoStimulusVariable)
      : base(Severity.Error)
    {
      // Every message in this file uses main module 98 and sub-module 300, with message codes
      // running from 1007 to 1015 in the order the classes appear. A new message in this group
      // should take a code outside that range so that the module, sub-module and code together
      // stay distinct.
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      // Code 1007 belongs to an undefined data type. Code 1015 also takes a stimulus variable name
      // and link but reports a missing complex member, so the two codes must stay distinct even
      // though both messages carry the same parameters.
      this.MessageCode = 1007;
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(stimulusVariable, linkInfoStimulusVariable);
    }
  }

  /// <summary>
  /// Error message returned when there is no RteTestPointMapping found.
  /// </summary>
  public class ErrorNoRteTestPointMappingFoundMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorNoRteTestPointMappingFoundMessage" /> class.
    /// </summary>
    /// <param name="elementName">element Name</param>
    /// <param name="linkInfoElement">element link</param>
    /// <param name="stimulusVariableName">stimulus Variable Name</param>
    /// <param name="linkInfoStimulusVariable">stimulus Variable link</param>
    /// <param name="rteConfigurationName">rte Configuration Name</param>
    /// <param name="linkInfoRteConfiguration">rte Configuration link</param>
    /// <param name="vpuName">VPU Name</param>
    /// <param name="linkInfoVpu">vpu link</param>
    public ErrorNoRteTestPointMappingFoundMessage(string elementName, string linkInfoElement, string stimulusVariableName, string linkInfoStimulusVariable, string rteConfigurationName, string linkInfoRteConfiguration, string vpuName, string linkInfoVpu)
      : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      // The four pairs are added in a fixed order: element, stimulus variable, RTE configuration,
      // then VPU. Each name travels with its own link, so a name and link must not be swapped or
      // split across calls, and reordering these calls changes which position each pair takes.
      this.MessageCode = 1008;
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(elementName, linkInfoElement);
      this.AddParameter(stimulusVariableName, linkInfoStimulusVariable);
      this.AddParameter(rteConfigurationName, linkInfoRteConfiguration);
      this.AddParameter(vpuName, linkInfoVpu);
    }
  }

  /// <summary>
  /// Error message returned when CodeGeneration was aborted.
  /// </summary>
  public class ErrorCodeGenerationAbortedMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorCodeGenerationAbortedMessage" /> class.
    /// </summary>
    public ErrorCodeGenerationAbortedMessage()
      : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      // This message carries no parameters, yet it keeps the link dialog format used across the
      // group, so every message here shares one format.
      this.MessageCode = 1009;
      this.DialogFormat = DialogFormat.Link;
    }
  }

  /// <summary>
  /// Warning message returned when code generation was skipped.
  /// </summary>
  public class WarnCodeGenerationSkippedMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WarnCodeGenerationSkippedMessage" /> class.
    /// </summary>
    public WarnCodeGenerationSkippedMessage()
      : base(Severity.Warning)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      // Only this message is raised with warning severity, so a skipped run is reported apart from
      // the errors that abort one.
      this.MessageCode = 1010;
      this.DialogFormat = DialogFormat.Link;
    }
  }

  /// <summary>
  /// Info message returned if code generation was successful.
  /// </summary>
  public class InfoCodeGenerationSuccessfulMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="InfoCodeGenerationSuccessfulMessage" /> class.
    /// </summary>
    /// <param name="generatedStimulusVariablesCount">number of generated Stimulus Variables</param>
    /// <param name="warningCount">warning Count</param>
    public InfoCodeGenerationSuccessfulMessage(string generatedStimulusVariablesCount, string warningCount)
      : base(Severity.Info)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1011;
      this.DialogFormat = DialogFormat.Link;
      // Both counts arrive as strings, so the caller formats the numbers before passing them.
      // Generated stimulus variables come first and the warning count second, for example "12" and
      // "3".
      this.AddParameter(generatedStimulusVariablesCount);
      this.AddParameter(warningCount);
    }
  }

  /// <summary>
  /// errorRteTestServiceAlreadyDefined message
  /// </summary>
  public class ErrorRteTestServiceAlreadyDefinedMessage : RawMessage
  {
    /// <summary>
    /// Error message if already defined
    /// </summary>
    /// <param name="elementName">element Name</param>
    /// <param name="linkInfoElement">element link</param>
    public ErrorRteTestServiceAlreadyDefinedMessage(string elementName, string linkInfoElement)
      : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      // Code 1012 reports the duplicate on the element alone. Code 1013 covers the same case when
      // a runnable is also named.
      this.MessageCode = 1012;
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(elementName, linkInfoElement);
    }
  }

  /// <summary>
  /// errorRteTestServiceAlreadyDefinedRunnable message
  /// </summary>
  public class ErrorRteTestServiceAlreadyDefinedRunnableMessage : RawMessage
  {
    /// <summary>
    /// Error message if runnable is already defined
    /// </summary>
    /// <param name="elementName">element name</param>
    /// <param name="linkInfoElement">element link</param>
    /// <param name="runnableName">runnable name</param>
    /// <param name="linkInfoRunnableName">runnable link</param>
    public ErrorRteTestServiceAlreadyDefinedRunnableMessage(string elementName, string linkInfoElement, string runnableName, string linkInfoRunnableName)
      : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1013;
      this.DialogFormat = DialogFormat.Link;
      // The element pair comes before the runnable pair. Each name is passed together with its
      // link.
      this.AddParameter(elementName, linkInfoElement);
      this.AddParameter(runnableName, linkInfoRunnableName);
    }
  }

  /// <summary>
  /// Error message returned when an unexpected error occurred.
  /// </summary>
  public class ErrorUnexpectedErrorOccurred : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorUnexpectedErrorOccurred" /> class.
    /// </summary>
    /// <param name="exceptionText">The text of the Exception.</param>
    public ErrorUnexpectedErrorOccurred(string exceptionText)
      : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1014;
      this.DialogFormat = DialogFormat.Link;
      // Only the exception text is passed here, with no link, because an unexpected error has no
      // model element to point to.
      this.AddParameter(exceptionText);
    }
  }

  /// <summary>
  /// Error message returned when the NoComplexMemberDefined.
  /// </summary>
  public class ErrorNoComplexMemberDefinedMessage : RawMessage
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorNoComplexMemberDefinedMessage" /> class.
    /// </summary>
    /// <param name="stimulusVariable">Name of the StimulusVariable</param>
    /// <param name="linkInfoStimulusVariable">Link to the StimulusVariable</param>
    public ErrorNoComplexMemberDefinedMessage(string stimulusVariable, string linkInfoStimulusVariable)
       : base(Severity.Error)
    {
      this.ModuleName = Resources.ComponentName;
      this.MainModuleNumber = 98;
      this.SubModuleNumber = 300;
      this.MessageCode = 1015;
      // The dialog format is set before the stimulus variable name and its link are added, which
      // matches the order used by every other message in this file.
      this.DialogFormat = DialogFormat.Link;
      this.AddParameter(stimulusVariable, linkInfoStimulusVariable);
    }
  }
}
