using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using torneTec.SystemDesk.Components.StimulationCodeGenerator.Messages;
using torneTec.SystemDesk.Components.StimulationCodeGenerator.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EntityFoundation.Collections;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
using torneTec.SystemDesk.Entities.Simulations;
using torneTec.SystemDesk.Entities.Simulations.Utilities;
using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;
using torneTec.SystemDesk.Entities.SoftwareSystems.InterfaceElements;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Entities.SystemIO;

namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Utilities
{
  /// <summary>
  /// Static helper shared by the stimulation code generator. The test-point mapping list it holds
  /// is process-wide state, so every caller reads the result of the most recent
  /// UpdateRteTestPointMappings call.
  /// </summary>
  internal static class StimulationCodeGeneratorHelper
  {
    /// <summary>
    /// Filled only by UpdateRteTestPointMappings and handed out by reference from
    /// GetRteTestPointMappings. Clearing it on the next update also changes any list a caller kept
    /// from earlier.
    /// </summary>
    private static readonly IList<RteTestPointMapping> RteTestPointMappings = new List<RteTestPointMapping>();

    /// <summary>
    /// Gets the STIMULATION variables that use signal generators and are mapped to runnables.
    /// </summary>
    /// <param name="stimulusVariablesOfVpu">The stimulus variables of the selected ViCECU.</param>
    /// <param name="rteConfiguration">The RTE configuration.</param>
    /// <param name="stimulusVariables">The dictionary containing (GUID, StimulusVariable) pairs.</param>
    /// <returns>A list of warning and error messages.</returns>
    internal static IList<RawMessage> GetRelevantStimulusVariables(IList<StimulusVariable> stimulusVariablesOfVpu, ModuleConfiguration rteConfiguration, out IDictionary<string, StimulusVariable> stimulusVariables)
    {
      IList<RawMessage> messages = new List<RawMessage>();
      stimulusVariables = new Dictionary<string, StimulusVariable>();

      DataTypeValue dataType;
      DataTypeValue dataTypeOfComplexTypeMember;
      int? stimulusVariableArrayDimension;

      // Each variable is handled on its own and every problem found becomes a message, so one bad
      // variable does not stop the rest from being collected.
      foreach (var stimulusVariable in stimulusVariablesOfVpu)
      {
        // Reset on every pass, because the check after the data-type block tells whether the
        // complex-member path already registered this variable. A value left over from the
        // previous variable would skip registration.
        dataTypeOfComplexTypeMember = null;
        // If TryGetDataType fails, dataType is left as the out value it set, and the plain path
        // below still runs with it.
        if (stimulusVariable.TryGetDataType(out dataType))
        {
          if (stimulusVariable.SignalGenerator == null)
          {
            messages.Add(new WarnNoSignalGeneratorDefinedMessage(stimulusVariable.Name, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable)));
          }

          if (dataType != null)
          {
            stimulusVariableArrayDimension = GetArrayWidth(stimulusVariable);
            // A variable is handled as complex when its type is a struct or when GetArrayWidth
            // reports a positive width. A null width compares as false, so that alone never takes
            // this branch.
            if (dataType.BaseType == BaseTypeEnum.Struct || stimulusVariableArrayDimension > 0)
            {
              if (stimulusVariable.TryGetDataTypeOfComplexTypeMember(out dataTypeOfComplexTypeMember))
              {
                try
                {
                  // The missing-member and non-scalar errors are only reported. The symbol type is
                  // still set and the variable is still added under the member's id.
                  if (stimulusVariable.ComplexTypeMemberName.Equals(string.Empty, StringComparison.InvariantCulture))
                  {
                    messages.Add(new ErrorNoComplexMemberDefinedMessage(stimulusVariable.Name, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable)));
                  }
                  else if (dataTypeOfComplexTypeMember.BaseType == BaseTypeEnum.Array)
                  {
                    messages.Add(new ErrorNonScalarMemberDataTypeFoundMessage(stimulusVariable.Name, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable)));
                  }

                  // The symbol type is keyed by the variable's own modified id, but the dictionary
                  // entry is keyed by the member type's modified id. Two variables that resolve to
                  // the same member type therefore clash on the same key.
                  stimulusVariable.SetSymbolDataType(stimulusVariable.GetModifiedGuid(stimulusVariable.Id), dataTypeOfComplexTypeMember);
                  // Dictionary.Add throws ArgumentException on a duplicate key. That exception is
                  // what turns a repeated key into the "several stimulus variables" error.
                  stimulusVariables.Add(stimulusVariable.GetModifiedGuid(dataTypeOfComplexTypeMember.Id), stimulusVariable);
                }
                catch (ArgumentException)
                {
                  var message = new ErrorSeveralStimulusVariablesDefinedMessage(stimulusVariable.SwaElement.QualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable.SwaElement));
                  // Several variables can share one SWA element, so the duplicate error is added
                  // only once per distinct error text.
                  AddErrorMessageIfNotExists(message, messages);
                }
              }
              else
              {
                messages.Add(new ErrorNoComplexMemberDefinedMessage(stimulusVariable.Name, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable)));
              }
            }
          }
        }

        // Runs for every variable the complex-member path did not register, including those with
        // an undefined data type. Such a variable is reported and still added with a null symbol
        // type.
        if (dataTypeOfComplexTypeMember == null)
        {
          if (dataType == null)
          {
            messages.Add(new ErrorDataTypeOfStimulusVariableIsNotDefinedMessage(stimulusVariable.Name, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable)));
          }

          try
          {
            stimulusVariable.SetSymbolDataType(stimulusVariable.GetModifiedGuid(stimulusVariable.Id), dataType);
            // The key here is the SWA element's modified id. Two variables on the same element
            // collide, and the catch below reports it.
            stimulusVariables.Add(stimulusVariable.GetModifiedGuid(stimulusVariable.SwaElement.Id), stimulusVariable);
          }
          catch (ArgumentException)
          {
            var message = new ErrorSeveralStimulusVariablesDefinedMessage(stimulusVariable.SwaElement.QualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable.SwaElement));
            AddErrorMessageIfNotExists(message, messages);
          }
        }
      }

      return messages;
    }

    /// <summary>
    /// Gets the array width of an BaseElement.
    /// </summary>
    /// <param name="baseElement">The base element.</param>
    /// <returns>The array dimension.</returns>
    internal static int? GetArrayWidth(IBaseElement baseElement)
    {
      int? arrayWidth = null;

      // For a stimulus variable, its own data type is tried first. If that gives no width, the
      // lookup falls back to the SWA element it points to.
      if (baseElement is StimulusVariable stimulusVariable)
      {
        baseElement = stimulusVariable.SwaElement;

        if (stimulusVariable.TryGetDataType(out DataTypeValue dataTypeValue))
        {
          if (dataTypeValue.CheckGetArrayWidth())
          {
            arrayWidth = dataTypeValue.ArrayWidth;
          }
        }
      }

      // Null means no width has been found yet. An element of any other type, or one whose width
      // check fails, leaves the result null rather than zero.
      if (arrayWidth == null)
      {
        if (baseElement is DataElementValue dataElementValue)
        {
          if (dataElementValue.CheckGetArrayWidth())
          {
            arrayWidth = dataElementValue.ArrayWidth;
          }
        }
        else if (baseElement is OperationArgumentValue operationArgumentValue)
        {
          if (operationArgumentValue.CheckGetArrayWidth())
          {
            arrayWidth = operationArgumentValue.ArrayWidth;
          }
        }
        else if (baseElement is DataTypeValue dataTypeValue)
        {
          if (dataTypeValue.CheckGetArrayWidth())
          {
            arrayWidth = dataTypeValue.ArrayWidth;
          }
        }
      }

      return arrayWidth;
    }

    /// <summary>
    /// Gets the stimulus variables of the ViCECUs assigned to the VPU.
    /// </summary>
    /// <param name="vpu">The VPU.</param>
    /// <returns>A list of stimulus variables assigned to the selected ViCECU.</returns>
    internal static IList<StimulusVariable> GetStimulusVariablesOfVpu(Vpu vpu)
    {
      var experiment = vpu.Experiment();
      // Gathers the variables from every simulation's folders that belong to this VPU. Variables
      // without an SWA element or VPU are skipped, as are those whose element is neither a data
      // element nor an operation argument.
      var stimulusVariablesOfSelectedViCECUs = experiment.Simulations.SelectMany(simulation => simulation.VariablesFolders).SelectMany(variableFolder => variableFolder.StimulusVariables).Where(stimulusVariable => stimulusVariable.SwaElement != null && stimulusVariable.Vpu != null &&
                                                                                                                                                                                                                     vpu.Id == stimulusVariable.Vpu.Id &&
                                                                                                                                                                                                                     (stimulusVariable.SwaElement is DataElementValue || stimulusVariable.SwaElement is OperationArgumentValue)).ToList();

      // Folders directly under the experiment are added after the simulation folders with the same
      // filter. The same variable can appear twice only if it sits in both places.
      stimulusVariablesOfSelectedViCECUs.AddRange(experiment.VariablesFolders.SelectMany(variableFolder => variableFolder.StimulusVariables).Where(stimulusVariable => stimulusVariable.SwaElement != null && stimulusVariable.Vpu != null &&
                                                                                                                                                                       vpu.Id == stimulusVariable.Vpu.Id &&
                                                                                                                                                                       (stimulusVariable.SwaElement is DataElementValue || stimulusVariable.SwaElement is OperationArgumentValue)));

      return stimulusVariablesOfSelectedViCECUs;
    }

    /// <summary>
    /// Gets the valueElement of the stimulus variable.
    /// </summary>
    /// <param name="stimulusVariable">The stimulus variable.</param>
    /// <returns>The value element as string.</returns>
    internal static string GetValueElementName(StimulusVariable stimulusVariable)
    {
      // An empty string is returned when the SWA element is not a ValueElement, so the identifier
      // then ends in a trailing separator.
      var elementName = string.Empty;

      if (stimulusVariable.SwaElement is ValueElement valueElement)
      {
        elementName = valueElement.Name;
      }

      return elementName;
    }

    /// <summary>
    /// Gets the STIMULATION variable identifier.
    /// </summary>
    /// <param name="stimulusVariable">The stimulus variable.</param>
    /// <returns>The STIMULATION variable identifier.</returns>
    internal static string GetStimulusVariableIdentifier(StimulusVariable stimulusVariable)
    {
      // The identifier is built as SWC, port value and value element joined by
      // Resources.Underscore. If the SWC or element name is empty, that slot stays empty but its
      // separator remains.
      var variableName = string.Format("{0}{1}{2}{3}{4}",
                                       GetAtomicSwcName(stimulusVariable),
                     Resources.Underscore,
                                       GetPortValueName(stimulusVariable),
                                       Resources.Underscore,
                                       GetValueElementName(stimulusVariable));

      if (stimulusVariable.ComplexTypeMemberName.Equals(string.Empty, StringComparison.InvariantCulture) == false)
      {
        // Dots in a member path become separators, so a nested member name turns into part of a
        // flat C identifier.
        variableName += string.Format("{0}{1}", Resources.Underscore, stimulusVariable.ComplexTypeMemberName.Replace(Resources.Dot, Resources.Underscore));

        // Only the first open bracket is used to decide what replaces every open bracket. If the
        // character before it is already the separator, brackets are dropped; otherwise each
        // bracket becomes a separator.
        var index = variableName.IndexOf(Resources.SquareBracketOpen, StringComparison.InvariantCulture);

        if (index != -1)
        {
          // index - 1 is valid here, because the appended text starts with the separator, so a
          // bracket can never sit at position 0.
          variableName = variableName.Replace(
            Resources.SquareBracketOpen, variableName[index - 1].ToString(CultureInfo.InvariantCulture).Equals(Resources.Underscore, StringComparison.InvariantCulture) ? string.Empty : Resources.Underscore);
          variableName = variableName.Replace(Resources.SquareBracketClose, string.Empty);
        }
      }

      return variableName;
    }

    /// <summary>
    /// Gets the STIMULATION variable factor symbol name.
    /// </summary>
    /// <param name="stimulusVariable">The variable.</param>
    /// <returns>The STIMULATION variable factor symbol name.</returns>
    internal static string GetStimulusVariableFactorSymbolName(StimulusVariable stimulusVariable)
    {
      return string.Format(
                           "{0}{1}{2}{3}{4}",
                           Resources.StimulusVariablePrefix,
                           Resources.Underscore,
                           Resources.FactorSymbolName,
                           Resources.Underscore,
                           GetStimulusVariableIdentifier(stimulusVariable));
    }

    /// <summary>
    /// Gets the STIMULATION variable offset symbol name.
    /// </summary>
    /// <param name="stimulusVariable">The variable.</param>
    /// <returns>The STIMULATION variable offset symbol name.</returns>
    internal static string GetStimulusVariableOffsetSymbolName(StimulusVariable stimulusVariable)
    {
      return string.Format(
                           "{0}{1}{2}{3}{4}",
                           Resources.StimulusVariablePrefix,
                           Resources.Underscore,
                           Resources.OffsetSymbolName,
                           Resources.Underscore,
                           GetStimulusVariableIdentifier(stimulusVariable));
    }

    /// <summary>
    /// Gets the name of the atomic SWC the stimulus variable is located in.
    /// </summary>
    /// <param name="stimulusVariable">The stimulus variable.</param>
    /// <returns>The name of the atomic SWC.</returns>
    internal static string GetAtomicSwcName(StimulusVariable stimulusVariable)
    {
      // Empty when the SWA element has no atomic software component owner, which leaves the
      // identifier starting with a separator.
      var atomicSoftwareComponentValue = BaseElement.GetFirstOwnerOfType<AtomicSoftwareComponentValue>(stimulusVariable.SwaElement);
      var name = string.Empty;

      if (atomicSoftwareComponentValue != null)
      {
        name = atomicSoftwareComponentValue.Name;
      }

      return name;
    }

    /// <summary>
    /// Gets the name of the port value the stimulus variable is located in.
    /// </summary>
    /// <param name="stimulusVariable">The stimulus variable.</param>
    /// <returns>The name of the port value.</returns>
    internal static string GetPortValueName(StimulusVariable stimulusVariable)
    {
      var portValue = BaseElement.GetFirstOwnerOfType<PortValue>(stimulusVariable.SwaElement);
      var name = string.Empty;

      if (portValue != null)
      {
        name = portValue.Name;
      }

      return name;
    }

    /// <summary>
    /// Gets the name of the ECU instance the ECU configuration of the VPU belongs to.
    /// </summary>
    /// <param name="vpu">The VPU.</param>
    /// <returns>The name of the ECU instance.</returns>
    internal static string GetEcuName(Vpu vpu)
    {
      var ecuInstance = BaseElement.GetFirstOwnerOfType<EcuInstance>(vpu.EcuConfiguration);
      var name = string.Empty;

      if (ecuInstance != null)
      {
        name = ecuInstance.Name;
      }

      return name;
    }

    /// <summary>
    /// Updates the RTE test point mapping.
    /// </summary>
    /// <param name="rteTpConfigFile">The RTE test point file.</param>
    /// <param name="vpu">The VPU.</param>
    /// <param name="rteConfiguration">The RTE configuration.</param>
    /// <param name="messages">The list of messages.</param>
    /// <returns>False if an error occured, true if not.</returns>
    internal static bool UpdateRteTestPointMappings(string rteTpConfigFile, Vpu vpu, ModuleConfiguration rteConfiguration, out IList<RawMessage> messages)
    {
      // Cleared before the file is read, so if reading or parsing throws, the list stays empty
      // instead of keeping old mappings.
      RteTestPointMappings.Clear();
      messages = new List<RawMessage>();
      XDocument xmlDocument;
      // DTDs are ignored and no resolver is set, so a DOCTYPE or external reference in the mapping
      // file is not fetched while it is read. Load errors propagate to the caller.
      var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
      using (var reader = XmlReader.Create(rteTpConfigFile, readerSettings))
      {
        xmlDocument = XDocument.Load(reader);
      }

      var isValid = true;
      
      // isValid is never set to false before this check, so only the true branch runs and the
      // method always returns true.
      if (isValid)
      {
        if (xmlDocument.Root != null)
        {
          // Every mapping node anywhere in the document is read, at any depth under the root.
          var rteMappingNodes = xmlDocument.Root.Descendants(Resources.RteMappingNode);
          foreach (var rteMappingNode in rteMappingNodes)
          {
            var result = new RteTestPointMapping();
            var tpKindAttributeStatus = false;
            // Attributes are read in document order. Any attribute placed after a matching kind
            // attribute is never read.
            foreach (var attribute in rteMappingNode.Attributes())
            {
              if (Resources.TpServiceAttribute == attribute.Name)
              {
                result.TestPointServiceIdentifier = attribute.Value.Trim();
              }
              else if (Resources.TpKindAttribute == attribute.Name)
              {
                // A kind value that does not match is skipped, and the rest of the attributes are
                // still read.
                if (attribute.Value.Trim().Equals(Resources.TpKindAttributeStatusValue, StringComparison.InvariantCulture) == false)
                {
                  continue;
                }

                tpKindAttributeStatus = true;
                // A matching kind excludes the whole node, so the rest of its attributes need not
                // be read.
                break;
              }
              else if (Resources.TpIdAttribute == attribute.Name)
              {
                // The id is parsed as hexadecimal. A malformed or out-of-range value throws and
                // ends the whole update, leaving the list partly filled.
                result.TestPointIdentifier = Convert.ToUInt32(attribute.Value.Trim(), 16);
              }
              else if (Resources.TpSdAttribute == attribute.Name)
              {
                result.QualifiedName = attribute.Value.Trim();
              }
              else if (Resources.AbbreviationAttribute == attribute.Name)
              {
                result.Abbreviation = attribute.Value.Trim();
              }
            }

            // Nodes without a matching kind attribute are kept, including those that lack some
            // attributes. Their missing fields stay at the mapping's defaults.
            if (tpKindAttributeStatus == false)
            {
              RteTestPointMappings.Add(result);
            }
          }
        }
      }
      else
      {
        messages.Add(new ErrorDuringValidationOfRteTestPointConfigurationMessage(
                       rteConfiguration.Name, MessageForwarder.EncodeParameterLinkInfo("entity", rteConfiguration), vpu.Name, MessageForwarder.EncodeParameterLinkInfo("entity", vpu)));
      }

      return isValid;
    }

    /// <summary>
    /// Returns the rte test point mappings.
    /// </summary>
    /// <returns>A list of rte test point mappings.</returns>
    internal static IList<RteTestPointMapping> GetRteTestPointMappings()
    {
      return RteTestPointMappings;
    }

    /// <summary>
    /// Validates the RTE test point mappings.
    /// </summary>
    /// <param name="stimulusVariables">The STIMULATION variables.</param>
    /// <param name="rteConfiguration">The RTE configuration.</param>
    /// <param name="messages">A list of messages.</param>
    /// <returns>True if successful, false if error occured.</returns>
    internal static bool ValidateRteTestPointMappings(IEnumerable<KeyValuePair<string, StimulusVariable>> stimulusVariables, ModuleConfiguration rteConfiguration, out IList<RawMessage> messages)
    {
      var successful = true;
      messages = new List<RawMessage>();

      // Each variable needs at least one test-point mapping for its SWA element. A mapping that
      // has a service identifier is reported as a test service already defined.
      foreach (var stimulusVariable in stimulusVariables)
      {
        var rteTestPointMappingsOfSwaElement = stimulusVariable.Value.GetRteTestPointMappingsOfSwaElement();

        if (rteTestPointMappingsOfSwaElement.Count == 0)
        {
          messages.Add(new ErrorNoRteTestPointMappingFoundMessage(
                         stimulusVariable.Value.SwaElement.QualifiedName,
                         MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable.Value.SwaElement),
                         stimulusVariable.Value.Name,
                         MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable.Value),
                         rteConfiguration.Name,
                         MessageForwarder.EncodeParameterLinkInfo("entity", rteConfiguration),
                         stimulusVariable.Value.Vpu.Name,
                         MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable.Value.Vpu)));
        }
        else
        {
          foreach (var rteTestPointMapping in rteTestPointMappingsOfSwaElement.Where(
            rteTestPointMapping => rteTestPointMapping.TestPointServiceIdentifier.Equals(string.Empty, StringComparison.InvariantCulture) == false))
          {
            // Only a DataElementValue has accessing runnables; an operation argument is reported
            // without a runnable.
            var dataElementRunnable = stimulusVariable.Value.SwaElement is DataElementValue dataElementValue ? GetAccessingRunnable(dataElementValue, rteTestPointMapping) : null;

            if (dataElementRunnable == null)
            {
              messages.Add(new ErrorRteTestServiceAlreadyDefinedMessage(
                             stimulusVariable.Value.SwaElement.QualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable.Value.SwaElement)));
            }
            else
            {
              messages.Add(new ErrorRteTestServiceAlreadyDefinedRunnableMessage(
                             stimulusVariable.Value.SwaElement.QualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", stimulusVariable.Value.SwaElement), dataElementRunnable.Name, MessageForwarder.EncodeParameterLinkInfo("entity", dataElementRunnable)));
            }
          }
        }

        // messages accumulates across variables, so once any error is added, the result is false
        // for every later iteration as well.
        if (messages.Count > 0)
        {
          successful = false;
        }
      }

      return successful;
    }

    /// <summary>
    /// Gets the accessing runnable.
    /// </summary>
    /// <param name="dataElementValue">The data element value.</param>
    /// <param name="rteTestPointMapping">The RTE test point mapping.</param>
    /// <returns>The runnable value.</returns>
    private static RunnableValue GetAccessingRunnable(DataElementValue dataElementValue, RteTestPointMapping rteTestPointMapping)
    {
      RunnableValue runnableValue = null;

      // Matches by substring of the mapping's abbreviation. When several runnables match, the last
      // one enumerated wins; when none match, the result is null.
      foreach (var accessingRunnable in dataElementValue.AccessingRunnables.Where(runnable => rteTestPointMapping.Abbreviation.Contains(runnable.Name)))
      {
        runnableValue = accessingRunnable;
      }

      return runnableValue;
    }

    /// <summary>
    /// Adds the error message if there is no other error message similar to the particular error message.
    /// </summary>
    /// <param name="rawMessage">The error message.</param>
    /// <param name="messages">The list of existing messages.</param>
    private static void AddErrorMessageIfNotExists(RawMessage rawMessage, IList<RawMessage> messages)
    {
      var messageText = MessageForwarder.GetMessageText(rawMessage);
      // Only earlier messages of Error severity are compared, and the comparison uses the rendered
      // text. Two errors with the same wording count as the same error even if they link to
      // different entities.
      var messageExist = messages.Where(existingMessage => existingMessage.Severity == Severity.Error).Any(existingMessage => MessageForwarder.GetMessageText(existingMessage).Equals(messageText, StringComparison.InvariantCulture));

      if (messageExist == false)
      {
        messages.Add(rawMessage);
      }
    }
  }
}
