// Plain stand-in for the host tool: its ECU configuration entities, with only the members that
// the component, the example and the tests call.
namespace torneTec.SystemDesk.Entities.EcuConfigurations
{
    using System.Collections.Generic;
    using System.Linq;

    using torneTec.SystemDesk.Entities.EntityFoundation.Core;

    /// <summary>
    /// An ECU instance.
    /// </summary>
    public class EcuInstance : NamedEntity
    {
    }

    /// <summary>
    /// The configuration of an ECU, made of module configurations.
    /// </summary>
    public class EcuConfiguration : NamedEntity
    {
        public IList<ModuleConfiguration> ModuleConfigurations { get; } = new List<ModuleConfiguration>();

        /// <summary>
        /// Gets the module configuration of the given definition, or null when there is none.
        /// </summary>
        public ModuleConfiguration GetModuleConfiguration(string definition)
        {
            return this.ModuleConfigurations.FirstOrDefault(moduleConfiguration => moduleConfiguration.Definition == definition);
        }
    }

    /// <summary>
    /// The configuration of one module of an ECU.
    /// </summary>
    public class ModuleConfiguration : NamedEntity
    {
        public string Definition { get; set; }
    }
}
