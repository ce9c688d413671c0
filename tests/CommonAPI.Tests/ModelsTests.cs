/*
 * Round-trips the Job and MappingCollection models through XmlSerializer to check element names,
 * attributes and enum values. Two helpers do the string work, and each test asserts on both the
 * XML text and the rebuilt object.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class ModelsTests
    {
        /// <summary>
        /// Serializes into a string so the tests can search the XML text.
        /// </summary>
        private static string Serialize<T>(T value)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        /// <summary>
        /// Rebuilds an object from text made by Serialize. Any T used must be
        /// XmlSerializer-compatible.
        /// </summary>
        private static T Deserialize<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void JobRoundTripsThroughXml()
        {
            // Covers a nested Credential and a list of Items, including two enum fields.
            Job job = new Job
            {
                Id = "job-1",
                Name = "Nightly",
                SourceCredential = new Credential { TenantId = "tenant", Domain = "src.com" },
                MailBoxUsersList = new List<Items> { new Items { Id = "u1", ExchangeType = Type.contact, Status = StatusEnum.Failed } }
            };

            string xml = Serialize(job);
            Job copy = Deserialize<Job>(xml);

            // Id has to be written as an XML attribute, not as a child element.
            Assert.Contains("Id=\"job-1\"", xml);
            Assert.Equal("Nightly", copy.Name);
            Assert.Equal("tenant", copy.SourceCredential.TenantId);
            // Type here is the CommonAPI enum, since System is not imported.
            Assert.Equal(Type.contact, copy.MailBoxUsersList[0].ExchangeType);
            Assert.Equal(StatusEnum.Failed, copy.MailBoxUsersList[0].Status);
        }

        [Fact]
        public void MappingCollectionUsesUserMappingsAndMappingElements()
        {
            MappingCollection mappings = new MappingCollection();
            mappings.Mappings.Add(new Items { Id = "a", Name = "alice" });

            string xml = Serialize(mappings);
            MappingCollection copy = Deserialize<MappingCollection>(xml);

            // The root element must be named UserMappings and each entry Mapping. This is the name
            // mapping the file format depends on.
            Assert.Contains("<UserMappings", xml);
            Assert.Contains("<Mapping>", xml);
            Assert.Equal("alice", Assert.Single(copy.Mappings).Name);
        }
    }
}
