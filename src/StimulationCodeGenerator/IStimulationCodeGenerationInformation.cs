namespace torneTec.SystemDesk.Components.StimulationCodeGenerator
{
    using System.Collections.Generic;

    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Entities.Simulations;

    /// <summary>
    /// The result of a stimulation code generation.
    /// </summary>
    public interface IStimulationCodeGenerationInformation
    {
        /// <summary>
        /// Gets the path of the generated source file.
        /// </summary>
        string SourceFilePath { get; }

        /// <summary>
        /// Gets the path of the generated header file.
        /// </summary>
        string HeaderFilePath { get; }

        /// <summary>
        /// Gets the name of the generated init function.
        /// </summary>
        string InitFunctionName { get; }

        /// <summary>
        /// Gets the name of the generated de-init function.
        /// </summary>
        string DeInitFunctionName { get; }

        /// <summary>
        /// Gets the message tree of the generation.
        /// </summary>
        RawMessage Message { get; }

        /// <summary>
        /// Gets the status of the generation.
        /// </summary>
        GenerationStatus GenerationStatus { get; }

        /// <summary>
        /// Gets the generated stimulus variables.
        /// </summary>
        IDictionary<string, StimulusVariable> GeneratedStimulusVariables { get; }
    }
}
