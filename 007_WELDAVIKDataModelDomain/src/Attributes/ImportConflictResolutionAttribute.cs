/*
 * Property attribute holding a ConflictResolutionType flag set, so operations combine; for
 * example, Insert | Update gives 3. Unlike most attributes here, its value stays settable.
 */
using WELDAVIK.DataModel.Domain.Enums;

namespace WELDAVIK.DataModel.Domain.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class ImportConflictResolutionAttribute : System.Attribute
    {
        public ImportConflictResolutionAttribute(ConflictResolutionType allowedOperations)
        {
            AllowedOperations = allowedOperations;
        }

        public ConflictResolutionType AllowedOperations { get; set; }
    }
}
