// Plain stand-in for the host tool: its software system entities, with only the members that the
// component, the example and the tests call.
namespace torneTec.SystemDesk.Entities.SoftwareSystems.Datatype
{
    using System.Collections.Generic;

    using torneTec.SystemDesk.Entities.EntityFoundation.Core;

    /// <summary>
    /// The base types; lower-cased they are the C type names.
    /// </summary>
    public enum BaseTypeEnum
    {
        Boolean,
        UInt8,
        SInt8,
        UInt16,
        SInt16,
        UInt32,
        SInt32,
        Float32,
        Float64,
        Array,
        Struct
    }

    /// <summary>
    /// A data type: a base type, the elements of a struct, or an array of the base type.
    /// </summary>
    public class DataTypeValue : NamedEntity
    {
        public BaseTypeEnum BaseType { get; set; }

        public IList<DataTypeStructElement> DataTypeStructElements { get; } = new List<DataTypeStructElement>();

        public int ArrayWidth { get; set; }

        public bool CheckGetArrayWidth()
        {
            return this.ArrayWidth > 0;
        }
    }

    /// <summary>
    /// An element of a struct data type.
    /// </summary>
    public class DataTypeStructElement
    {
        public string Name { get; set; }

        public DataTypeValue DataType { get; set; }
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.InterfaceElements
{
    using System.Collections.Generic;

    using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
    using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;

    /// <summary>
    /// A data element of a port.
    /// </summary>
    public class DataElementValue : ValueElement
    {
        public IList<RunnableValue> AccessingRunnables { get; } = new List<RunnableValue>();
    }

    /// <summary>
    /// An argument of an operation.
    /// </summary>
    public class OperationArgumentValue : ValueElement
    {
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour
{
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;

    /// <summary>
    /// A runnable of a software component.
    /// </summary>
    public class RunnableValue : NamedEntity
    {
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent
{
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;

    /// <summary>
    /// An atomic software component.
    /// </summary>
    public class AtomicSoftwareComponentValue : NamedEntity
    {
    }

    /// <summary>
    /// A port of a software component.
    /// </summary>
    public class PortValue : NamedEntity
    {
    }
}
