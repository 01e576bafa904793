using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Generic
{
    /// <summary>
    /// Classe base di ogni GEDM Contract
    /// </summary>
    public abstract class GedmObject : IGedmObject
    {
        /// <summary>
        /// Strings start empty and enums start at their default member, so a fresh object
        /// serialises without null strings; Id and GedmGlobalId stay null.
        /// </summary>
        protected GedmObject()
        {
            // Both enums serialise by name because of StringEnumConverter, so renaming a member
            // changes the JSON that is produced.
            GedmAssociationType = default(GedmAssociationType);
            GedmEntityType = string.Empty;
            GedmLocalId = string.Empty;
            GedmName = string.Empty;
            GedmOperation = default(GedmDataOperationKind);
            GedmPassiveStatus = string.Empty;
            GedmSequenceNumberInternal = string.Empty;
        }

        /// <summary>
        /// Indica che siamo di fronte ad un'associazione di tipo strutturata o non strutturata
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }

        /// <summary>
        /// Il GEDM è definito in modo versatile attraverso l’utilizzo di liste di proprietà che hanno lo scopo di ampliare la semantica del contratto dati. 
        /// Ad oggi le liste di proprietà supportate sono le seguenti:
        /// 
        /// GedmAttributeClass: classe di attributi descrittivi dell’oggetto GEDM. 
        /// La stringa deve essere in inglese e sono previsti al momento i seguenti valori:  
        ///  - indmAttributes 
        ///  - indmCustomAttributes 
        ///  - indmLocalizedAttributes 
        ///  - indmLocalizedCustomAttributes 
        ///</summary>
        public string GedmAttributeClass { get; set; }

        /// <summary>
        /// Rappresenta l'oggeto GEDM specifico.
        /// Il valore deve essere preso dall'enumerativo del tipo specifico di message.
        ///</summary>
        public string GedmEntityType { get; set; }

        /// <summary>
        /// Contiene l'identificativo globale dell'oggetto GEDM fra le piattaforme gestionali.
        /// </summary>
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Contiene l'identificativo locale dell'oggetto GEDM all'interno di una determinata piattaforma 
        /// gestionale.
        /// </summary>
        public string GedmLocalId { get; set; }

        /// <summary>
        /// Descrizione testuale dell'oggetto GEDM. Il campo è obbligatorio.
        /// </summary>
        public string GedmName { get; set; }

        /// <summary>
        /// Contiene l’attributo GEDM del tipo di oggetto.
        /// </summary>
        public string GedmObjectRole { get; set; }

        /// <summary>
        /// Campo obbligatorio che rappresenta l’operazione di processo:
        /// Insert, Update, Show, Delete
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind GedmOperation { get; set; }

        /// <summary>
        /// Contiene alcuni attributi passive per lo svolgimento di alcune integrazioni di compatibilità.
        /// </summary>
        public string GedmPassiveStatus { get; set; }

        /// <summary>
        /// Contiene alcuni attributi passive per lo svolgimento di alcune integrazioni di compatibilità.
        /// </summary>
        public string GedmSequenceNumberInternal { get; set; }

        #region Proxy Class - IData and IDataIdentifier implementation

        /// <summary>
        /// Identificazione univoca sull'archivio, valorizzato con il GedmGlobalId dell'oggetto corrente
        /// </summary>
        [JsonProperty("id")]
        [NavigationIgnore(true)]
        [ExportIgnore(ignore: true)]
        public string Id { get; set; }

        /// <summary>
        /// Token gestione optimistic-concurrency e data del gestione delle versioni di record
        /// </summary>
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        [CompareIgnore]
        public byte[] Version { get; set; }

        /// <summary>
        /// Data di creazione del record nell'archivio fisico
        /// </summary>
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        [CompareIgnore]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Data di aggiornamento dell'oggetto a partire dall'ultima modifica
        /// (non assimilabile a <see cref="Version"/>)
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Flag booleano di cancellazione record (se true il record è stato marcato per la cancellazione)
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        #endregion

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
