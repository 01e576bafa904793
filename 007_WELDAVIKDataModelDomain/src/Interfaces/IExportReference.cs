/*
 * Export data: a record-validity flag plus external and internal client ids and client-tenant ids,
 * four strings in total.
 */
namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IExportReference
    {
        bool IndmInValidRecord { get; set; }
        string GedmClientIdExternal { get; set; }
        string GedmClientTenantIdExternal { get; set; }
        string GedmClientIdInternal { get; set; }
        string GedmClientTenantIdInternal { get; set; }
    }
}
