/*
 * Scope data for responses whose equality and hash use only ScopeId, ignoring name and
 * description.
 */
namespace WELDAVIK.Licensing.Shared
{
    public class ScopeResponse
    {
        public string ScopeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as ScopeResponse;

            if (other == null)
                return false;

            return other.ScopeId == ScopeId;
        }

        public override int GetHashCode()
        {
            // Requires a non-null ScopeId; a null one throws here.
            return ScopeId.GetHashCode();
        }
    }
}
