namespace WELDAVIK.DataModel.Old.V2_39.Dto
{
    /// <summary>
    /// Classe di passaggio contenente le informazioni di base di un impianto
    /// </summary>
    public class ServiceSystemDto
    {
        /// <summary>
        /// Flat summary of a service system, with its address and serial number, used for transfer.
        /// </summary>
        public string Id { get; set; }
        public string LocalId { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
    }
}
