/*
 * Three property bags with no logic: EmailBodyData groups texts and three lists, and each list
 * stays null until assigned because none has an initializer.
 */
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Email
{
    /// <summary>
    /// Content of a protocol e-mail: texts, recipients and the protocols' links.
    /// </summary>
    public class EmailBodyData
    {
        public string AppUserFullName { get; set; }
        public string Subject { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string OrderName { get; set; }
        public string OrderItemName { get; set; }
        public string TaskName { get; set; }
        public List<Recipient> Recipients { get; set; }
        public List<Recipient> PossibleRecipients { get; set; }
        public List<EmailAttachment> AttachmentLinks { get; set; }
    }

    /// <summary>
    /// One entry of AttachmentLinks, pairing a display name with a link and a local path.
    /// </summary>
    public class EmailAttachment
    {
        public string Name { get; set; }
        public string Link { get; set; }
        public string LocalPath { get; set; }
    }

    /// <summary>
    /// Serves both Recipients and PossibleRecipients; it defines no equality, so two entries with
    /// the same Email are distinct objects.
    /// </summary>
    public class Recipient
    {
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
