/*
 * Abstract configuration template resource on GedmResource that adds one free-text note; no
 * constructor sets IndmNote, so it starts null.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationActivityTemplate : GedmResource,
        IConfigurationData
    {
        public string IndmNote
        {
            get;
            set;
        }
    }
}
