/*
 * Holds a tenant id, client id, client secret, domain and id with a local-origin flag, and pairs a
 * source with a destination credential.
 */
namespace CommonAPI
{
    public class Credential
    {
        public string TenantId { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Domain { get; set; }
        public string Id { get; set; }
        public bool isAddedLocally { get; set; }
    }
    public class JobCredentialWrapper
    {
        public Credential Source { get; set; }
        public Credential Destination { get; set; }
    }
}
