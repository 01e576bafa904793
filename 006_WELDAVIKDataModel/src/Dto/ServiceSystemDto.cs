/*
 * Flat summary of a service system: its ids, name, serial number and address fields, all plain
 * strings with no defaults.
 */
namespace WELDAVIK.DataModel.Dto
{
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
}
