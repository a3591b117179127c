/*
 * Exposes stimulation code generation as a component part. One generator instance is created with
 * the part, and each request is passed to it with the fixed base file name from Resources.
 */
namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal
{
    using System;
    using torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Utilities;
    using torneTec.SystemDesk.Components.StimulationCodeGenerator.Properties;
    using torneTec.SystemDesk.ComponentFoundation;

    using torneTec.SystemDesk.Entities.Simulations;

    /// <summary>
    /// Component part that generates stimulation code for a VPU.
    /// </summary>
    public class StimulationCodeGeneratorPart : ComponentPartBase<StimulationCodeGeneratorComponent>, IStimulationCodeGenerator
    {
        /// <summary>
        /// The StimulationCodeGenerator.
        /// </summary>
        private readonly StimulationCodeGenerator stimulationCodeGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="StimulationCodeGeneratorPart"/> class.
        /// </summary>
        public StimulationCodeGeneratorPart()
        {
            // The single generator keeps per-run paths in fields, so every call through this part
            // reuses that instance and overwrites those fields.
            this.stimulationCodeGenerator = new StimulationCodeGenerator();
        }

        /// <inheritdoc />
        public IStimulationCodeGenerationInformation StartStimulationCodeGeneration(Vpu vpu, string ecuConfigurationWorkingDir, string pathToTargetFolder)
        {
            // Callers cannot choose the file name. Both generated files always use
            // Resources.CodeGenerationFileName as their base name.
            return this.stimulationCodeGenerator.Generate(vpu, Resources.CodeGenerationFileName, ecuConfigurationWorkingDir, pathToTargetFolder);
        }

        /// <inheritdoc />
        public bool HasStimulusVariablesDefined(Vpu vpu)
        {
            // Uses the same helper as the first check in Generate, so a false result means
            // generation would return status None.
            return StimulationCodeGeneratorHelper.GetStimulusVariablesOfVpu(vpu).Count > 0;
        }

        /// <inheritdoc />
        public string GetModifiedGuidOfStimulusVariable(StimulusVariable stimulusVariable, Guid guid)
        {
            // Passes the GUID to the variable's GetModifiedGuid and returns its string unchanged.
            return stimulusVariable.GetModifiedGuid(guid);
        }
    }
}
