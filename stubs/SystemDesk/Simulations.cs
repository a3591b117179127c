// Plain stand-in for the host tool: its simulation entities, with only the members that the
// component, the example and the tests call.
namespace torneTec.SystemDesk.Entities.Simulations
{
    using System.Collections.Generic;
    using System.Linq;

    using torneTec.SystemDesk.Entities.EcuConfigurations;
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;
    using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
    using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;

    /// <summary>
    /// An experiment of a system, with its simulations and variables folders.
    /// </summary>
    public class Experiment : NamedEntity
    {
        public IList<Simulation> Simulations { get; } = new List<Simulation>();

        public IList<VariablesFolder> VariablesFolders { get; } = new List<VariablesFolder>();

        public IBaseElement OwnerSystemValue { get; set; }
    }

    /// <summary>
    /// A simulation of an experiment.
    /// </summary>
    public class Simulation : NamedEntity
    {
        public IList<VariablesFolder> VariablesFolders { get; } = new List<VariablesFolder>();
    }

    /// <summary>
    /// A folder of stimulus variables.
    /// </summary>
    public class VariablesFolder : NamedEntity
    {
        public IList<StimulusVariable> StimulusVariables { get; } = new List<StimulusVariable>();
    }

    /// <summary>
    /// A virtual processing unit, owned by its experiment.
    /// </summary>
    public class Vpu : NamedEntity
    {
        public EcuConfiguration EcuConfiguration { get; set; }
    }

    /// <summary>
    /// A signal generator that drives a stimulus variable.
    /// </summary>
    public class SignalGenerator : NamedEntity
    {
    }

    /// <summary>
    /// A variable that stimulates an SWA element, or one member of it, on a VPU.
    /// </summary>
    public class StimulusVariable : NamedEntity
    {
        public NamedEntity SwaElement { get; set; }

        public Vpu Vpu { get; set; }

        public SignalGenerator SignalGenerator { get; set; }

        /// <summary>
        /// Gets or sets the member of the SWA element's type, e.g. <c>Limits.Max</c> or <c>[2]</c>.
        /// </summary>
        public string ComplexTypeMemberName { get; set; } = string.Empty;

        public string FactorVariableSymbolName { get; set; }

        public string TargetSymbolName { get; set; }

        /// <summary>
        /// Gets the data type of the SWA element.
        /// </summary>
        /// <returns>False when the SWA element has no data type.</returns>
        public bool TryGetDataType(out DataTypeValue dataType)
        {
            var valueElement = this.SwaElement as ValueElement;
            dataType = valueElement == null ? null : valueElement.DataType;
            return dataType != null;
        }

        /// <summary>
        /// Gets the data type of the member that <see cref="ComplexTypeMemberName"/> names.
        /// </summary>
        /// <returns>False when no member is named or a part of its name is not found.</returns>
        public bool TryGetDataTypeOfComplexTypeMember(out DataTypeValue dataType)
        {
            DataTypeValue memberType = null;
            dataType = null;
            if (this.ComplexTypeMemberName.Length == 0 || !this.TryGetDataType(out memberType))
            {
                return false;
            }

            foreach (var part in this.ComplexTypeMemberName.Split('.').Select(part => part.Split('[')[0]).Where(part => part.Length > 0))
            {
                var element = memberType.DataTypeStructElements.FirstOrDefault(structElement => structElement.Name == part);
                if (element == null)
                {
                    return false;
                }

                memberType = element.DataType;
            }

            dataType = memberType;
            return true;
        }
    }
}

namespace torneTec.SystemDesk.Entities.Simulations.Utilities
{
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;

    /// <summary>
    /// Extension methods of the VPU.
    /// </summary>
    public static class VpuExtensions
    {
        /// <summary>
        /// Gets the experiment that owns the VPU.
        /// </summary>
        public static Simulations.Experiment Experiment(this Simulations.Vpu vpu)
        {
            return BaseElement.GetFirstOwnerOfType<Simulations.Experiment>(vpu);
        }
    }
}
