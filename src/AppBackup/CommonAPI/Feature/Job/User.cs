/*
 * A user record with an id, a name, two on/off flags and a destination path string.
 */
using System.Xml.Serialization;
namespace CommonAPI
{
    public class User
    {
        public string UserId { get; set; }
        public string Name { get; set; }
        public bool isDrive {  get; set; }
        public bool isMail {  get; set; }
        public string destinationpath {  get; set; }
    }
}
