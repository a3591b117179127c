/*
 * Carries the outcome of one stimulation code generation run as a value: the generated source and
 * header paths, the init and deinit function names, the root message, the status and the generated
 * stimulus variables. StimulationCodeGenerator builds it once through the constructor and returns
 * it as IStimulationCodeGenerationInformation. The private setters keep callers from reassigning
 * the properties, but the dictionary itself is passed by reference.
 */
namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal
{
    using System.Collections.Generic;

    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Entities.Simulations;

    /// <summary>
    /// Provides properties and methods with data for generating stimulation code.
    /// </summary>
    internal struct StimulationCodeGenerationInformation : IStimulationCodeGenerationInformation
    {
        /// <summary>
        /// Takes the source path before the header path, and both are strings, so swapped arguments
        /// would compile without error.
        /// </summary>
        public StimulationCodeGenerationInformation(
            string sourceFilePath,
            string headerFilePath,
            string initFunctionName,
            string deInitFunctionName,
            RawMessage message,
            GenerationStatus generationStatus,
            IDictionary<string, StimulusVariable> generatedStimulusVariables)
            : this()
        {
            // The chained this() zero-initializes every backing field first. C# requires this
            // before a struct constructor may call the auto-property setters below.
            this.HeaderFilePath = headerFilePath;
            this.SourceFilePath = sourceFilePath;
            this.InitFunctionName = initFunctionName;
            this.DeInitFunctionName = deInitFunctionName;
            this.Message = message;
            this.GenerationStatus = generationStatus;
            this.GeneratedStimulusVariables = generatedStimulusVariables;
        }

        /// <inheritdoc />
        public string SourceFilePath { get; private set; }

        /// <inheritdoc />
        public string HeaderFilePath { get; private set; }

        /// <inheritdoc />
        public string InitFunctionName { get; private set; }

        /// <inheritdoc />
        public string DeInitFunctionName { get; private set; }

        /// <inheritdoc />
        public RawMessage Message { get; private set; }

        /// <inheritdoc />
        public GenerationStatus GenerationStatus { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, StimulusVariable> GeneratedStimulusVariables { get; private set; }
    }
}
