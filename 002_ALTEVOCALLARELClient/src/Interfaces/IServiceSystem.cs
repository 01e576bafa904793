/*
 * Declares a service system record with a name, reference, serial number, note, location id,
 * address parts and contacts. CityAndPostCode, FullAddress and ComboboxDisplayValue declare only
 * getters, so they cannot be assigned through this interface.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IServiceSystem : IBaseEntity, INotifyPropertyChanged
    {
        string Name { get; set; }
        string Reference { get; set; }
        string SerialNumber { get; set; }
        string Note { get; set; }

        string LocationId { get; set; }

        string Street { get; set; }
        string City { get; set; }
        string PostCode { get; set; }
        string CompanyName { get; set; }
        string CityAndPostCode { get; }
        string FullAddress { get; }

        List<IContact> Contacts { get; set; }

        string ComboboxDisplayValue { get; }
    }
}
