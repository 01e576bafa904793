/*
 * Flat, string-only summary of a service system: two identifiers, name, serial number and postal
 * address fields.
 */
namespace WELDAVIK.DataModel.Old.V2_38.Dto;

public class ServiceSystemDto
{
    public string Id { get; set; }
    public string LocalId { get; set; }
    public string Name { get; set; }
    public string SerialNumber { get; set; }
    public string Street { get; set; }
    public string City { get; set; }
    public string PostCode { get; set; }
}
