namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Templates
{
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Template of the generated source file: defines the stimulus variables' symbols and the
    /// init and de-init functions that switch the stimulation at the RTE test points on and off.
    /// </summary>
    internal class StimulationTemplateC
    {
        /// <summary>
        /// The tokens of the file.
        /// </summary>
        private readonly CCodeFileTokens tokens;

        /// <summary>
        /// Initializes a new instance of the <see cref="StimulationTemplateC"/> class.
        /// </summary>
        /// <param name="tokens">The tokens of the file.</param>
        public StimulationTemplateC(CCodeFileTokens tokens)
        {
            this.tokens = tokens;
        }

        /// <summary>
        /// Returns the text of the source file.
        /// </summary>
        /// <returns>The text of the source file.</returns>
        public string TransformText()
        {
            var code = new StringBuilder();
            var init = new StringBuilder();
            var deInit = new StringBuilder();
            this.tokens.Prolog.TransformText(code);
            foreach (var headerFileName in this.tokens.HeaderFileNames)
            {
                code.AppendLine("#include \"" + headerFileName + "\"");
            }

            foreach (var stimulusVariable in this.tokens.StimulusVariables.Values)
            {
                var typeName = stimulusVariable.GetSymbolDataTypeName(stimulusVariable.GetModifiedGuid(stimulusVariable.Id));
                code.AppendLine();
                code.AppendLine("/* " + stimulusVariable.Name + " */");
                code.AppendLine(typeName + " " + stimulusVariable.FactorVariableSymbolName + " = 1;");
                code.AppendLine(typeName + " " + stimulusVariable.TargetSymbolName + " = 0;");
                foreach (var rteTestPointMapping in stimulusVariable.GetRteTestPointMappingsOfSwaElement())
                {
                    var testPointIdentifier = stimulusVariable.GetAbsoluteRteTestPointIdentifier(rteTestPointMapping.TestPointIdentifier).ToString("X8", CultureInfo.InvariantCulture);
                    init.AppendLine("    Rte_TestPointStimulationOn(0x" + testPointIdentifier + "u, &" + stimulusVariable.FactorVariableSymbolName + ", &" + stimulusVariable.TargetSymbolName + ");");
                    deInit.AppendLine("    Rte_TestPointStimulationOff(0x" + testPointIdentifier + "u);");
                }
            }

            code.AppendLine();
            code.AppendLine("void " + this.tokens.InitFunctionName + "(void)");
            code.AppendLine("{");
            code.Append(init);
            code.AppendLine("}");
            code.AppendLine();
            code.AppendLine("void " + this.tokens.DeInitFunctionName + "(void)");
            code.AppendLine("{");
            code.Append(deInit);
            code.Append("}");
            return code.ToString();
        }
    }
}
