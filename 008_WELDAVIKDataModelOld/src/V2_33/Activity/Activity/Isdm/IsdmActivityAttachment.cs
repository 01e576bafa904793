/*
 * Concrete attachment that belongs to one IsdmActivity through IsdmActivityId and links a file
 * category by id and by object. It has no children, and its single parent rule points back at the
 * activity.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Activity.Activity.Isdm;

using System.Collections.Generic;
using Configuration.Configuration.Isdm;
using Domain.Attributes;
using Domain.Interfaces;
using Indm;
using Newtonsoft.Json;

[Schema("Activity")]
[CreateUpdate]
public class IsdmActivityAttachment : IndmActivityAttachment,
    IExportReference,
    INavigationRules
{
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmCategoryId { get; set; }
    
    /// <summary>
    /// The Relationship attribute names IsdmActivity and its IsdmDocuments collection as the other
    /// side of this key.
    /// </summary>
    [CompareIgnore]
    [ExportIgnore(true)]
    [Relationship("IsdmActivity", "IsdmDocuments")]
    public string IsdmActivityId { get; set; }

    /// <summary>
    /// JsonIgnore keeps the parent activity out of this object's JSON. Without it, serializing an
    /// activity would loop through its documents and back to the activity.
    /// </summary>
    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmActivity IsdmActivity { get; set; }

    public ICollection<NavigationRule> GetChildItems() =>
        null;

    public ICollection<NavigationRule> GetParent() =>
    [
        new(typeof(IsdmActivity), "IsdmActivityId", typeof(IsdmActivityAttachment), true)
    ];

    /// <summary>
    /// This category uses IsdmConfigurationFileCategory, a different type from IsdmActivity's
    /// category.
    /// </summary>
    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationFileCategory IsdmCategory { get; set; }
}
