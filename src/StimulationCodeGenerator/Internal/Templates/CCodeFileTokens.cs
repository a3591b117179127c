namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Templates
{
    using System.Collections.Generic;

    using torneTec.SystemDesk.Entities.Simulations;

    /// <summary>
    /// Tokens of a generated C code file.
    /// </summary>
    internal class CCodeFileTokens
    {
        /// <summary>
        /// Gets or sets the tokens of the comment block that starts the file.
        /// </summary>
        public CCodeFilePrologTokens Prolog { get; set; }

        /// <summary>
        /// Gets or sets the names of the included header files.
        /// </summary>
        public IList<string> HeaderFileNames { get; set; }

        /// <summary>
        /// Gets or sets the stimulus variables to generate.
        /// </summary>
        public IDictionary<string, StimulusVariable> StimulusVariables { get; set; }

        /// <summary>
        /// Gets or sets the name of the init function.
        /// </summary>
        public string InitFunctionName { get; set; }

        /// <summary>
        /// Gets or sets the name of the de-init function.
        /// </summary>
        public string DeInitFunctionName { get; set; }
    }
}
