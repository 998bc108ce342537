using System.IO;
using System.Xml.Serialization;

namespace CommonLibrary.Utility
{
    /// <summary>
    /// Writes an object as XML text and reads it back, for settings kept in string properties.
    /// </summary>
    public static class XmlSerializerHelper
    {
        public static string Serialize<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
