namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Templates
{
    using System.Text;

    /// <summary>
    /// Tokens of the comment block that starts every generated C code file.
    /// </summary>
    internal class CCodeFilePrologTokens
    {
        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        public string System { get; set; }

        /// <summary>
        /// Gets or sets the name of the ECU.
        /// </summary>
        public string Ecu { get; set; }

        /// <summary>
        /// Gets or sets the name of the ECU configuration.
        /// </summary>
        public string EcuConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the name of the file as a macro, used as the include guard.
        /// </summary>
        public string MacroFileName { get; set; }

        /// <summary>
        /// Gets or sets the generation date.
        /// </summary>
        public string GenerationDate { get; set; }

        /// <summary>
        /// Gets or sets the version of the generating tool.
        /// </summary>
        public string SystemDeskVersion { get; set; }

        /// <summary>
        /// Gets or sets the copyright year.
        /// </summary>
        public string Copyright { get; set; }

        /// <summary>
        /// Writes the comment block to the generated code.
        /// </summary>
        /// <param name="code">The generated code.</param>
        public void TransformText(StringBuilder code)
        {
            code.AppendLine("/*******************************************************************************");
            code.AppendLine(" * File:              " + this.FileName);
            code.AppendLine(" * System:            " + this.System);
            code.AppendLine(" * ECU:               " + this.Ecu);
            code.AppendLine(" * ECU configuration: " + this.EcuConfiguration);
            code.AppendLine(" * Generated:         " + this.GenerationDate + " by version " + this.SystemDeskVersion);
            code.AppendLine(" * Copyright (c) " + this.Copyright);
            code.AppendLine(" ******************************************************************************/");
            code.AppendLine();
        }
    }
}
