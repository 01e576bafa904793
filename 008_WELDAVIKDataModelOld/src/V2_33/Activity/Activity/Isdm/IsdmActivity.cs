/*
 * Concrete activity that links a category, a customer, a processor and an employee, each by id and
 * by configuration object, and that owns a list of attachments. Its navigation rules name
 * IsdmActivityAttachment as the child and IsdmActivityHeader as the parent, both through the
 * IsdmActivityId key. The child rule's true flag matches the one IsdmActivityAttachment.GetParent
 * uses, and the parent rule's false flag matches the one IsdmActivityHeader's child rule uses.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Activity.Activity.Isdm;

using System.Collections.Generic;
using Configuration.Configuration.Isdm;
using Domain.Attributes;
using Domain.Interfaces;
using Indm;

[Schema("Activity")]
[CreateUpdate]
[Employee("IsdmEmployee")]
public class IsdmActivity : IndmActivity,
    IExportReference,
    INavigationRules
{
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmCategoryId { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmCustomerId { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmProcessorId { get; set; }
    
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmEmployeeId { get; set; }

    public ICollection<NavigationRule> GetChildItems() =>
    [
        new(typeof(IsdmActivityAttachment), "IsdmActivityId", true)
    ];

    public ICollection<NavigationRule> GetParent() =>
    [
        new(typeof(IsdmActivityHeader), "IsdmActivityId", false)
    ];

    /// <summary>
    /// Starts as an empty list, so documents can be added without a null check. The Relationship
    /// attribute on IsdmActivityAttachment.IsdmActivityId names this collection as the other end of
    /// that key.
    /// </summary>
    public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; } = new List<IsdmActivityAttachment>();

    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationContact IsdmCustomer { get; set; }

    /// <summary>
    /// Processor and Employee share the same configuration type, but they are separate links, each
    /// with its own id.
    /// </summary>
    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }
}
