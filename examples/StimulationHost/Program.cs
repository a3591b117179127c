/*
 * Builds a small model in memory, asks the stimulation code generator for the C code of its VPU,
 * and prints the result. The model has an experiment with one simulation and one variables folder,
 * an ECU configuration with an Rte module configuration, a VPU that links the two, and a
 * controller with three data elements. Each of the three stimulus variables targets a different
 * kind of element: a scalar, one entry of an array, and one member of a struct. The component must
 * be initialized before its port is read. The program then prints the status, the message tree,
 * the file paths, the function names and the symbols of each generated stimulus variable.
 */
namespace StimulationHost
{
    using System;

    using torneTec.SystemDesk.Components;
    using torneTec.SystemDesk.Components.StimulationCodeGenerator;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Entities.EcuConfigurations;
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;
    using torneTec.SystemDesk.Entities.Simulations;
    using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;
    using torneTec.SystemDesk.Entities.SoftwareSystems.InterfaceElements;
    using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;

    /// <summary>
    /// Does the host's part: loads the component, builds a small model and generates the
    /// stimulation code of its VPU.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Generates the stimulation code of the model's VPU.
        /// </summary>
        /// <param name="args">The ECU configuration working folder and the target folder.</param>
        public static void Main(string[] args)
        {
            var component = new StimulationCodeGeneratorComponent();
            component.Initialize();
            // GetService returns null for a type that was never added to the port. A cast of null
            // to an interface is still null, so a missing service would only fail at the call
            // below.
            var generator = (IStimulationCodeGenerator)component.PpStimulationCodeGenerator.GetService(typeof(IStimulationCodeGenerator));

            var experiment = new Experiment { Name = "Experiment1", OwnerSystemValue = new NamedEntity { Name = "DemoSystem" } };
            var simulation = new Simulation { Name = "Simulation1" };
            var folder = new VariablesFolder { Name = "Variables" };
            experiment.Simulations.Add(simulation);
            simulation.VariablesFolders.Add(folder);
            var ecuConfiguration = new EcuConfiguration { Name = "EcuConfiguration1", Owner = new EcuInstance { Name = "Ecu1" } };
            // GetModuleConfiguration matches this exact Definition string and returns null when
            // nothing matches.
            ecuConfiguration.ModuleConfigurations.Add(new ModuleConfiguration { Name = "Rte", Definition = "dsEcu.RteModuleConfiguration" });
            var vpu = new Vpu { Name = "Vpu1", Owner = experiment, EcuConfiguration = ecuConfiguration };

            var controller = new AtomicSoftwareComponentValue { Name = "Controller" };
            var speedPort = new PortValue { Name = "SpeedPort", Owner = controller };
            var limitsPort = new PortValue { Name = "LimitsPort", Owner = controller };
            // ArrayWidth keeps its default of 0, so CheckGetArrayWidth is false and the element is
            // scalar.
            var speed = new DataElementValue { Name = "Speed", Owner = speedPort, DataType = new DataTypeValue { Name = "uint16", BaseType = BaseTypeEnum.UInt16 } };
            // With ArrayWidth 4 the valid indices are 0 to 3, so the member "[2]" used below
            // selects the third entry.
            var gains = new DataElementValue { Name = "Gains", Owner = speedPort, ArrayWidth = 4, DataType = new DataTypeValue { Name = "sint16", BaseType = BaseTypeEnum.SInt16 } };
            // A struct type whose two uint8 members, Min and Max, are added next. The third
            // stimulus variable addresses only Max.
            var limitsType = new DataTypeValue { Name = "LimitsType", BaseType = BaseTypeEnum.Struct };
            limitsType.DataTypeStructElements.Add(new DataTypeStructElement { Name = "Min", DataType = new DataTypeValue { Name = "uint8", BaseType = BaseTypeEnum.UInt8 } });
            limitsType.DataTypeStructElements.Add(new DataTypeStructElement { Name = "Max", DataType = new DataTypeValue { Name = "uint8", BaseType = BaseTypeEnum.UInt8 } });
            var limits = new DataElementValue { Name = "Limits", Owner = limitsPort, DataType = limitsType };

            folder.StimulusVariables.Add(new StimulusVariable { Name = "SpeedStimulus", SwaElement = speed, Vpu = vpu, SignalGenerator = new SignalGenerator { Name = "Ramp" } });
            // Unlike the other two stimulus variables, this one has no signal generator.
            folder.StimulusVariables.Add(new StimulusVariable { Name = "GainStimulus", SwaElement = gains, Vpu = vpu, ComplexTypeMemberName = "[2]" });
            folder.StimulusVariables.Add(new StimulusVariable { Name = "MaxStimulus", SwaElement = limits, Vpu = vpu, ComplexTypeMemberName = "Max", SignalGenerator = new SignalGenerator { Name = "Sine" } });

            // args must hold at least two entries, the working folder and then the target folder.
            // With fewer, the indexing throws before any generation starts.
            var information = generator.StartStimulationCodeGeneration(vpu, args[0], args[1]);
            Console.WriteLine(information.GenerationStatus);
            // An empty indent prints the root message flush left.
            PrintMessage(information.Message, string.Empty);
            Console.WriteLine("Header file: " + information.HeaderFilePath);
            Console.WriteLine("Source file: " + information.SourceFilePath);
            Console.WriteLine("Init: " + information.InitFunctionName + ", de-init: " + information.DeInitFunctionName);
            foreach (var stimulusVariable in information.GeneratedStimulusVariables.Values)
            {
                Console.WriteLine(stimulusVariable.Name + ": " + stimulusVariable.FactorVariableSymbolName + ", " + stimulusVariable.TargetSymbolName);
            }
        }

        /// <summary>
        /// Prints a message and, indented below it, its children.
        /// </summary>
        private static void PrintMessage(RawMessage message, string indent)
        {
            // The null check covers a result that has no message tree. The recursion also ends at
            // each leaf because its Children list is empty.
            if (message != null)
            {
                // The text has the form "ModuleName Main-Sub-Code: " followed by the parameter
                // texts, joined with commas.
                Console.WriteLine(indent + message.Severity + " " + MessageForwarder.GetMessageText(message));
                foreach (var child in message.Children)
                {
                    // Each level adds two spaces, so a grandchild of the root prints after four.
                    PrintMessage(child, indent + "  ");
                }
            }
        }
    }
}
