/*
 * Serves a fixed in-memory set of coworker assignments, each with one attachment, built once in
 * the constructor and kept for the life of the service. Callers read the held list and change
 * items on it, and the sync methods then mark attachments as downloaded before a fixed two-second
 * wait. The seed builder composes each entry from small fill helpers that set employee, resource
 * allocation and order fields, and it creates the attachment last from values those helpers have
 * already set. Contact lookups are passed on to the injected contact service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Coworkers;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Coworkers;
using WELDAVIK.DataModel.Enums.Confirmation;
using System.ComponentModel.DataAnnotations.Schema;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Coworkers;

public class MockCoworkerService : ICoworkerService
{
    /// <summary>
    /// This is the one list that GetCoworkersAsync hands out and that the sync methods scan, so
    /// changes callers make on its items, such as selection, are what the sync methods see.
    /// </summary>
    private List<ICoworker> _items;
    private IContactService _contactService;

    #region constructor and data
    public MockCoworkerService(IContactService contactService)
    {
        this._contactService = contactService;
        // Seeding happens here, so each new instance gets fresh Guid ids and start dates relative
        // to the current time.
        this._items = _CreateData();
    }

    private IAttachment _CreateAttachment(string name, string creatorId, string resourceAllocationId)
    {
        return new Attachment
        {
            Id = Guid.NewGuid().ToString(),
            Name = name,
            CreatorId = creatorId,
            OrderItemId = MockServiceOrderItemService.OrderItemId1,
            ResourceAllocationId = resourceAllocationId,
            UsageType = IndmAttachmentUsageType.External,
            OnlineStorageUrl = "some online storage path for " + name,
            CloudStatus = AttachmentCloudStatus.ToDownload,
            MimeType = @"application/msword",
            LocalStoragePath = "local storage path for " + name,
            AttachmentType = IndmAttachmentType.Protocol,
            FileSize = 2000
        };
    }

    private void _FillOrderStuff(Coworker c)
    {
        c.OrderId = "OrderId1";
        c.OrderItemId = MockServiceOrderItemService.OrderItemId1;
        c.OrderItemName = "Order Item name";
        c.OrderReference = "Order reference";
    }

    /// <summary>
    /// Each allocation helper sets a status, id, name and start; starts are offsets from UtcNow
    /// (here two days ahead), so they move with the clock rather than being fixed dates.
    /// </summary>
    private void _FillResourceAllocation1(Coworker c)
    {
        c.Status = IndmConfirmationStatus.Finished;
        c.ResourceAllocationId = "ResourceAllocationId1";
        c.ResourceAllocationName = "Repair CNC machine";
        c.ResourceAllocationStart = DateTime.UtcNow.AddDays(2);
    }

    private void _FillResourceAllocation2(Coworker c)
    {
        c.Status = IndmConfirmationStatus.Created;
        c.ResourceAllocationId = "ResourceAllocationId2";
        c.ResourceAllocationName = "Machine burn in";
        c.ResourceAllocationStart = DateTime.UtcNow.AddDays(5);
    }

    private void _FillResourceAllocation3(Coworker c)
    {
        c.Status = IndmConfirmationStatus.Rejected;
        c.ResourceAllocationId = "ResourceAllocationId3";
        c.ResourceAllocationName = "Service coffee machine";
        c.ResourceAllocationStart = DateTime.UtcNow.AddDays(8);
    }

    private void _FillResourceAllocation4(Coworker c)
    {
        c.Status = IndmConfirmationStatus.Rejected;
        c.ResourceAllocationId = "ResourceAllocationId4";
        c.ResourceAllocationName = "Clean my computer";
        c.ResourceAllocationStart = null;
    }

    private void _FillResourceAllocation5(Coworker c)
    {
        c.Status = IndmConfirmationStatus.Finished;
        c.ResourceAllocationId = "ResourceAllocationId5";
        c.ResourceAllocationName = "Clean my table";
        c.ResourceAllocationStart = null;
    }

    /// <summary>
    /// Copies one contact into the coworker: ContactId is what GetContactAsync later looks up, both
    /// EmployeeId and CreatorId take the contact's email, and the full name is last name, a space,
    /// then first name.
    /// </summary>
    private void _FillEmployee1(Coworker c)
    {
        c.ContactId = MockContactService.ContactEmployeeConnor.Id;
        c.EmployeeId = MockContactService.ContactEmployeeConnor.Email;
        c.EmployeeFullName = MockContactService.ContactEmployeeConnor.LastName + " " + MockContactService.ContactEmployeeConnor.FirstName;
        c.CreatorId = MockContactService.ContactEmployeeConnor.Email;
    }

    private void _FillEmployee2(Coworker c)
    {
        c.ContactId = MockContactService.ContactEmployeeMorty.Id;
        c.EmployeeId = MockContactService.ContactEmployeeMorty.Email;
        c.EmployeeFullName = MockContactService.ContactEmployeeMorty.LastName + " " + MockContactService.ContactEmployeeMorty.FirstName;
        c.CreatorId = MockContactService.ContactEmployeeMorty.Email;
    }

    private void _FillEmployee3(Coworker c)
    {
        c.ContactId = MockContactService.ContactEmployeeBart.Id;
        c.EmployeeId = MockContactService.ContactEmployeeBart.Email;
        c.EmployeeFullName = MockContactService.ContactEmployeeBart.LastName + " " + MockContactService.ContactEmployeeBart.FirstName;
        c.CreatorId = MockContactService.ContactEmployeeBart.Email;
    }

    /// <summary>
    /// Builds seven entries: three for the first employee on the first allocation, two for the
    /// first employee on the second allocation, and two for the second employee on the third; all
    /// share the same order fields.
    /// </summary>
    private List<ICoworker> _CreateData()
    {
        var list = new List<ICoworker>();

        var a = new Coworker
        {
        };
        a.Id = Guid.NewGuid().ToString();
        _FillEmployee1(a);
        _FillResourceAllocation1(a);
        _FillOrderStuff(a);
        // The attachment must be created after the fill helpers run, because it takes CreatorId
        // and ResourceAllocationId from the coworker; created earlier, it would get their unset
        // values.
        a.Attachment = _CreateAttachment("Protocol A1.Doc", a.CreatorId, a.ResourceAllocationId);
        // The coworker also carries flat copies of the attachment id, online storage URL and name,
        // taken once here; they do not follow later changes to the attachment.
        a.AttachmentId = a.Attachment.Id;
        a.AttachmentFileUri = a.Attachment.OnlineStorageUrl;
        a.AttachmentName = a.Attachment.Name;
        list.Add(a);

        var b = new Coworker();
        b.Id = Guid.NewGuid().ToString();
        _FillEmployee1(b);
        _FillResourceAllocation1(b);
        _FillOrderStuff(b);
        b.Attachment = _CreateAttachment("Protocol A2.Doc", b.CreatorId, b.ResourceAllocationId);
        b.AttachmentId = b.Attachment.Id;
        b.AttachmentFileUri = b.Attachment.OnlineStorageUrl;
        b.AttachmentName = b.Attachment.Name;
        list.Add(b);

        var c = new Coworker();
        c.Id = Guid.NewGuid().ToString();
        _FillEmployee1(c);
        _FillResourceAllocation1(c);
        _FillOrderStuff(c);
        c.Attachment = _CreateAttachment("Protocol A3.Pdf", c.CreatorId, c.ResourceAllocationId);
        c.AttachmentId = c.Attachment.Id;
        c.AttachmentFileUri = c.Attachment.OnlineStorageUrl;
        c.AttachmentName = c.Attachment.Name;
        // Only this entry is switched to a PDF type, after the flat copies are taken; the name
        // already ends in .Pdf and no copied field holds the MIME type, so nothing else needs
        // updating.
        c.Attachment.MimeType = "application/pdf";
        list.Add(c);

        var d = new Coworker();
        d.Id = Guid.NewGuid().ToString();
        _FillEmployee1(d);
        _FillOrderStuff(d);
        _FillResourceAllocation2(d);
        d.Attachment = _CreateAttachment("Protocol A A 1.Doc", d.CreatorId, d.ResourceAllocationId);
        d.AttachmentId = d.Attachment.Id;
        d.AttachmentFileUri = d.Attachment.OnlineStorageUrl;
        d.AttachmentName = d.Attachment.Name;
        list.Add(d);

        var e = new Coworker();
        e.Id = Guid.NewGuid().ToString();
        _FillEmployee1(e);
        _FillOrderStuff(e);
        _FillResourceAllocation2(e);
        e.Attachment = _CreateAttachment("Protocol A A 2.Doc", e.CreatorId, e.ResourceAllocationId);
        e.AttachmentId = e.Attachment.Id;
        e.AttachmentFileUri = e.Attachment.OnlineStorageUrl;
        e.AttachmentName = e.Attachment.Name;
        list.Add(e);

        var f = new Coworker();
        f.Id = Guid.NewGuid().ToString();
        _FillEmployee2(f);
        _FillResourceAllocation3(f);
        _FillOrderStuff(f);
        f.Attachment = _CreateAttachment("Protocol B1", f.CreatorId, f.ResourceAllocationId);
        f.AttachmentId = f.Attachment.Id;
        f.AttachmentFileUri = f.Attachment.OnlineStorageUrl;
        f.AttachmentName = f.Attachment.Name;
        list.Add(f);

        var g = new Coworker();
        g.Id = Guid.NewGuid().ToString();
        _FillEmployee2(g);
        _FillResourceAllocation3(g);
        _FillOrderStuff(g);
        g.Attachment = _CreateAttachment("Protocol B2", g.CreatorId, g.ResourceAllocationId);
        g.AttachmentId = g.Attachment.Id;
        g.AttachmentFileUri = g.Attachment.OnlineStorageUrl;
        g.AttachmentName = g.Attachment.Name;
        list.Add(g);

        return list;
    }
    #endregion

    #region public methods
    /// <summary>
    /// Returns the held list itself for any order item id, not a filtered list or a copy, so adding
    /// or removing items through the result changes what later calls and the sync methods see.
    /// </summary>
    public Task<List<ICoworker>> GetCoworkersAsync(string orderItemId)
    {
        return Task.FromResult(this._items);
    }

    /// <summary>
    /// Marks every held attachment as downloaded before the delay, so a caller that reads statuses
    /// while the task is still pending already sees the new state.
    /// </summary>
    public async Task SynchronizeAsync(bool forceSyncSettings = false, bool forceSyncContent = false)
    {
        this._SetAttachmentStatusAsDownloaded();
        await Task.Delay(2000);
    }

    /// <summary>
    /// Behaves like the overload above: the status change covers the whole held list.
    /// </summary>
    public async Task SynchronizeAsync(ICollection<ICoworker> coworkers, bool forceSyncSettings = false, bool forceSyncContent = false)
    {
        this._SetAttachmentStatusAsDownloaded();
        await Task.Delay(2000);
    }

    /// <summary>
    /// Picks attachments by the IsSelected flag on the held items, which works because callers set
    /// selection on the same instances GetCoworkersAsync returned; unselected items and items
    /// without an attachment keep their status.
    /// </summary>
    public async Task SynchronizeSelectedAttachmentsAsync(ICollection<ICoworker> coworkers, bool forceSyncSettings = false, bool forceSyncContent = false)
    {
        foreach (var item in this._items.Where(t => t.IsSelected))
        {
            if (item.Attachment is not null) { item.Attachment.CloudStatus = AttachmentCloudStatus.Downloaded; }
        }
        await Task.Delay(2000);
    }

    /// <summary>
    /// Shared by both SynchronizeAsync overloads; items whose Attachment is null are skipped.
    /// </summary>
    private void _SetAttachmentStatusAsDownloaded()
    {
        foreach (var item in this._items)
        {
            if (item.Attachment is not null) { item.Attachment.CloudStatus = AttachmentCloudStatus.Downloaded; }
        }
    }

    /// <summary>
    /// Returns null without calling the contact service when ContactId is null or empty; otherwise
    /// the result is whatever the contact service returns for that id.
    /// </summary>
    public async Task<IContact?> GetContactAsync(ICoworker coworker)
    {
        if (coworker.ContactId.IsNullOrEmpty()) { return null; }

        return await this._contactService.GetContactAsync(coworker.ContactId);
    }

    #endregion
}
