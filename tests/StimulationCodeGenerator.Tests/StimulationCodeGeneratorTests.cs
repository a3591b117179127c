/*
 * Exercises the stimulation code generator service end to end. Each test builds a fresh TestModel,
 * adds stimulus variables on its VPU and writes a test point configuration. It then checks the
 * returned generation information, the symbol names stored on the variables, and the text of the
 * generated header and source files. Failing runs go through AssertAborted, which expects an
 * aborted status, a top message with code 1009 and exactly one child error. The assembly attribute
 * makes xUnit run all test collections one after another rather than side by side.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace StimulationCodeGenerator.Tests
{
    using System;
    using System.IO;
    using System.Linq;

    using torneTec.SystemDesk.Components.StimulationCodeGenerator;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Entities.Simulations;
    using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;
    using torneTec.SystemDesk.Entities.SoftwareSystems.InterfaceElements;
    using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
    using Xunit;

    /// <summary>
    /// Tests of the component's service, as the host reaches it through the component's port.
    /// The generator keeps process-wide state, so the tests do not run in parallel.
    /// </summary>
    public sealed class StimulationCodeGeneratorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own model, temporary
        /// folder and generator instance.
        /// </summary>
        private readonly TestModel model = new TestModel();

        /// <summary>
        /// Deletes the temporary folder, together with any configuration and generated files a test
        /// left there.
        /// </summary>
        public void Dispose()
        {
            this.model.Dispose();
        }

        [Fact]
        public void HasStimulusVariablesDefined_CountsOnlyVariablesOnElementsOfTheVpu()
        {
            Assert.NotNull(this.model.Generator);
            // Neither of these two variables may count: the first has no SWA element, and the
            // second sits on a different Vpu object than the model's.
            this.model.AddVariable("NoElement", null);
            this.model.AddVariable("OtherVpu", this.model.AddElement("Speed", TestModel.Type(BaseTypeEnum.UInt16))).Vpu = new Vpu();
            Assert.False(this.model.Generator.HasStimulusVariablesDefined(this.model.Vpu));

            // Only this variable has both an element and the model's VPU, so adding it switches
            // the answer to true.
            this.model.AddVariable("Speed", this.model.AddElement("Speed", TestModel.Type(BaseTypeEnum.UInt16)));
            Assert.True(this.model.Generator.HasStimulusVariablesDefined(this.model.Vpu));
        }

        [Fact]
        public void GetModifiedGuidOfStimulusVariable_AppendsTheArrayIndexOfTheMember()
        {
            var guid = Guid.NewGuid();
            // With no bracketed index the GUID comes back unchanged; "Values[3]" adds "_3" to the
            // GUID text.
            Assert.Equal(guid.ToString(), this.model.Generator.GetModifiedGuidOfStimulusVariable(new StimulusVariable { ComplexTypeMemberName = "Values" }, guid));
            Assert.Equal(guid + "_3", this.model.Generator.GetModifiedGuidOfStimulusVariable(new StimulusVariable { ComplexTypeMemberName = "Values[3]" }, guid));
        }

        [Fact]
        public void Generate_WritesHeaderAndSourceForScalarAndArrayMember()
        {
            var speed = this.model.AddVariable("SpeedStimulus", this.model.AddElement("Speed", TestModel.Type(BaseTypeEnum.UInt16)));
            // The member "[2]" picks the third element of the four-wide Gains array, and this
            // variable is the only one built without a signal generator.
            var gain = this.model.AddVariable("GainStimulus", this.model.AddElement("Gains", TestModel.Type(BaseTypeEnum.SInt16), 4), "[2]", false);
            // The test point identifiers are hexadecimal text, so "1A" is 26 and "20" is 32.
            this.model.WriteConfiguration(Mapping("1A", "/Swc/Port/Speed"), Mapping("20", "/Swc/Port/Gains"));

            var information = this.model.Generate();

            Assert.Equal(GenerationStatus.Success, information.GenerationStatus);
            Assert.Equal(1011, information.Message.MessageCode);
            // The expected parameter keys are listed in the order the message stores them.
            Assert.Equal(new[] { "2", "1" }, information.Message.Parameters.Select(parameter => parameter.Key));
            // The single warning names GainStimulus, the only variable in this test without a
            // signal generator, yet generation still succeeds.
            var warning = Assert.Single(information.Message.Children);
            Assert.Equal(Severity.Warning, warning.Severity);
            Assert.Equal("GainStimulus", warning.Parameters.Single().Key);
            // The expected names replace each slash of the qualified name "/Swc/Port/Speed" with
            // an underscore, after the prefix "InjectWert__f_" for the factor symbol or
            // "InjectWert__o_" for the target symbol. An array member adds its index, as in "_2".
            Assert.Equal("InjectWert__f__Swc_Port_Speed", speed.FactorVariableSymbolName);
            Assert.Equal("InjectWert__o__Swc_Port_Speed", speed.TargetSymbolName);
            Assert.Equal("InjectWert__f__Swc_Port_Gains_2", gain.FactorVariableSymbolName);
            // The generated variables are expected in the order they were added to the folder.
            Assert.Equal(new[] { speed, gain }, information.GeneratedStimulusVariables.Values);

            var header = File.ReadAllText(information.HeaderFilePath);
            Assert.Contains("extern uint16 InjectWert__f__Swc_Port_Speed;", header);
            // The declared C type is the lower-cased base type of the array's element type, here
            // sint16.
            Assert.Contains("extern sint16 InjectWert__o__Swc_Port_Gains_2;", header);
            var source = File.ReadAllText(information.SourceFilePath);
            Assert.Contains("Rte_TestPointStimulationOn(0x0000001Au, &InjectWert__f__Swc_Port_Speed, &InjectWert__o__Swc_Port_Speed);", source);
            // Worked example: Gains maps to 0x20, and its elements [0], [1] and [2] are expected
            // at 0x21, 0x22 and 0x23, one identifier per element after the element's own.
            Assert.Contains("Rte_TestPointStimulationOff(0x00000023u);", source);
        }

        [Fact]
        public void Generate_GivesStructMembersTheirOwnTypesAndTestPoints()
        {
            var structType = TestModel.Type(BaseTypeEnum.Struct);
            structType.DataTypeStructElements.Add(new DataTypeStructElement { Name = "a", DataType = TestModel.Type(BaseTypeEnum.UInt8) });
            structType.DataTypeStructElements.Add(new DataTypeStructElement { Name = "b", DataType = TestModel.Type(BaseTypeEnum.UInt8, 4) });
            structType.DataTypeStructElements.Add(new DataTypeStructElement { Name = "c", DataType = TestModel.Type(BaseTypeEnum.Float32) });
            var limits = this.model.AddElement("Limits", structType);
            // The struct's leaf members are expected to be numbered after the mapped identifier
            // 0x10. Member a gets 0x11, the four elements of b get 0x12 to 0x15, and c gets 0x16.
            this.model.AddVariable("A", limits, "a");
            this.model.AddVariable("B0", limits, "b[0]");
            this.model.AddVariable("C", limits, "c");
            this.model.WriteConfiguration(Mapping("10", "/Swc/Port/Limits"));

            var information = this.model.Generate();

            Assert.Equal(GenerationStatus.Success, information.GenerationStatus);
            var header = File.ReadAllText(information.HeaderFilePath);
            Assert.Contains("extern uint8 InjectWert__f__Swc_Port_Limits_a;", header);
            Assert.Contains("extern uint8 InjectWert__f__Swc_Port_Limits_b_0;", header);
            Assert.Contains("extern float32 InjectWert__f__Swc_Port_Limits_c;", header);
            var source = File.ReadAllText(information.SourceFilePath);
            Assert.Contains("Rte_TestPointStimulationOff(0x00000011u);", source);
            Assert.Contains("Rte_TestPointStimulationOff(0x00000012u);", source);
            Assert.Contains("Rte_TestPointStimulationOff(0x00000016u);", source);
        }

        [Fact]
        public void Generate_GivesNoneForVpuWithoutStimulusVariables()
        {
            // With no stimulus variables at all, no configuration is needed: the status is None,
            // there is no message, and both paths are empty strings.
            var information = this.model.Generate();

            Assert.Equal(GenerationStatus.None, information.GenerationStatus);
            Assert.Null(information.Message);
            Assert.Equal(string.Empty, information.SourceFilePath);
            Assert.Equal(string.Empty, information.HeaderFilePath);
        }

        [Fact]
        public void Generate_AbortsWithoutTestPointConfiguration()
        {
            this.model.AddVariable("SpeedStimulus", this.model.AddElement("Speed", TestModel.Type(BaseTypeEnum.UInt16)));

            // No configuration file is written, so generation aborts. The error names the Rte
            // module configuration and the VPU that TestModel set up.
            var error = AssertAborted(this.model.Generate(), 1016);

            Assert.Equal(new[] { "Rte", "Vpu1" }, error.Parameters.Select(parameter => parameter.Key));
        }

        /// <summary>
        /// The first mapping points to a different element. The second points to Speed but carries
        /// a KIND attribute, and the test expects that this still leaves Speed without a usable
        /// mapping.
        /// </summary>
        [Theory]
        [InlineData("TPID=\"10\" TPSERVICE=\"\" Symboldefinition=\"/Swc/Port/Other\" ABBREVIATION=\"\"")]
        [InlineData("TPID=\"10\" KIND=\"CONTROL_UNIT_STATUS\" TPSERVICE=\"\" Symboldefinition=\"/Swc/Port/Speed\" ABBREVIATION=\"\"")]
        public void Generate_AbortsWithoutMappingOfTheElement(string mapping)
        {
            var variable = this.model.AddVariable("SpeedStimulus", this.model.AddElement("Speed", TestModel.Type(BaseTypeEnum.UInt16)));
            this.model.WriteConfiguration(mapping);

            var error = AssertAborted(this.model.Generate(), 1008);

            Assert.Equal(MessageForwarder.EncodeParameterLinkInfo("entity", variable), error.Parameters[1].Value);
            // The abort happens before any symbol name is stored on the variable.
            Assert.Null(variable.FactorVariableSymbolName);
        }

        [Fact]
        public void Generate_AbortsWhenTestServiceIsAlreadyDefined()
        {
            var speed = this.model.AddElement("Speed", TestModel.Type(BaseTypeEnum.UInt16));
            this.model.AddVariable("SpeedStimulus", speed);
            // A non-empty TPSERVICE attribute marks a test service on the element, so this
            // configuration is expected to abort.
            this.model.WriteConfiguration(Mapping("10", "/Swc/Port/Speed", "Service1", "Rte_Read_Cyclic_Speed"));
            AssertAborted(this.model.Generate(), 1012);

            // After a runnable that accesses the element is added, the same configuration gives
            // error 1013, whose second parameter names the runnable. The configuration file is
            // still on disk from the first run.
            speed.AccessingRunnables.Add(new RunnableValue { Name = "Cyclic" });
            var error = AssertAborted(this.model.Generate(), 1013);
            Assert.Equal("Cyclic", error.Parameters[1].Key);
        }

        [Fact]
        public void Generate_AbortsWhenTestServiceIsAlreadyDefinedForAnOperationArgument()
        {
            // An operation argument with no owner has the qualified name "/Limit", which the
            // mapping matches.
            this.model.AddVariable("LimitStimulus", new OperationArgumentValue { Name = "Limit", DataType = TestModel.Type(BaseTypeEnum.UInt16) });
            this.model.WriteConfiguration(Mapping("10", "/Limit", "Service1"));

            AssertAborted(this.model.Generate(), 1012);
        }

        [Fact]
        public void Generate_AbortsForInvalidStimulusVariables()
        {
            // These five variables hold three problems: an element with no data type, an array
            // element used without a member, and three variables on the same Speed element.
            this.model.AddVariable("NoType", this.model.AddElement("Untyped", null));
            this.model.AddVariable("NoMember", this.model.AddElement("Gains", TestModel.Type(BaseTypeEnum.SInt16), 4));
            var speed = this.model.AddElement("Speed", TestModel.Type(BaseTypeEnum.UInt16));
            this.model.AddVariable("First", speed);
            this.model.AddVariable("Second", speed);
            this.model.AddVariable("Third", speed);
            this.model.WriteConfiguration(Mapping("10", "/Swc/Port/Speed"));

            var information = this.model.Generate();

            Assert.Equal(GenerationStatus.Aborted, information.GenerationStatus);
            // The three variables on Speed give a single 1019 child, not one per variable, and
            // that child names the shared qualified name.
            Assert.Equal(new[] { 1007, 1015, 1019 }, information.Message.Children.Select(message => message.MessageCode));
            Assert.Equal("/Swc/Port/Speed", information.Message.Children[2].Parameters.Single().Key);
        }

        [Fact]
        public void Generate_AbortsWithTheTextOfAMalformedTestPointIdentifier()
        {
            this.model.AddVariable("SpeedStimulus", this.model.AddElement("Speed", TestModel.Type(BaseTypeEnum.UInt16)));
            this.model.WriteConfiguration(Mapping("1G", "/Swc/Port/Speed"));

            var error = AssertAborted(this.model.Generate(), 1014);

            // The expected text is taken from the FormatException that parsing "1G" as hexadecimal
            // throws, so the check follows the runtime's own message.
            Assert.Equal(Assert.Throws<FormatException>(() => Convert.ToUInt32("1G", 16)).Message, error.Parameters.Single().Key);
        }

        /// <summary>
        /// Builds the attribute text of one rteMapping node. The service and abbreviation default
        /// to empty attribute values.
        /// </summary>
        private static string Mapping(string testPointIdentifier, string qualifiedName, string service = "", string abbreviation = "")
        {
            return string.Format("TPID=\"{0}\" TPSERVICE=\"{1}\" Symboldefinition=\"{2}\" ABBREVIATION=\"{3}\"", testPointIdentifier, service, qualifiedName, abbreviation);
        }

        /// <summary>
        /// Returns the single child error so that callers can check its parameters.
        /// </summary>
        private static RawMessage AssertAborted(IStimulationCodeGenerationInformation information, int messageCode)
        {
            Assert.Equal(GenerationStatus.Aborted, information.GenerationStatus);
            Assert.Equal(1009, information.Message.MessageCode);
            Assert.Equal(string.Empty, information.SourceFilePath);
            var error = Assert.Single(information.Message.Children);
            Assert.Equal(messageCode, error.MessageCode);
            return error;
        }
    }
}
