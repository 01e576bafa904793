/*
 * Extends IData with the Gedm entity fields; the association type and operation kind read as
 * NotSet when unassigned. GedmGlobalId matches IDataIdentifier's member by name, although
 * IGedmObject does not inherit that interface.
 */
using WELDAVIK.DataModel.Domain.Data;

namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IGedmObject : IData
    {
        GedmAssociationType GedmAssociationType { get; set; }
        string GedmAttributeClass { get; set; }
        string GedmEntityType { get; set; }
        string GedmGlobalId { get; set; }
        string GedmLocalId { get; set; }
        string GedmName { get; set; }
        string GedmObjectRole { get; set; }
        GedmDataOperationKind GedmOperation { get; set; }
        string GedmPassiveStatus { get; set; }
        string GedmSequenceNumberInternal { get; set; }
            
    }
}
