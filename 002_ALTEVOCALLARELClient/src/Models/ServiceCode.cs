/*
 * Holds a service code as a bindable entity: a name, a type enum and two ids, plus two strings
 * computed on each read. Setting IndmServiceCodeType also raises a change for ServiceCodeType, the
 * enum's description text. Equals and GetHashCode work over Id, Name, the type and GedmLocalId.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ServiceCode : BaseEntity, IEquatable<ServiceCode>
    {
        #region Properties

        private string _name;
        private IndmServiceCodeType _indmServiceCodeType;
        private string _gedmLocalId;
        private string _globalId;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public IndmServiceCodeType IndmServiceCodeType
        {
            get => _indmServiceCodeType;
            set
            {
                SetProperty(ref _indmServiceCodeType, value);
                // Raised after every assignment, even when the value did not change, because
                // ServiceCodeType has no field and reads _indmServiceCodeType.
                RaisePropertyChanged(nameof(ServiceCodeType));
            }
        }
        public string ServiceCodeType => _indmServiceCodeType.GetDescription();

        /// <summary>
        /// Plain concatenation in which a null part becomes empty, e.g. GedmLocalId "12" and Name
        /// "Repair" give "12 - Repair", while a null GedmLocalId gives " - Repair".
        /// </summary>
        public string DisplayName => GedmLocalId + " - " + Name;

        public string GedmLocalId
        {
            get => _gedmLocalId;
            set => SetProperty(ref _gedmLocalId, value);
        }

        public string GlobalId
        {
            get => _globalId;
            set => SetProperty(ref _globalId, value);
        }

        #endregion

        #region IEquatable<ServiceCode>

        /// <summary>
        /// GlobalId takes no part, so codes that differ only in GlobalId count as equal;
        /// GetHashCode mixes the same four properties in the same order, skipping null strings.
        /// </summary>
        public bool Equals(ServiceCode other)
        {
            if (other is null)
            {
                return false;
            }

            if (Id != other.Id)
            {
                return false;
            }

            if (Name != other.Name)
            {
                return false;
            }

            if (IndmServiceCodeType != other.IndmServiceCodeType)
            {
                return false;
            }

            if (GedmLocalId != other.GedmLocalId)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj) => Equals(obj as ServiceCode);

        public override int GetHashCode()
        {
            var hashCode = 17;

            if (!(Id is null))
            {
                hashCode = hashCode * 7 + Id.GetHashCode();
            }

            if (!(Name is null))
            {
                hashCode = hashCode * 7 + Name.GetHashCode();
            }

            hashCode = hashCode * 7 + IndmServiceCodeType.GetHashCode();

            if (!(GedmLocalId is null))
            {
                hashCode = hashCode * 7 + GedmLocalId.GetHashCode();
            }

            return hashCode;
        }

        #endregion
    }
}
