// Plain stand-in for the host tool: the component framework that loads plug-in components, with
// only the members that the component, the example and the tests call.
namespace torneTec.SystemDesk.ComponentFoundation
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Base of a plug-in component.
    /// </summary>
    public abstract class ComponentBase
    {
        /// <summary>
        /// Runs the component's lifecycle as the host does when it loads the component.
        /// </summary>
        public void Initialize()
        {
            this.CreateParts();
            this.CreateMultiPorts();
            this.ConnectProvidedInternal();
            this.ConnectRequiredInternal();
        }

        protected abstract void CreateParts();

        protected abstract void CreateMultiPorts();

        protected abstract void ConnectProvidedInternal();

        protected abstract void ConnectRequiredInternal();

        protected MultiPort CreateMultiPort(string name, string ownerName, Type interfaceType)
        {
            return new MultiPort();
        }

        protected T CreateIncludedComponentPart<T>() where T : new()
        {
            return new T();
        }
    }

    /// <summary>
    /// Base of a part of a component.
    /// </summary>
    /// <typeparam name="TComponent">The type of the component.</typeparam>
    public abstract class ComponentPartBase<TComponent> where TComponent : ComponentBase
    {
    }

    /// <summary>
    /// A port through which a component offers its services.
    /// </summary>
    public class MultiPort
    {
        private readonly IDictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type type, object service)
        {
            this.services[type] = service;
        }

        public object GetService(Type type)
        {
            object service;
            return this.services.TryGetValue(type, out service) ? service : null;
        }
    }
}
