/*
 * Plain value type pairing one test point's numeric identifier with its service identifier and
 * names.
 */
using System;

namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal
{
	internal struct RteTestPointMapping
	{
		public uint TestPointIdentifier;
		public string TestPointServiceIdentifier;
		public string Abbreviation;
		public String QualifiedName;
	}
}
