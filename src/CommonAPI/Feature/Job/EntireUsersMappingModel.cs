/*
 * Two wrappers around lists of Items, one plain and one with an explicit XML root, both starting
 * empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
namespace CommonAPI
{
    public class EntireUsersMappingModel
    {
        public List<Items> UserMappings { get; set; } = new List<Items>();
    }

    [XmlRoot("UserMappings")]
    public class MappingCollection
    {
            /// <summary>
            /// XmlElement on the list writes each item as a "Mapping" element directly under the
            /// "UserMappings" root, with no wrapper element.
            /// </summary>
            [XmlElement("Mapping")]
            public List<Items> Mappings { get; set; } = new List<Items>();
    }
}
