// Plain stand-in for the host tool: the foundation of its model entities, with only the members
// that the component, the example and the tests call.
namespace torneTec.SystemDesk.Entities.EntityFoundation.Core
{
    using System;

    /// <summary>
    /// An element of the model.
    /// </summary>
    public interface IBaseElement
    {
        Guid Id { get; }

        IBaseElement Owner { get; }
    }

    /// <summary>
    /// An element of the model with its own id and an owner.
    /// </summary>
    public class BaseElement : IBaseElement
    {
        public Guid Id { get; } = Guid.NewGuid();

        public IBaseElement Owner { get; set; }

        /// <summary>
        /// Gets the nearest owner of the given type above an element, or null when there is none.
        /// </summary>
        public static T GetFirstOwnerOfType<T>(IBaseElement element) where T : class, IBaseElement
        {
            for (var owner = element.Owner; owner != null; owner = owner.Owner)
            {
                if (owner is T)
                {
                    return (T)owner;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// An element with a name.
    /// </summary>
    public class NamedEntity : BaseElement
    {
        public string Name { get; set; }

        /// <summary>
        /// Gets the names from the topmost named owner down to this element, each after a '/'.
        /// </summary>
        public string QualifiedName
        {
            get
            {
                var owner = this.Owner as NamedEntity;
                return (owner == null ? string.Empty : owner.QualifiedName) + "/" + this.Name;
            }
        }
    }
}

namespace torneTec.SystemDesk.Entities.EntityFoundation.TypedElements
{
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;
    using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;

    /// <summary>
    /// An element that holds a value of a data type, or an array of them.
    /// </summary>
    public class ValueElement : NamedEntity
    {
        public DataTypeValue DataType { get; set; }

        public int ArrayWidth { get; set; }

        public bool CheckGetArrayWidth()
        {
            return this.ArrayWidth > 0;
        }
    }
}

// The helper imports these two namespaces and calls nothing of them. A namespace reaches another
// assembly only through a type in it, so each holds one empty internal class.
namespace torneTec.SystemDesk.Entities.EntityFoundation.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace torneTec.SystemDesk.Entities.SystemIO
{
    internal static class NamespaceMarker
    {
    }
}
