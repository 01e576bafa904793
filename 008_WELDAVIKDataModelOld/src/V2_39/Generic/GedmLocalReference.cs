using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Generic
{
    /// <summary>
    /// Rappresenta una proxy class per la gestione di un riferimento locale (Passivo) verso un GedmObject o tipo 
    /// derivato (Target)
    /// </summary>
    [Schema(SchemaAttribute.Gedm)]
    [Single]
    public class GedmLocalReference : ILocalReference
    {
        /// <summary>
        /// All three identifiers start empty, so a new reference points at no target.
        /// </summary>
        public GedmLocalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
            GedmLocalId = string.Empty;
        }

        /// <summary>
        /// Tipo del Target del riferimento
        /// </summary>
        public string GedmEntityType { get; set; }

        /// <summary>
        /// Identificativo locale del Target del riferimento
        /// </summary>
        public string GedmLocalId { get; set; }

        /// <summary>
        /// Identificativo globale del Target del riferimento
        /// </summary>
        public string GedmGlobalId { get; set; }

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
    }
}
