/*
 * Links a service code to a resource allocation with a sort position, keeping both the code's id
 * and the code object. ServiceCodeType reads through the nested ServiceCode. Equals and
 * GetHashCode cover every stored property, and the nested ServiceCode is compared and hashed
 * through its own content-based members.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ServiceCodeItem : BaseEntity,  IEquatable<ServiceCodeItem>
    {
        #region Properties

        private string _resourceAllocationId;
        private string _serviceCodeId;
        private ServiceCode _serviceCode;
        private int _sortSequence;

        public string ResourceAllocationId
        {
            get => _resourceAllocationId;
            set => SetProperty(ref _resourceAllocationId, value);
        }

        /// <summary>
        /// ServiceCodeId and ServiceCode are set separately; assigning one does not change the
        /// other, and both take part in equality.
        /// </summary>
        public string ServiceCodeId
        {
            get => _serviceCodeId;
            set => SetProperty(ref _serviceCodeId, value);
        }

        public ServiceCode ServiceCode
        {
            get => _serviceCode;
            set => SetProperty(ref _serviceCode, value);
        }

        public int SortSequence
        {
            get => _sortSequence;
            set => SetProperty(ref _sortSequence, value);
        }

        /// <summary>
        /// Falls back to the enum's zero value when no ServiceCode is attached, so reading it never
        /// throws on a missing code.
        /// </summary>
        public IndmServiceCodeType ServiceCodeType => ServiceCode?.IndmServiceCodeType ?? 0;

        #endregion

        #region IEquatable<ServiceCodeItem>

        public bool Equals(ServiceCodeItem other)
        {
            if (other is null)
            {
                return false;
            }

            if (Id != other.Id)
            {
                return false;
            }

            if (ResourceAllocationId != other.ResourceAllocationId)
            {
                return false;
            }

            if (ServiceCodeId != other.ServiceCodeId)
            {
                return false;
            }

            if (SortSequence != other.SortSequence)
            {
                return false;
            }

            // Two null ServiceCodes count as equal and a null against a non-null differs;
            // otherwise ServiceCode.Equals decides, which compares Id, Name, type and GedmLocalId
            // but not GlobalId.
            if (ServiceCode is null)
            {
                if (!(other.ServiceCode is null))
                {
                    return false;
                }
            }
            else
            {
                if (!ServiceCode.Equals(other.ServiceCode))
                {
                    return false;
                }
            }
           
            return true;
        }

        public override bool Equals(object obj) => Equals(obj as ServiceCodeItem);

        public override int GetHashCode()
        {
            var hashCode = 17;

            if (!(Id is null))
            {
                hashCode = hashCode * 7 + Id.GetHashCode();
            }

            if (!(ResourceAllocationId is null))
            {
                hashCode = hashCode * 7 + ResourceAllocationId.GetHashCode();
            }

            if (!(ServiceCodeId is null))
            {
                hashCode = hashCode * 7 + ServiceCodeId.GetHashCode();
            }

            hashCode = hashCode * 7 + SortSequence.GetHashCode();

            // The nested code adds its own hash, built from the same properties ServiceCode.Equals
            // uses, so items with equal codes hash alike.
            if (!(ServiceCode is null))
            {
                hashCode = hashCode * 7 + ServiceCode.GetHashCode();
            }

            return hashCode;
        }

        #endregion
    }
}
