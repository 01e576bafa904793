/*
 * Describes one change to an object for data-contract serialization: tenant, client, scope and
 * user identifiers, the object's ids, its entity type, the operation and a timestamp. Only members
 * marked DataMember are serialized. ToString writes each property as a "Name: value," line.
 */
using WELDAVIK.DataModel.Domain.Enums;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace WELDAVIK.DataModel.Domain.Data
{
    [DataContract]
    public class UpdateMessage
    {
        [DataMember]
        public string TenantId { get; set; }

        [DataMember]
        public string ClientTenantId { get; set; }

        [DataMember]
        public string ScopeId { get; set; }

        [DataMember]
        public string ClientId { get; set; }

        [DataMember]
        public string UserId { get; set; }

        [DataMember]
        public string ObjectId { get; set; }

        [DataMember]
        public string ObjectLocalId { get; set; }

        /// <summary>
        /// A value type, so a message where this is never set carries DateTimeOffset.MinValue
        /// rather than null.
        /// </summary>
        [DataMember]
        public DateTimeOffset UpdatedAt { get; set; }

        [DataMember]
        public string EntityType { get; set; }

        /// <summary>
        /// Defaults to Insert, the zero value of OperationType, when never assigned.
        /// </summary>
        [DataMember]
        public OperationType OperationType { get; set; }

        [DataMember]
        public string CustomerId { get; set; }

        /// <summary>
        /// UserId appears near the end rather than in declaration order; null strings print as
        /// empty after the colon.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("TenantId: " + TenantId + ",");
            builder.AppendLine("ClientTenantId: " + ClientTenantId + ",");
            builder.AppendLine("ScopeId: " + ScopeId + ",");
            builder.AppendLine("ClientId: " + ClientId + ",");
            builder.AppendLine("ObjectId: " + ObjectId + ",");
            builder.AppendLine("ObjectLocalId: " + ObjectLocalId + ",");
            builder.AppendLine(string.Format("{0}: {1},", nameof(UpdatedAt), UpdatedAt));
            builder.AppendLine("EntityType: " + EntityType + ",");
            builder.AppendLine(string.Format("{0}: {1},", nameof(OperationType), OperationType));
            builder.AppendLine("UserId: " + UserId + ",");
            builder.AppendLine("CustomerId: " + CustomerId + ",");

            return builder.ToString();
        }
    }
}
