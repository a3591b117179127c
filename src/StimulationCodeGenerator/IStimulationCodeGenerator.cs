namespace torneTec.SystemDesk.Components.StimulationCodeGenerator
{
    using System;

    using torneTec.SystemDesk.Entities.Simulations;

    /// <summary>
    /// Service that generates stimulation code for a VPU.
    /// </summary>
    public interface IStimulationCodeGenerator
    {
        /// <summary>
        /// Generates the C header and source file that inject the values of the VPU's stimulus
        /// variables at their RTE test points.
        /// </summary>
        /// <param name="vpu">The VPU.</param>
        /// <param name="ecuConfigurationWorkingDir">The ECU configuration working directory, which holds the RTE test point configuration.</param>
        /// <param name="pathToTargetFolder">The target folder.</param>
        /// <returns>The status, messages and generated stimulus variables of the generation.</returns>
        IStimulationCodeGenerationInformation StartStimulationCodeGeneration(Vpu vpu, string ecuConfigurationWorkingDir, string pathToTargetFolder);

        /// <summary>
        /// Determines whether stimulus variables are defined for the VPU.
        /// </summary>
        /// <param name="vpu">The VPU.</param>
        /// <returns>True if the VPU has stimulus variables on SWA elements, false if not.</returns>
        bool HasStimulusVariablesDefined(Vpu vpu);

        /// <summary>
        /// Gets the guid, followed by the array index of the stimulus variable's member if it has one.
        /// </summary>
        /// <param name="stimulusVariable">The stimulus variable.</param>
        /// <param name="guid">The guid of the stimulus variable or its SWA element.</param>
        /// <returns>The modified guid.</returns>
        string GetModifiedGuidOfStimulusVariable(StimulusVariable stimulusVariable, Guid guid);
    }
}
