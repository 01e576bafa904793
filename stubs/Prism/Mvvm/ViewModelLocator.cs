// Stand-in for Prism.Mvvm.ViewModelLocator and ViewModelLocationProvider: finds a view's view model
// (registered mapping, else the Views -> ViewModels naming convention) and sets it as BindingContext.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable)
        {
            return (bool?)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool? value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue == true)
                ViewModelLocationProvider.AutoWireViewModelChanged(bindable, (view, viewModel) => ((BindableObject)view).BindingContext = viewModel);
        }
    }

    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<string, Type> _viewModelTypes = new Dictionary<string, Type>();

        private static Func<object, Type, object> _viewModelFactory = (view, type) => Activator.CreateInstance(type);

        public static void SetDefaultViewModelFactory(Func<object, Type, object> viewModelFactory)
        {
            _viewModelFactory = viewModelFactory;
        }

        public static void Register<T, VM>()
        {
            Register(typeof(T).ToString(), typeof(VM));
        }

        public static void Register(string viewTypeName, Type viewModelType)
        {
            lock (_viewModelTypes)
                _viewModelTypes[viewTypeName] = viewModelType;
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType != null)
                setDataContextCallback(view, _viewModelFactory(view, viewModelType));
        }

        private static Type GetViewModelType(Type viewType)
        {
            lock (_viewModelTypes)
            {
                if (_viewModelTypes.TryGetValue(viewType.ToString(), out var registered))
                    return registered;
            }

            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(viewName + suffix);
        }
    }
}
