/*
 * Client data for responses whose equality uses only ClientId and ScopeId, so instances differing
 * only in Name or Description count as equal in sets and dictionaries.
 */
namespace WELDAVIK.Licensing.Shared
{
    public class ClientResponse
    {
        public string Name { get; set; }

        public string ClientId { get; set; }

        public string ScopeId { get; set; }

        public string Description { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as ClientResponse;

            if (other == null)
                return false;

            return other.ClientId == ClientId && other.ScopeId == ScopeId;
        }

        public override int GetHashCode()
        {
            // Null ids join as empty text, so this does not throw.
            return (ScopeId + "_" + ClientId).GetHashCode();
        }
    }
}
