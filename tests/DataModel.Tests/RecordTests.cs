using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WELDAVIK.DataModel.Activity;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Xunit;
using Old35 = WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
using Old37 = WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm;
using Old39 = WELDAVIK.DataModel.Old.V2_39.Internal;

namespace DataModel.Tests
{
    public class RecordTests
    {
        [Fact]
        public void NewRecordIsAPlainCreateWrittenByName()
        {
            var json = JObject.Parse(JsonConvert.SerializeObject(new IsdmActivity()));

            Assert.Equal("C", (string)json["GedmOperation"]);
            Assert.Equal("NotSet", (string)json["GedmAssociationType"]);
            Assert.Equal(string.Empty, (string)json["GedmLocalId"]);
        }

        [Fact]
        public void ExportReferenceFieldsTravelWithTheRecord()
        {
            IExportReference sent = new IndmConfirmationCost { GedmClientIdExternal = "ext", GedmClientTenantIdInternal = "tenant", IndmInValidRecord = true };

            var received = JsonConvert.DeserializeObject<IndmConfirmationCost>(JsonConvert.SerializeObject(sent));

            Assert.Equal("ext", received.GedmClientIdExternal);
            Assert.Equal("tenant", received.GedmClientTenantIdInternal);
            Assert.True(received.IndmInValidRecord);
        }

        [Fact]
        public void SignatureCarriesItsOwnExportReference()
        {
            var received = JsonConvert.DeserializeObject<IndmSignature>(JsonConvert.SerializeObject(new IndmSignature { GedmClientIdInternal = "int" }));

            Assert.Equal("int", received.GedmClientIdInternal);
        }

        [Fact]
        public void OldStatusHoldsTheValueListItsValuesPointTo()
        {
            var link = typeof(Old35.IsdmConfigurationStatusValue).GetProperty("IsdmConfigurationStatusId").GetCustomAttribute<RelationshipAttribute>();

            Assert.Equal(nameof(Old35.IsdmConfigurationStatus), link.RelatesTo);
            Assert.NotNull(typeof(Old35.IsdmConfigurationStatus).GetProperty(link.Property));
            Assert.Empty(new Old35.IsdmConfigurationStatus().IsdmConfigurationStatusValues);
        }

        [Fact]
        public void OldServiceRequestHeaderKeepsTheExportRule()
        {
            Assert.False(new Old37.IsdmServiceRequestHeader().CanExport());
            Assert.True(new Old37.IsdmServiceRequestHeader { IsdmServiceRequest = new Old37.IsdmServiceRequest { IndmStatus = WELDAVIK.DataModel.Old.V2_37.Enums.ServiceRequest.IndmServiceRequestStatus.Sent } }.CanExport());
        }

        [Theory]
        [InlineData(typeof(Old37.IsdmServiceRequestHeader), "ServiceRequest")]
        [InlineData(typeof(Old39.SyncTable), "Internal")]
        public void SchemaConstantsNameTheSchema(System.Type type, string schema)
        {
            Assert.Equal(schema, type.GetCustomAttribute<SchemaAttribute>().Name);
        }
    }
}
