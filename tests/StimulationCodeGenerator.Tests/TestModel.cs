/*
 * Builds the model that every generator test runs against. It holds one VPU owned by an
 * experiment, whose simulation holds the variables folder, and one ECU configuration with an Rte
 * module configuration. It also gets the generator service the way the host does, from the
 * component's port. Tests add data elements and stimulus variables, write the test point
 * configuration into a temporary working folder, then call Generate. Dispose removes that folder
 * and the generated output with it.
 */
namespace StimulationCodeGenerator.Tests
{
    using System;
    using System.IO;
    using System.Linq;

    using torneTec.SystemDesk.Components;
    using torneTec.SystemDesk.Components.StimulationCodeGenerator;
    using torneTec.SystemDesk.Entities.EcuConfigurations;
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;
    using torneTec.SystemDesk.Entities.Simulations;
    using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;
    using torneTec.SystemDesk.Entities.SoftwareSystems.InterfaceElements;
    using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;

    /// <summary>
    /// A small model with one VPU, the component loaded as the host loads it, and a temporary
    /// ECU configuration working folder and target folder.
    /// </summary>
    internal sealed class TestModel : IDisposable
    {
        /// <summary>
        /// Each model gets its own new temporary folder, which serves as the ECU configuration
        /// working folder and also holds the "target" output folder.
        /// </summary>
        private readonly DirectoryInfo folder = Directory.CreateTempSubdirectory();

        private readonly VariablesFolder variablesFolder = new VariablesFolder();

        /// <summary>
        /// Elements created by AddElement are owned by this port, and the port by component "Swc".
        /// This gives them the qualified names "/Swc/Port/&lt;name&gt;" that the mappings use.
        /// </summary>
        private readonly PortValue port = new PortValue { Name = "Port", Owner = new AtomicSoftwareComponentValue { Name = "Swc" } };

        public TestModel()
        {
            var component = new StimulationCodeGeneratorComponent();
            component.Initialize();
            // Initialize runs first, and the service is then requested from the component's port
            // and cast to the generator interface.
            this.Generator = (IStimulationCodeGenerator)component.PpStimulationCodeGenerator.GetService(typeof(IStimulationCodeGenerator));
            var simulation = new Simulation();
            simulation.VariablesFolders.Add(this.variablesFolder);
            var experiment = new Experiment { OwnerSystemValue = new NamedEntity { Name = "System1" } };
            experiment.Simulations.Add(simulation);
            var ecuConfiguration = new EcuConfiguration { Name = "EcuConfiguration1", Owner = new EcuInstance { Name = "Ecu1" } };
            ecuConfiguration.ModuleConfigurations.Add(new ModuleConfiguration { Name = "Rte", Definition = "dsEcu.RteModuleConfiguration" });
            // The VPU is owned by the experiment, so VpuExtensions.Experiment finds it as the
            // first owner of that type.
            this.Vpu = new Vpu { Name = "Vpu1", Owner = experiment, EcuConfiguration = ecuConfiguration };
        }

        public IStimulationCodeGenerator Generator { get; }

        public Vpu Vpu { get; }

        public DataElementValue AddElement(string name, DataTypeValue dataType, int arrayWidth = 0)
        {
            // A null data type is allowed here, and tests use it to make an untyped element.
            return new DataElementValue { Name = name, Owner = this.port, DataType = dataType, ArrayWidth = arrayWidth };
        }

        public static DataTypeValue Type(BaseTypeEnum baseType, int arrayWidth = 0)
        {
            return new DataTypeValue { Name = baseType.ToString(), BaseType = baseType, ArrayWidth = arrayWidth };
        }

        public StimulusVariable AddVariable(string name, NamedEntity element, string member = "", bool withSignalGenerator = true)
        {
            // By default the variable has no member name, gets its own signal generator, and is
            // placed on the model's VPU.
            var variable = new StimulusVariable { Name = name, SwaElement = element, Vpu = this.Vpu, ComplexTypeMemberName = member, SignalGenerator = withSignalGenerator ? new SignalGenerator() : null };
            this.variablesFolder.StimulusVariables.Add(variable);
            return variable;
        }

        /// <summary>
        /// Writes the test point configuration, one rteMapping node for each string of attributes.
        /// </summary>
        public void WriteConfiguration(params string[] mappings)
        {
            var nodes = string.Concat(mappings.Select(mapping => "<rteMapping " + mapping + " />"));
            // The file name is literally this attribute selector text, written into the working
            // folder. Calling the method again replaces the whole file.
            File.WriteAllText(Path.Combine(this.folder.FullName, "dsEcu:rteFileSet[@Type='TestPointConfiguration']"), "<rteModule><rteOutputInterface>" + nodes + "</rteOutputInterface></rteModule>");
        }

        public IStimulationCodeGenerationInformation Generate()
        {
            // The target folder lies inside the working folder, so Dispose deletes the generated
            // files too.
            return this.Generator.StartStimulationCodeGeneration(this.Vpu, this.folder.FullName, Path.Combine(this.folder.FullName, "target"));
        }

        public void Dispose()
        {
            this.folder.Delete(true);
        }
    }
}
