/*
 * Checks the domain helpers on data model objects: navigation rules from an item to its child or
 * parent types, whether a header may be exported, whether a UTC offset column may be imported, and
 * marker attributes read from types. Each navigation rule names the related type, the property
 * holding the link and whether that side is a collection.
 */
using System;
using System.Linq;
using WELDAVIK.DataModel.Activity;
using WELDAVIK.DataModel.Base;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Domain.Helpers;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using WELDAVIK.DataModel.Enums.VacationRequest;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Time;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
using Xunit;

namespace DataModel.Tests
{
    public class NavigationAndExportTests
    {
        [Fact]
        public void HeaderReachesItsActivityAndHasNoParent()
        {
            var header = new IsdmActivityHeader();
            // Single asserts the activity header has exactly one child rule: a non-collection link
            // through IsdmActivityId.
            var rule = header.GetChildItems().Single();

            Assert.Equal(typeof(IsdmActivity), rule.NavigationType);
            Assert.Equal(nameof(IsdmActivityHeader.IsdmActivityId), rule.NavigationPropertyName);
            Assert.False(rule.IsCollection);
            // The header has no parent and exports with every field left at its default.
            Assert.Null(header.GetParent());
            Assert.True(header.CanExport());
        }

        [Fact]
        public void SignatureHangsUnderItsAttachmentCollection()
        {
            // The signature has exactly one parent rule, through IndmAttachmentId into the
            // attachment's collection.
            var rule = new IndmSignature().GetParent().Single();

            Assert.Equal(typeof(IndmAttachment), rule.NavigationType);
            Assert.Equal(nameof(IndmSignature.IndmAttachmentId), rule.NavigationPropertyName);
            Assert.True(rule.IsCollection);
        }

        [Fact]
        public void ServiceRequestHeaderExportsOnlyASentRequest()
        {
            // Without a linked request the header can't be exported; a Created request is not
            // enough, a Sent one is.
            Assert.False(new IsdmServiceRequestHeader().CanExport());
            Assert.False(new IsdmServiceRequestHeader { IsdmServiceRequest = new IsdmServiceRequest { IndmStatus = IndmServiceRequestStatus.Created } }.CanExport());
            Assert.True(new IsdmServiceRequestHeader { IsdmServiceRequest = new IsdmServiceRequest { IndmStatus = IndmServiceRequestStatus.Sent } }.CanExport());
        }

        [Fact]
        public void VacationRequestHeaderExportsOnlyABeyondCreatedRequest()
        {
            Assert.False(new IsdmVacationRequestHeader().CanExport());
            // The enum's default value is refused and Sent is allowed.
            Assert.False(new IsdmVacationRequestHeader { IsdmVacationRequest = new IsdmVacationRequest { IndmRequestState = default } }.CanExport());
            Assert.True(new IsdmVacationRequestHeader { IsdmVacationRequest = new IsdmVacationRequest { IndmRequestState = IndmVacationRequestState.Sent } }.CanExport());
        }

        [Theory]
        [InlineData(true, null, false)]
        [InlineData(true, 1.0, true)]
        [InlineData(false, null, true)]
        public void UtcOffsetImportsUnlessADateLacksItsOffset(bool hasStart, double? offset, bool expected)
        {
            // Rows: a start with no offset refuses the import; a start with an offset, or no start
            // at all, allows it.
            var item = new IndmConfirmationObject { IndmStart = hasStart ? DateTimeOffset.Now : null, IndmStartUtcOffset = offset };

            Assert.Equal(expected, item.CanImportUtcOffset("IndmStartUtcOffset"));
            // IndmOther is importable in every row, whatever the start and offset are.
            Assert.True(item.CanImportUtcOffset("IndmOther"));
        }

        [Fact]
        public void AMultiRootMarkIsNotInheritedAndANullTypeHasNoMark()
        {
            // BaseOrder has the multi-root mark; IsdmTime does not.
            Assert.True(typeof(BaseOrder).HasMultiRootAttribute());
            Assert.False(typeof(IsdmTime).HasMultiRootAttribute());
            // The single-root check on a null type returns false without throwing.
            Assert.False(((Type)null).HasSingleAttribute());
        }
    }
}
