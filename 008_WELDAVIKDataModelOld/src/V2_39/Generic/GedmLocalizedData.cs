using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Generic
{
    /// <summary>
    /// Rappresenta una proxy class per la gestione delle localizzazioni di Name, Attributi, Custom Attributi e Misceallanea
    /// (non specificato nelle specifiche)
    /// </summary>
    [Schema(SchemaAttribute.Gedm)]
    public class GedmLocalizedData : IData, IDataIdentifier
    {
        /// <summary>
        /// Language and value start empty; GedmGlobalId and Id are left null.
        /// </summary>
        public GedmLocalizedData()
        {
            GedmLanguageId = string.Empty;
            GedmValue = string.Empty;
        }

        /// <summary>
        /// Lingua
        /// </summary>
        public string GedmLanguageId { get; set; }

        /// <summary>
        /// Valore relativo alla gestione delle localizzazioni
        /// </summary>
        public string GedmValue { get; set; }

        /// <summary>
        /// Rappresenta il GedmGlobalId dell'oggetto a cui si riferisce la localizzazione
        ///</summary>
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
        /// Campo reservato per la gestione dell'optimistic concurrency check, data di l'aggiornamento del record dall'archivio fisco,
        /// valorizzato con il binary version
        /// </summary>
        public byte[] Version { get; set; }


        /// <summary>
        /// Data di creazione del record nell'archivio fisico
        /// </summary>
        public DateTimeOffset? CreatedAt { get; set; }


        /// <summary>
        /// Data di aggiornamento del record nell'archivio fisico, valorizzato a partire dalla version
        /// </summary>
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Flag booleano di cancellazione record (se true il record è stato marcato per la cancellazione)
        /// </summary>
        public bool Deleted { get; set; }

        #endregion
    }
}
