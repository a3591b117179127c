/*
 * Produces a C header and source file that stimulate the stimulus variables of one VPU, and
 * reports the result as an IStimulationCodeGenerationInformation. Generate first stores paths and
 * the VPU in instance fields through Initialize. It then refreshes the RTE test point mappings
 * from a configuration file, picks the relevant variables, validates them, assigns their symbol
 * names and renders both files through templates. A failing step sets the status to Aborted, and
 * if the VPU has no stimulus variables or none are relevant, the status stays None.
 * CreateCodeGenerationInformation then turns status, messages and variables into the returned
 * value.
 */
namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Entities.EcuConfigurations;
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;
    using torneTec.SystemDesk.Entities.Simulations;
    using torneTec.SystemDesk.Entities.Simulations.Utilities;
    using torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Templates;
    using torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Utilities;
    using torneTec.SystemDesk.Components.StimulationCodeGenerator.Messages;
    using torneTec.SystemDesk.Components.StimulationCodeGenerator.Properties;

    /// <summary>
    /// Provides a set of methods to support the implementation of individual components in SystemDesk in the <see cref="N:torneTec.SystemDesk.Components.StimulationCodeGenerator" /> namespace.
    /// </summary>
    internal class StimulationCodeGenerator
    {
        /// <summary>
        /// Name of the source file.
        /// </summary>
        private string sourceFileName;

        /// <summary>
        /// Name of the header file.
        /// </summary>
        private string headerFileName;

        /// <summary>
        /// Path to the source file.
        /// </summary>
        private string sourceFilePath;

        /// <summary>
        /// Path to the header file to be generated.
        /// </summary>
        private string headerFilePath;

        /// <summary>
        /// Path to RTE test point configuration file.
        /// </summary>
        private string rteTestPointConfigFile;

        /// <summary>
        /// Path of the output folder.
        /// </summary>
        private string outputFolder;

        /// <summary>
        /// The VPC unit of a VEC.
        /// </summary>
        private Vpu vpu;

        /// <summary>
        /// Experiment object.
        /// </summary>
        private Experiment experiment;

        /// <summary>
        /// This method iniates the complete C code generation.
        /// </summary>
        /// <param name="actualVpu">VPC unit of a VEC.</param>
        /// <param name="fileName">The name of the generated files.</param>
        /// <param name="ecuConfigurationWorkingDir">The path to the ECU Configuration working directory</param>
        /// <param name="pathToTargetFolder">The path to the target folder</param>
        /// <returns>
        /// The <see cref="IStimulationCodeGenerationInformation" /> Object.
        /// </returns>
        public IStimulationCodeGenerationInformation Generate(Vpu actualVpu, string fileName, string ecuConfigurationWorkingDir, string pathToTargetFolder)
        {
            // Starts empty so that a run that never reaches GetRelevantStimulusVariables still
            // hands an empty dictionary to CreateCodeGenerationInformation.
            IDictionary<string, StimulusVariable> stimulusVariables = new Dictionary<string, StimulusVariable>();
            // Stays None when the VPU has no stimulus variables or none of them is relevant,
            // because only the branches below change it.
            GenerationStatus generationStatus = GenerationStatus.None;
            IList<RawMessage> codeGenerationMessages = new List<RawMessage>();
            // Must run first, since every later step reads the paths, vpu and experiment fields it
            // sets. These fields keep the previous call's values until they are overwritten here.
            Initialize(actualVpu, fileName, ecuConfigurationWorkingDir, pathToTargetFolder);
            var allStimulusVariables = StimulationCodeGeneratorHelper.GetStimulusVariablesOfVpu(this.vpu);
            // With no stimulus variables, nothing is read or written, and the result carries
            // status None with a null message.
            if (allStimulusVariables.Count > 0)
            {
                try
                {
                    // Looked up inside the try, so an exception from the lookup is reported as an
                    // unexpected error and does not escape Generate.
                    ModuleConfiguration moduleConfiguration = this.vpu.EcuConfiguration.GetModuleConfiguration(Resources.RteModuleConfiguration);

                    // Without the RTE test point configuration file in the working directory, the
                    // run aborts with a message about the module configuration and the VPU.
                    if (File.Exists(rteTestPointConfigFile))
                    {
                        // When the update fails, the generation is aborted with the update messages.
                        bool isSuccessful = StimulationCodeGeneratorHelper.UpdateRteTestPointMappings(rteTestPointConfigFile, this.vpu, moduleConfiguration, out codeGenerationMessages);

                        if (isSuccessful)
                        {
                            // Replaces the update messages with those from selecting the relevant
                            // variables. stimulusVariables is filled here and may end up empty.
                            codeGenerationMessages = StimulationCodeGeneratorHelper.GetRelevantStimulusVariables(allStimulusVariables, moduleConfiguration, out stimulusVariables);

                            // A single error among the selection messages aborts the run. Warnings
                            // and infos let it continue and end up under the success message.
                            if (codeGenerationMessages.Count(message => message.Severity == Severity.Error) == 0)
                            {
                                // With no relevant variables, no branch sets a status, so it stays
                                // None and CreateCodeGenerationInformation drops the collected
                                // messages.
                                if (stimulusVariables.Count > 0)
                                {
                                    IList<RawMessage> validationMessage;
                                    isSuccessful = StimulationCodeGeneratorHelper.ValidateRteTestPointMappings(stimulusVariables, moduleConfiguration, out validationMessage);
                                    // Union merges the validation messages into the list and
                                    // leaves out duplicates according to the messages' equality.
                                    codeGenerationMessages = codeGenerationMessages.Union(validationMessage).ToList();

                                    if (isSuccessful)
                                    {
                                        // Symbol names are set on the StimulusVariable objects
                                        // before rendering, because the templates receive these
                                        // objects. On abort, CreateCodeGenerationInformation sets
                                        // the names back to null.
                                        foreach (KeyValuePair<string, StimulusVariable> keyValuePair in stimulusVariables)
                                        {
                                            keyValuePair.Value.FactorVariableSymbolName = StimulationCodeGeneratorHelper.GetStimulusVariableFactorSymbolName(keyValuePair.Value);
                                            keyValuePair.Value.TargetSymbolName = StimulationCodeGeneratorHelper.GetStimulusVariableOffsetSymbolName(keyValuePair.Value);
                                        }

                                        // Both files go to outputFolder. WriteGeneratedCodeToFile
                                        // creates the folder if needed and overwrites existing
                                        // files.
                                        GenerateHeaderFile(stimulusVariables);
                                        GenerateSourceFile(stimulusVariables);
                                        // Set only after both writes return. A write exception
                                        // lands in the catch and yields Aborted instead.
                                        generationStatus = GenerationStatus.Success;
                                    }
                                    else
                                    {
                                        generationStatus = GenerationStatus.Aborted;
                                    }
                                }
                            }
                            else
                            {
                                generationStatus = GenerationStatus.Aborted;
                            }
                        }
                        else
                        {
                            generationStatus = GenerationStatus.Aborted;
                        }
                    }
                    else
                    {
                        generationStatus = GenerationStatus.Aborted;
                        // The message carries the names and encoded link info of both the module
                        // configuration and the VPU.
                        codeGenerationMessages.Add(new ErrorRteTestPointConfigurationFileDoesNotExistsMessage(moduleConfiguration.Name, MessageForwarder.EncodeParameterLinkInfo("entity", moduleConfiguration), this.vpu.Name, MessageForwarder.EncodeParameterLinkInfo("entity", this.vpu)));
                    }
                }
                catch (Exception exception)
                {
                    // Earlier warnings and infos are discarded, so the abort reports only the
                    // unexpected error, for example an InvalidCastException from the system cast
                    // in GenerateProlog.
                    codeGenerationMessages.Clear();
                    codeGenerationMessages.Add(new ErrorUnexpectedErrorOccurred(exception.Message));
                    generationStatus = GenerationStatus.Aborted;
                }
            }

            // Reached on every path that returns, including the None case, so the data type state
            // held by StimulusVariableExtension is cleared before the next run.
            StimulusVariableExtension.ClearDataTypes();
            return this.CreateCodeGenerationInformation(generationStatus, codeGenerationMessages, stimulusVariables);
        }

        /// <summary>
        /// Initializes the specified actual Vpu.
        /// </summary>
        /// <param name="actualVpu">The actual Vpu.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="ecuConfigurationWorkingDir">The ECU configuration working directory.</param>
        /// <param name="actualOutputFolder">The actual output folder.</param>
        private void Initialize(Vpu actualVpu, string fileName, string ecuConfigurationWorkingDir, string actualOutputFolder)
        {
            // Files go into the subfolder CodeGenerationTargetDir under the target folder. For
            // fileName N, the source is N followed by CodeFilePostfix and the header is N followed
            // by HeaderFilePostfix in that subfolder.
            this.outputFolder = Path.Combine(actualOutputFolder, Resources.CodeGenerationTargetDir);
            this.sourceFileName = string.Format("{0}{1}", fileName, Resources.CodeFilePostfix);
            this.headerFileName = string.Format("{0}{1}", fileName, Resources.HeaderFilePostfix);
            this.sourceFilePath = Path.Combine(this.outputFolder, this.sourceFileName);
            this.headerFilePath = Path.Combine(this.outputFolder, this.headerFileName);
            // The test point configuration file is looked for in the ECU configuration working
            // directory, not in the output folder.
            this.rteTestPointConfigFile = Path.Combine(ecuConfigurationWorkingDir, Resources.RteTestPointConfigurationFile);
            this.vpu = actualVpu;
            // experiment is read only by GenerateProlog, to get the owning system name.
            this.experiment = this.vpu.Experiment();
        }

        /// <summary>
        /// Adds the child messages.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="childs">The childs.</param>
        /// <returns>The parent RawMessage.</returns>
        private RawMessage AddChildMessages(RawMessage parent, IEnumerable<RawMessage> childs)
        {
            // Appends the children in enumeration order and returns the same parent, so the call
            // can be used inline.
            foreach (RawMessage child in childs)
            {
                parent.AddChild(child);
            }

            return parent;
        }

        /// <summary>
        /// Creates the code generation information.
        /// </summary>
        /// <param name="generationStatus">The generation status.</param>
        /// <param name="messages">The messages.</param>
        /// <param name="stimulusVariables">The stimulus variables.</param>
        /// <returns>The <see cref="IStimulationCodeGenerationInformation" /> Object.</returns>
        private IStimulationCodeGenerationInformation CreateCodeGenerationInformation(GenerationStatus generationStatus, ICollection<RawMessage> messages, IDictionary<string, StimulusVariable> stimulusVariables)
        {
            RawMessage rootMessage;
            IStimulationCodeGenerationInformation resultInfo = null;
            switch (generationStatus)
            {
                    // Status None returns empty paths and function names, a null message and an
                    // empty read-only dictionary.
                    case GenerationStatus.None:
                    resultInfo = new StimulationCodeGenerationInformation(string.Empty, string.Empty, string.Empty, string.Empty, null, generationStatus, new ReadOnlyDictionary<string, StimulusVariable>(new Dictionary<string, StimulusVariable>()));
                    break;
                case GenerationStatus.Aborted:
                    // Undoes the symbol names assigned in Generate, so variables from an aborted
                    // run keep no names that refer to files never written.
                    foreach (KeyValuePair<string, StimulusVariable> stimulusVariable in stimulusVariables)
                    {
                        stimulusVariable.Value.FactorVariableSymbolName = null;
                        stimulusVariable.Value.TargetSymbolName = null;
                    }

                    // Only errors are kept under the aborted message, so warnings and infos from
                    // earlier steps are dropped.
                    messages = messages.Where(message => message.Severity == Severity.Error).ToList();
                    rootMessage = this.AddChildMessages(new ErrorCodeGenerationAbortedMessage(), messages);
                    // An aborted result exposes an empty read-only dictionary, not the variables
                    // that were examined.
                    resultInfo = new StimulationCodeGenerationInformation(string.Empty, string.Empty, string.Empty, string.Empty, rootMessage, generationStatus, new ReadOnlyDictionary<string, StimulusVariable>(new Dictionary<string, StimulusVariable>()));
                    break;
                case GenerationStatus.Success:
                    // The success message receives the variable and message counts as invariant
                    // strings and lists the same messages as children. For example, 3 variables
                    // and 2 collected messages give "3" and "2".
                    rootMessage = this.AddChildMessages(new InfoCodeGenerationSuccessfulMessage(stimulusVariables.Values.Count.ToString(CultureInfo.InvariantCulture), messages.Count.ToString(CultureInfo.InvariantCulture)), messages);
                    // Only here are the real paths and the init and deinit function names from
                    // Resources returned, together with the dictionary used for generation.
                    resultInfo = new StimulationCodeGenerationInformation(this.sourceFilePath, this.headerFilePath, Resources.InitFunctionName, Resources.DeInitFunctionName, rootMessage, generationStatus, stimulusVariables);
                    break;
            }

            // Any status value other than these three leaves resultInfo null.
            return resultInfo;
        }

        /// <summary>
        /// Generates the prolog.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The <see cref="CCodeFilePrologTokens" />.</returns>
        private CCodeFilePrologTokens GenerateProlog(string fileName)
        {
            DateTime actualTime = DateTime.Now;

            // The owner system is cast to NamedEntity, which throws if it is not one.
            // MacroFileName replaces each Resources.Dot in the file name with
            // Resources.Underscore, wraps the result in Underscore on both sides and upper-cases
            // it using the current culture.
            return new CCodeFilePrologTokens
            {
                System = ((NamedEntity)this.experiment.OwnerSystemValue).Name,
                Ecu = StimulationCodeGeneratorHelper.GetEcuName(this.vpu),
                EcuConfiguration = this.vpu.EcuConfiguration.Name,
                FileName = fileName,
                MacroFileName = (Resources.Underscore + fileName.Replace(Resources.Dot, Resources.Underscore) + Resources.Underscore).ToUpper(),
                GenerationDate = actualTime.ToString(Resources.CodeGenerationDateFormat, CultureInfo.InvariantCulture),
                SystemDeskVersion = EnvironmentManager.ApplicationBuildVersion,
                Copyright = actualTime.ToString(Resources.CopyrightDateFormat, CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Generates the source file.
        /// </summary>
        /// <param name="stimulusVariables">The stimulus variables.</param>
        private void GenerateSourceFile(IDictionary<string, StimulusVariable> stimulusVariables)
        {
            // The source file's header list holds only the generated header's bare file name,
            // which is written to the same outputFolder.
            var templatesTokens = new CCodeFileTokens
            {
                Prolog = this.GenerateProlog(this.sourceFileName),
                HeaderFileNames = new List<string> { this.headerFileName },
                StimulusVariables = stimulusVariables,
                InitFunctionName = Resources.InitFunctionName,
                DeInitFunctionName = Resources.DeInitFunctionName
            };
            // TransformText renders the tokens into the full file text, which is then written in
            // one step.
            var template = new StimulationTemplateC(templatesTokens);
            this.WriteGeneratedCodeToFile(template.TransformText(), this.sourceFilePath);
        }

        /// <summary>
        /// Generates the header file.
        /// </summary>
        /// <param name="stimulusVariables">The stimulus variables.</param>
        private void GenerateHeaderFile(IDictionary<string, StimulusVariable> stimulusVariables)
        {
            // The header's list names only the RTE test point header file, unlike the source,
            // which names the generated header.
            var templatesTokens = new CCodeFileTokens
            {
                Prolog = this.GenerateProlog(this.headerFileName),
                HeaderFileNames = new List<string> { Resources.RteTestPointHeaderFile },
                StimulusVariables = stimulusVariables,
                InitFunctionName = Resources.InitFunctionName,
                DeInitFunctionName = Resources.DeInitFunctionName
            };
            // Uses the header template, while GenerateSourceFile uses StimulationTemplateC with
            // otherwise identical token fields.
            var template = new StimulationTemplateH(templatesTokens);
            this.WriteGeneratedCodeToFile(template.TransformText(), this.headerFilePath);
        }

        /// <summary>
        /// Writes the generated code to file.
        /// </summary>
        /// <param name="generatedCode">The generated code.</param>
        /// <param name="codeFilePath">The code file path.</param>
        private void WriteGeneratedCodeToFile(string generatedCode, string codeFilePath)
        {
            // GetDirectoryName returns null for a root path. In that case nothing is written and
            // no error is raised.
            string generatedFolder = Path.GetDirectoryName(codeFilePath);

            if (generatedFolder != null)
            {
                // CreateDirectory also creates missing parent folders, so writing into a new
                // target folder succeeds on the first run.
                if (Directory.Exists(generatedFolder) == false)
                {
                    Directory.CreateDirectory(generatedFolder);
                }

                // StreamWriter replaces any existing file and writes UTF-8. WriteLine adds a
                // trailing line break after the generated text.
                using (var streamWriter = new StreamWriter(codeFilePath))
                {
                    streamWriter.WriteLine(generatedCode);
                    streamWriter.Close();
                }
            }
        }
    }
}
