/*
 * Orders groups whose keys are localized kind-of-work texts in a fixed sequence rather than
 * alphabetically: Worktime, Departure, Break, Arrival, with kinds outside these four ranked 0 and
 * so placed first. There is no sort direction, so the order always follows this ascending rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ALTEVO.CALLAREL.Client.Extensions;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Navigation;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models.Comparers
{
    public class KindOfWorkGroupComparer : IComparer<GroupResult>
    {
        #region Private Fields
        private ILocalizer _localizer;
        #endregion Private Fields
        
        #region Public Constructors

        public KindOfWorkGroupComparer(ILocalizer localizer)
        {     
            _localizer = localizer;
        }
        #endregion Public Constructors
        
        #region Public Methods

        public int Compare(GroupResult x, GroupResult y)
        {

            var firstKeyValue = GetComparableValue(x.Key.ToString());
            var secondKeyValue = GetComparableValue(y.Key.ToString());
            return firstKeyValue.CompareTo(secondKeyValue);
        }

        #endregion Public Methods
        
        #region Private Methods

        private int GetComparableValue(string key)
        {
            // Each enum value's description is localized and compared to the key; when nothing
            // matches, FirstOrDefault yields the enum's zero value, which then takes that value's
            // rank. For example, Break ranks 3 and Worktime 1, so comparing Break to Worktime
            // gives a positive result and Worktime comes first.
            switch (Enum.GetValues(typeof(IndmKindOfWork)).Cast<IndmKindOfWork>().FirstOrDefault(x => _localizer.GetText(x.GetDescription()) == key))
            {
                case IndmKindOfWork.Worktime:
                    return 1;
                case IndmKindOfWork.Departure:
                    return 2;
                case IndmKindOfWork.Break:
                    return 3;
                case IndmKindOfWork.Arrival:
                    return 4;
                default:
                    return 0;
            }
        }
        #endregion Private Methods
    }
}
