/*
 * Bindable material record with identifiers, stock and warehouse details. Each setter notifies
 * bound views through SetProperty only when the value changes. DisplayValue combines the
 * identifier, the name and the serial number into one label and caches that label after the first
 * non-blank build.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ConfigurationMaterial : BaseEntity
    {
        private string _name;
        private string _gedmLocalId;
        private GedmLocalReference _quantityUnit;
        private bool _indmIsSerialNoRequired;
        private string _quantityUnitId;
        private string _serialNumber;
        /// <summary>
        /// Only the DisplayValue getter writes this field, and it holds that getter's last built
        /// label.
        /// </summary>
        private string _displayValue;
        private decimal? _availableVolume;
        private string _warehouse;
        private string _warehouseDetail;
        private string _batchNumber;
        private bool _isNoStock;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
        public string GedmLocalId
        {
            get { return _gedmLocalId; }
            set { SetProperty(ref _gedmLocalId, value); }
        }

        public string DisplayValue
        {
            get
            {
                // A blank cache is rebuilt on every read. Once the label is non-blank it is
                // returned as is, even if GedmLocalId, Name or SerialNumber change later.
                if(_displayValue == null || _displayValue.IsNullOrWhiteSpace())
                {
                    // Empty parts and their separators are dropped. For example, GedmLocalId "M1",
                    // Name "Bolt" and SerialNumber "42" give "M1 - Bolt - S/N: 42". With only Name
                    // "Bolt" and SerialNumber "42" the result is "Bolt - S/N: 42", and with only
                    // "M1" it is "M1". The second " - " needs an identifier or a name before it.
                    return _displayValue = $"{(GedmLocalId.IsNullOrWhiteSpace() ? string.Empty : GedmLocalId)}" +
                        $"{(!GedmLocalId.IsNullOrWhiteSpace() && !Name.IsNullOrWhiteSpace() ? " - " : string.Empty)}" +
                        $"{(Name.IsNullOrWhiteSpace() ? string.Empty : Name)}" +
                        $"{((!GedmLocalId.IsNullOrWhiteSpace() || !Name.IsNullOrWhiteSpace()) && !SerialNumber.IsNullOrWhiteSpace() ? " - " : string.Empty)}" +
                        $"{(SerialNumber.IsNullOrWhiteSpace() ? string.Empty : $"S/N: {SerialNumber}")}";
                }
                else
                {
                    return _displayValue;
                }
            }
        }

        /// <summary>
        /// QuantityUnit and QuantityUnitId are set independently, and nothing here keeps them in
        /// step.
        /// </summary>
        public GedmLocalReference QuantityUnit
        {
            get { return _quantityUnit; }
            set { SetProperty(ref _quantityUnit, value); }
        }
        
        public bool IndmIsSerialNoRequired
        {
            get { return _indmIsSerialNoRequired; }
            set { SetProperty(ref _indmIsSerialNoRequired, value); }
        }

        public string QuantityUnitId
        {
            get { return _quantityUnitId; }
            set { SetProperty(ref _quantityUnitId, value); }
        }
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetProperty(ref _serialNumber, value); }
        }

        /// <summary>
        /// The value is nullable, so an unknown quantity can be told apart from zero.
        /// </summary>
        public decimal? AvailableVolume
        {
            get { return _availableVolume; }
            set { SetProperty(ref _availableVolume, value); }
        }

        public string Warehouse
        {
            get { return _warehouse; }
            set { SetProperty(ref _warehouse, value); }
        }
        public string WarehouseDetail
        {
            get { return _warehouseDetail; }
            set { SetProperty(ref _warehouseDetail, value); }
        }
        public string BatchNumber
        {
            get { return _batchNumber; }
            set { SetProperty(ref _batchNumber, value); }
        }
        public bool IsNoStock
        {
            get { return _isNoStock; }
            set { SetProperty(ref _isNoStock, value); }
        }
    }
}
