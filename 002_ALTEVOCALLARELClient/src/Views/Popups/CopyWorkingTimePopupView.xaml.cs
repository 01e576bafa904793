/*
 * Popup for copying working time that keeps its end-date picker's allowed range in step with the
 * view model. It subscribes to the SetEndDateMinAndMax event on construction and applies CopyStart
 * and CopyEndMaximum as the picker's bounds whenever the event fires. It drops the subscription
 * when the page is destroyed.
 */
using System;
using ALTEVO.CALLAREL.Client.ViewModels.Popups;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    public partial class CopyWorkingTimePopupView : PopupPage, IDestructible
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly SetEndDateMinAndMax _setEndDateMinAndMaxEvent;
        private readonly SubscriptionToken _setEndDateMinAndMaxToken;

        public CopyWorkingTimePopupView(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _setEndDateMinAndMaxEvent = _eventAggregator.GetEvent<SetEndDateMinAndMax>();
            _setEndDateMinAndMaxToken = _setEndDateMinAndMaxEvent.Subscribe(_SetEndDateMinAndMax);
        }

        private void _SetEndDateMinAndMax()
        {
            // Does nothing unless the binding context is the expected view model.
            var vm = BindingContext as CopyWorkingTimePopupViewModel;
            if (vm != null)
            {
                // The picker is widened to the full range first so the new minimum never meets an
                // older, smaller maximum. For example, going from Jan 1–31 to Feb 5–28, setting
                // the minimum to Feb 5 directly would pass the old Jan 31 maximum.
                EndDatePicker.MinimumDate = DateTime.MinValue;
                EndDatePicker.MaximumDate = DateTime.MaxValue;
                EndDatePicker.MinimumDate = vm.CopyStart;
                EndDatePicker.MaximumDate = vm.CopyEndMaximum;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        public void Destroy()
        {
            _setEndDateMinAndMaxEvent.Unsubscribe(_setEndDateMinAndMaxToken);
        }
    }
}
