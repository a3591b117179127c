using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Entities.Simulations;
using torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal.Utilities;
using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;
using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
using torneTec.SystemDesk.Components.StimulationCodeGenerator.Properties;

namespace torneTec.SystemDesk.Components.StimulationCodeGenerator.Internal
{
    /// <summary>
    /// Exetension methods for StimulusVariable class
    /// </summary>
    internal static class StimulusVariableExtension
    {
        /// <summary>
        /// Shared by every stimulus variable for the lifetime of the process, so ClearDataTypes
        /// must run before each generation pass or guids from an earlier pass remain.
        /// </summary>
        private readonly static IDictionary<string, DataTypeValue> DataTypes = new Dictionary<string, DataTypeValue>();

        /// <summary>
        /// Clears teh data type dictionary
        /// </summary>
        public static void ClearDataTypes()
        {
            DataTypes.Clear();
        }

        /// <summary>
        /// Sets the symbol (swa element) datatype
        /// </summary>
        /// <param name="stimulusVariable">The current stimulus variable</param>
        /// <param name="guid">the guid to identify the symbol</param>
        /// <param name="dataTypeValue">the type name</param>
        public static void SetSymbolDataType(this StimulusVariable stimulusVariable, string guid, DataTypeValue dataTypeValue)
        {
            // Dictionary.Add throws ArgumentException when the guid is already present, so each
            // symbol may be registered only once per cleared dictionary.
            DataTypes.Add(guid, dataTypeValue);
        }

        /// <summary>
        /// Gets the type name of the symbol
        /// </summary>
        /// <param name="stimulusVariable">The current stimulus variable</param>
        /// <param name="guid">the guid to identify the symbol</param>
        /// <returns>The type name</returns>
        public static string GetSymbolDataTypeName(this StimulusVariable stimulusVariable, string guid)
        {
            // The indexer throws KeyNotFoundException for a guid that was never set; a stored null
            // value yields an empty type name instead.
            var dataType = DataTypes[guid];
            var typeName = String.Empty;
            if (dataType != null)
            {
                // Uses the lowercase enum member name, e.g. BaseTypeEnum.Struct gives "struct".
                typeName = dataType.BaseType.ToString().ToLower();
            }
            return typeName;
        }

        /// <summary>
        /// Gets the RTE test point mapping uf the swa element
        /// </summary>
        /// <param name="stimulusVariable">The current stimulus variable</param>
        /// <returns>rte test point mapping</returns>
        public static IList<RteTestPointMapping> GetRteTestPointMappingsOfSwaElement(this StimulusVariable stimulusVariable)
        {
            var rteTestPointMappings = StimulationCodeGeneratorHelper.GetRteTestPointMappings();
            IList<RteTestPointMapping> rteTestPointMappingsOfSymbol = new List<RteTestPointMapping>();
            // Only ValueElement symbols can match; any other element kind yields an empty list.
            if (stimulusVariable.SwaElement is ValueElement valueElement)
            {
                // Case-sensitive comparison, so qualified names must match exactly.
                foreach (var rteTestPointMapping in rteTestPointMappings.Where(rteTestPointMapping => rteTestPointMapping.QualifiedName.Equals(valueElement.QualifiedName, StringComparison.InvariantCulture)))
                {
                    rteTestPointMappingsOfSymbol.Add(rteTestPointMapping);
                }
            }
            return rteTestPointMappingsOfSymbol;
        }

        /// <summary>
        /// Calculates the absolute RTE test point identifier
        /// </summary>
        /// <param name="stimulusVariable">The current stimulus variable</param>
        /// <param name="rteTestPointIdentifier">The RTE test point identifier of the stimulus variable</param>
        /// <returns>The absolute RTE test point identifier</returns>
        public static uint GetAbsoluteRteTestPointIdentifier(this StimulusVariable stimulusVariable, uint rteTestPointIdentifier)
        {
            var absoluteRteTestPointIdentifier = rteTestPointIdentifier;
            DataTypeValue dataTypeValue;
            if (stimulusVariable.TryGetDataType(out dataTypeValue))
            {
                //absolute = relative rte test point identifier + rte test point identifier (relative) of complex member 
                var arrayWidth = StimulationCodeGeneratorHelper.GetArrayWidth(stimulusVariable);
                // Only structs and arrays with a positive width are offset; for anything else the
                // relative identifier is returned unchanged.
                if (dataTypeValue.BaseType == BaseTypeEnum.Struct || (arrayWidth != null && arrayWidth > 0))
                {
                    absoluteRteTestPointIdentifier = CalculateAbsoluteTestPointIdentifier(stimulusVariable, dataTypeValue, rteTestPointIdentifier);
                }
            }
            return absoluteRteTestPointIdentifier;
        }

        /// <summary>
        /// Gets the modified guid
        /// </summary>
        /// <param name="stimulusVariable">The current stimulus variable</param>
        /// <param name="guid">The guid of the parent stimulus variable or swa element</param>
        /// <returns>The modified guid</returns>
        public static string GetModifiedGuid(this StimulusVariable stimulusVariable, Guid guid)
        {
            var modifiedGuid = guid.ToString();
            var arrayIndexOfComplexMember = stimulusVariable.GetArrayIndexOfComplexMemberName();
            // No array index means the guid string is returned as is.
            if (!string.Empty.Equals(arrayIndexOfComplexMember, StringComparison.InvariantCulture))
            {
                modifiedGuid = string.Format("{0}{1}{2}", modifiedGuid, Resources.Underscore, arrayIndexOfComplexMember);
            }
            return modifiedGuid;
        }

