namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Templates
{
    using System.Text;

    /// <summary>
    /// Template of the generated header file: declares the stimulus variables' symbols and the
    /// init and de-init functions.
    /// </summary>
    internal class StimulationTemplateH
    {
        /// <summary>
        /// The tokens of the file.
        /// </summary>
        private readonly CCodeFileTokens tokens;

        /// <summary>
        /// Initializes a new instance of the <see cref="StimulationTemplateH"/> class.
        /// </summary>
        /// <param name="tokens">The tokens of the file.</param>
        public StimulationTemplateH(CCodeFileTokens tokens)
        {
            this.tokens = tokens;
        }

        /// <summary>
        /// Returns the text of the header file.
        /// </summary>
        /// <returns>The text of the header file.</returns>
        public string TransformText()
        {
            var code = new StringBuilder();
            this.tokens.Prolog.TransformText(code);
            code.AppendLine("#ifndef " + this.tokens.Prolog.MacroFileName);
            code.AppendLine("#define " + this.tokens.Prolog.MacroFileName);
            code.AppendLine();
            foreach (var headerFileName in this.tokens.HeaderFileNames)
            {
                code.AppendLine("#include \"" + headerFileName + "\"");
            }

            foreach (var stimulusVariable in this.tokens.StimulusVariables.Values)
            {
                var typeName = stimulusVariable.GetSymbolDataTypeName(stimulusVariable.GetModifiedGuid(stimulusVariable.Id));
                code.AppendLine();
                code.AppendLine("/* " + stimulusVariable.Name + " */");
                code.AppendLine("extern " + typeName + " " + stimulusVariable.FactorVariableSymbolName + ";");
                code.AppendLine("extern " + typeName + " " + stimulusVariable.TargetSymbolName + ";");
            }

            code.AppendLine();
            code.AppendLine("void " + this.tokens.InitFunctionName + "(void);");
            code.AppendLine("void " + this.tokens.DeInitFunctionName + "(void);");
            code.AppendLine();
            code.Append("#endif");
            return code.ToString();
        }
    }
}
