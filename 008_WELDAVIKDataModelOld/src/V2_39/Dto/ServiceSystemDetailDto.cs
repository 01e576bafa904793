using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using System.Collections.Generic;

namespace  WELDAVIK.DataModel.Old.V2_39.Dto
{
    /// <summary>
    /// Classe di passaggio contenente il dettaglio di un impianto
    /// </summary>
    public class ServiceSystemDetailDto
    {
        /// <summary>
        /// Impianto
        /// </summary>
        public IsdmConfigurationSystem ServiceSystem { get; set; }

        /// <summary>
        /// Documenti di congunzione all'impianto
        /// </summary>
        public ICollection<IndmConfigurationAttachment> SystemAttachments { get; set; }

        /// <summary>
        /// Contatti di congunzione all'impianto
        /// </summary>
        public ICollection<IsdmConfigurationSystemContact> SystemContacts { get; set; }
        /// <summary>
        ///  Contatti di appartenenza alla congiunzione impianto
        /// </summary>
        public ICollection<IsdmConfigurationContact> ConfigurationSystemContacts { get; set; }
    }
}
