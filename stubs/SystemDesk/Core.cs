// Plain stand-in for the host tool: its message and environment types, with only the members
// that the component, the example and the tests call.
namespace torneTec.SystemDesk.Core
{
    using System.Collections.Generic;
    using System.Linq;

    using torneTec.SystemDesk.Entities.EntityFoundation.Core;

    /// <summary>
    /// Severity of a message.
    /// </summary>
    public enum Severity
    {
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// How the host shows a message.
    /// </summary>
    public enum DialogFormat
    {
        Link
    }

    /// <summary>
    /// A message with its parameters and child messages.
    /// </summary>
    public class RawMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RawMessage"/> class.
        /// </summary>
        /// <param name="severity">The severity.</param>
        public RawMessage(Severity severity)
        {
            this.Severity = severity;
        }

        public Severity Severity { get; private set; }

        public string ModuleName { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public int MessageCode { get; set; }

        public DialogFormat DialogFormat { get; set; }

        /// <summary>
        /// Gets the parameters as pairs of text and link info; the link info is null for plain text.
        /// </summary>
        public IList<KeyValuePair<string, string>> Parameters { get; } = new List<KeyValuePair<string, string>>();

        public IList<RawMessage> Children { get; } = new List<RawMessage>();

        public void AddParameter(string text)
        {
            this.AddParameter(text, null);
        }

        public void AddParameter(string text, string linkInfo)
        {
            this.Parameters.Add(new KeyValuePair<string, string>(text, linkInfo));
        }

        public void AddChild(RawMessage message)
        {
            this.Children.Add(message);
        }
    }

    /// <summary>
    /// Renders messages and encodes the links of their parameters.
    /// </summary>
    public static class MessageForwarder
    {
        /// <summary>
        /// Encodes the link to an entity as <c>kind:id</c>.
        /// </summary>
        public static string EncodeParameterLinkInfo(string kind, IBaseElement entity)
        {
            return kind + ":" + entity.Id;
        }

        /// <summary>
        /// Gets the text of a message: <c>ModuleName Main-Sub-Code: </c> and its parameters' texts.
        /// </summary>
        public static string GetMessageText(RawMessage message)
        {
            return string.Format("{0} {1}-{2}-{3}: {4}", message.ModuleName, message.MainModuleNumber, message.SubModuleNumber, message.MessageCode, string.Join(", ", message.Parameters.Select(parameter => parameter.Key)));
        }
    }

    /// <summary>
    /// The host's environment.
    /// </summary>
    public static class EnvironmentManager
    {
        public static string ApplicationBuildVersion
        {
            get { return typeof(EnvironmentManager).Assembly.GetName().Version.ToString(); }
        }
    }

    /// <summary>
    /// A read-only wrapper of a dictionary.
    /// </summary>
    public class ReadOnlyDictionary<TKey, TValue> : System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>
    {
        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        {
        }
    }
}