        /// <summary>
        /// Calculates the absolute rte test point identifier
        /// </summary>
        /// <param name="stimulusVariable">The current stimulus variable</param>
        /// <param name="dataTypeValue">The data type value</param>
        /// <param name="rteTestPointIdentifier">The relative rte test point identifier of the stimulus variable</param>
        /// <returns>The absolute rte test point identifier</returns>
        private static uint CalculateAbsoluteTestPointIdentifier(StimulusVariable stimulusVariable, DataTypeValue dataTypeValue, uint rteTestPointIdentifier)
        {
            var absoluteRteTestPointIdentifier = rteTestPointIdentifier;
            DataTypeValue dataTypeOfComplexTypeMember;

            if (dataTypeValue.BaseType == BaseTypeEnum.Struct || (StimulationCodeGeneratorHelper.GetArrayWidth(dataTypeValue) != null && StimulationCodeGeneratorHelper.GetArrayWidth(dataTypeValue) > 0))
            {
                // If the member type cannot be resolved, the identifier passed in is returned
                // without any offset.
                if (stimulusVariable.TryGetDataTypeOfComplexTypeMember(out dataTypeOfComplexTypeMember))
                {
                    if (dataTypeValue.BaseType == BaseTypeEnum.Struct && dataTypeValue.DataTypeStructElements != null && dataTypeValue.DataTypeStructElements.Count > 0)
                    {
                        // Elements are walked in declaration order, each adding its own
                        // contribution recursively, so the result depends on element order.
                        foreach (var dataTypeElement in dataTypeValue.DataTypeStructElements)
                        {
                            absoluteRteTestPointIdentifier = CalculateAbsoluteTestPointIdentifier(stimulusVariable, dataTypeElement.DataType, absoluteRteTestPointIdentifier);
                            // The break comes after the matching element has already been added,
                            // so that element's own offset is included.
                            if (dataTypeOfComplexTypeMember == dataTypeElement.DataType)
                            {
                                break;
                            }
                        }
                    }
                    else if (dataTypeOfComplexTypeMember == dataTypeValue && !stimulusVariable.ComplexTypeMemberName.Equals(string.Empty, StringComparison.InvariantCulture))
                    {
                        var arrayIndexOfComplexMember = stimulusVariable.GetArrayIndexOfComplexMemberName();
                        if (!string.Empty.Equals(arrayIndexOfComplexMember, StringComparison.InvariantCulture))
                        {
                            // Element k adds k + 1. For example, relative 10 and member index 2
                            // give 13.
                            absoluteRteTestPointIdentifier += uint.Parse(arrayIndexOfComplexMember) + 1;
                        }
                    }
                    else
                    {
                        // An array that is not the selected member is skipped as a whole. For
                        // example, a width of 4 adds 4.
                        var arrayWidth = StimulationCodeGeneratorHelper.GetArrayWidth(dataTypeValue);
                        absoluteRteTestPointIdentifier += (uint)((arrayWidth == null) ? 0 : arrayWidth.Value);
                    }
                }
            }
            else
            {
                DataTypeValue dataTypeValueOfComplexMember;
                // The selected scalar adds its own slot and index; any other scalar holds one slot
                // and adds 1.
                if (stimulusVariable.TryGetDataTypeOfComplexTypeMember(out dataTypeValueOfComplexMember) && !stimulusVariable.ComplexTypeMemberName.Equals(string.Empty, StringComparison.InvariantCulture) && dataTypeValueOfComplexMember == dataTypeValue)
                {
                    var arrayIndexOfComplexMember = stimulusVariable.GetArrayIndexOfComplexMemberName();
                    if (string.Empty.Equals(arrayIndexOfComplexMember, StringComparison.InvariantCulture))
                    {
                        // A selected scalar without an index takes the slot right after the base
                        // identifier.
                        absoluteRteTestPointIdentifier += 1;
                    }
                    else
                    {
                        // uint.Parse throws FormatException or OverflowException when the index
                        // text is not a valid unsigned number.
                        absoluteRteTestPointIdentifier += uint.Parse(arrayIndexOfComplexMember) + 1;
                    }
                }
                else
                {
                    absoluteRteTestPointIdentifier += 1;
                }
            }

            return absoluteRteTestPointIdentifier;
        }

        /// <summary>
        /// Gets the array index off the stimulus variable (if it is a stimulus variable of an array)
        /// </summary>
        /// <param name="stimulusVariable">The stimulus variable</param>
        /// <returns>The array index (if it is a stimulus variable of an array) or an empty string</returns>
        private static string GetArrayIndexOfComplexMemberName(this StimulusVariable stimulusVariable)
        {
            var arrayIndexOfComplexMember = string.Empty;

            if (!string.Empty.Equals(stimulusVariable.ComplexTypeMemberName, StringComparison.InvariantCulture))
            {
                // A name containing exactly one opening bracket splits into two parts. Names with
                // no bracket or with several brackets, such as nested indices, give an empty
                // index.
                var complexTypeMemberName = stimulusVariable.ComplexTypeMemberName.Split(Resources.SquareBracketOpen.ToArray());
                if (complexTypeMemberName.Length == 2)
                {
                    arrayIndexOfComplexMember = complexTypeMemberName[1].Replace(Resources.SquareBracketClose, string.Empty);
                }
            }

            return arrayIndexOfComplexMember;
        }
    }
}
