/*
 * Publishes an included StimulationCodeGeneratorPart as the IStimulationCodeGenerator service on
 * the "ppStimulationCodeGenerator" multi-port. The port and part are each built in their own
 * override and are joined only when provided connections are made. Nothing is required from other
 * components.
 */
using torneTec.SystemDesk.Components.StimulationCodeGenerator;
using torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal;

namespace torneTec.SystemDesk.Components
{
	public class StimulationCodeGeneratorComponent : ComponentFoundation.ComponentBase
	{
		private StimulationCodeGeneratorPart stimulationCodeGeneratorPart;
		protected override void ConnectProvidedInternal()
		{
			// CreateMultiPorts and CreateParts must have run before this, or the port or part is
			// still null.
			PpStimulationCodeGenerator.AddService(typeof(IStimulationCodeGenerator), stimulationCodeGeneratorPart);
		}

		protected override void ConnectRequiredInternal()
		{ }

		protected override void CreateMultiPorts()
		{
			PpStimulationCodeGenerator = CreateMultiPort("ppStimulationCodeGenerator", this.GetType().Name, typeof(IStimulationCodeGenerator));
		}

		protected override void CreateParts()
		{
			stimulationCodeGeneratorPart = CreateIncludedComponentPart<StimulationCodeGeneratorPart>();
		}

		public ComponentFoundation.MultiPort PpStimulationCodeGenerator { get; private set; }
	}
}
