namespace WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation
{
	/// <summary>
	/// Attachment Typ von
	/// </summary>
	public enum IndmAttachmentType
	{
		/// <summary>
		/// Template
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentType_Template" )]
		Template	    = 0,
		/// <summary>
		/// Protocol
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentType_Protocol" )]
		Protocol	    = 1,
		/// <summary>
		/// Attachment
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentType_Attachment" )]
		Attachment	    = 2,
		/// <summary>
		/// ReferenceData
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentType_ReferenceData" )]
		ReferenceData   = 3,
		/// <summary>
		/// MailTemplate
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentType_MailTemplate" )]
		MailTemplate    = 4,
		/// <summary>
		/// PartialProtocol
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentType_PartialProtocol" )]
		PartialProtocol = 5,
		/// <summary>
		/// SignatureTemplate
		/// </summary>
		[System.ComponentModel.Description( "IndmAttachmentType_SignatureTemplate" )]
		SignatureTemplate = 6,
	}
}
