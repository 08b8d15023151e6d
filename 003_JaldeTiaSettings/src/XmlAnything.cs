using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace JaldeTia.Settings
{
    /// <summary>
    /// Wraps a value whose runtime type is not known at compile time, so an interface-typed
    /// property like Function.fParameters can round-trip through XmlSerializer.
    /// </summary>
    [Serializable]
    public sealed class XmlAnything<T>
        : IXmlSerializable
    {
        public XmlAnything()
        { }

        public XmlAnything(T t)
        {
            Value = t;
        }

        public T Value { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            if (Value == null)
            {
                writer.WriteAttributeString("type", "null");
            }
            else
            {
                Type type = Value.GetType();
                XmlSerializer serial = new XmlSerializer(type);
                // The assembly-qualified name is stored so ReadXml can rebuild the exact concrete
                // type; renaming or moving that type breaks files saved earlier.
                writer.WriteAttributeString("type", type.AssemblyQualifiedName);
                serial.Serialize(writer, Value);
            }
        }

        public void ReadXml(XmlReader reader)
        {
            if (!reader.HasAttributes)
                throw new FormatException("expected a type attribute!");

            string type = reader.GetAttribute("type");

            // Steps past the wrapper's start tag to reach the inner element; for "null" nothing
            // more is read, which assumes the null wrapper is empty.
            reader.Read(); // consume the value
            if (type == "null")
                return; // no more processing required!

            // Only a type that is a T is read, so the file cannot have any other type built; a name
            // that does not resolve to one throws.
            Type valueType = Type.GetType(type);
            if (valueType == null || !typeof(T).IsAssignableFrom(valueType))
                throw new FormatException("unexpected type " + type);
            XmlSerializer serial = new XmlSerializer(valueType);
            Value = (T)serial.Deserialize(reader);

            reader.ReadEndElement();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }
    }
}
