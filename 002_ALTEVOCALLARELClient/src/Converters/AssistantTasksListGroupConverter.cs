/*
 * Produces the header text for a group in a Syncfusion grouped list of IMyTask items. The bound
 * value is a GroupResult, and the group's first item stands for the whole group. The string
 * ConverterParameter picks which field of that item to show. The parameterless constructor lets
 * XAML create the converter by pulling ILocalizer from the running Prism application's container.
 */
using WELDAVIK.DataModel.Enums.Confirmation;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using Prism.Ioc;
using Prism.DryIoc;
using Syncfusion.DataSource.Extensions;
using Syncfusion.DataSource;
using System;
using System.Globalization;
using Xamarin.Forms;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class AssistantTasksListGroupConverter : IValueConverter
    {
        private readonly ILocalizer _localizer;

        /// <summary>
        /// This requires Application.Current to be a PrismApplication with ILocalizer registered;
        /// otherwise the cast or the Resolve call throws.
        /// </summary>
        public AssistantTasksListGroupConverter() : this(((PrismApplication)Application.Current).
           Container.Resolve<ILocalizer>())
        {
        }

        public AssistantTasksListGroupConverter(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Index 0 requires the group to hold at least one item. A value that is not a
            // GroupResult makes the as-cast yield null before Items is read.
            var convertedValue = (value as GroupResult).Items.ToList<IMyTask>().ToList()[0];
            // A non-string parameter throws on this cast. A null parameter matches neither name
            // and ends in a null result.
            string param = (string)parameter;
            if (param == "EmployeeName")
            {
                // A task without an employee gives a null header instead of throwing when FullName
                // is read.
                if (convertedValue.Employee == null)
                {
                    return null;
                }

                return convertedValue.Employee.FullName;
            }
            else if (param == "OrderItemName")
            {
                return convertedValue.OrderItemName;
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
