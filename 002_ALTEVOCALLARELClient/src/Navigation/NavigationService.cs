/*
 * Wraps Prism's navigation service so that every forward and most backward moves are first logged
 * as analytics activity. It also builds parameter sets whose key is the camel-cased type name.
 * GetNavigationParameters and GetParameterValue use that same key, so a value sent with the
 * generic overloads can be read back by type on the receiving page. The overloads that take a key
 * and several values add each value as its own entry under that key.
 */
using Prism.Common;
using System;
using System.Collections.Generic;
using Prism.Navigation;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;

namespace ALTEVO.CALLAREL.Client.Navigation
{
    public class NavigationService : INavigationManager
    {
        private readonly INavigationService _prismNavigation;
        private readonly IAnalyticLogger _logger;
        /// <summary>
        /// Both dependencies are required and fail fast with ArgumentNullException.
        /// </summary>
        public NavigationService(INavigationService navigationService,
            IAnalyticLogger analyticLogger)
        {
            _prismNavigation =
                navigationService ?? throw new System.ArgumentNullException(nameof(navigationService));

            _logger =
                analyticLogger ?? throw new System.ArgumentNullException(nameof(analyticLogger));
        }

        /// <summary>
        /// The key is the camel-cased name of T, not of the runtime type: T = WorkOrder gives
        /// "workOrder". A null parameter throws here, before any navigation starts.
        /// </summary>
        public NavigationParameters GetNavigationParameters<T>(object parameter)
            where T : class
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            NavigationParameters navigationParameters = new NavigationParameters();

            navigationParameters.Add(_Camelize(typeof(T).Name),
                parameter);

            return navigationParameters;
        }

        public T GetParameterValue<T>(INavigationParameters parameters)
                    where T : class
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            var key = _Camelize(typeof(T).Name);

            // When the key is missing, result stays at its default, so the method returns null.
            parameters.TryGetValue<T>(key, out var result);

            return result;
        }
        /// <summary>
        /// Unlike the other backward moves, going back to root is not logged.
        /// </summary>
        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
        {
            return _prismNavigation.GoBackToRootAsync(parameters);
        }

        public Task<INavigationResult> NavigateBackAsync()
        {
            _LogNavigationBack();
            return _prismNavigation.GoBackAsync();
        }

        public Task<INavigationResult> NavigateBackAsync(INavigationParameters parameters)
        {
            _LogNavigationBack();
            return _prismNavigation.GoBackAsync(parameters);
        }

        public Task<INavigationResult> NavigateBackAsync(
            string key,
            object parameterToPass,
            bool? useModalNavigation = null,
            bool animated = true
        )
        {
            _LogNavigationBack();
            return _prismNavigation.GoBackAsync(new NavigationParameters { { key, parameterToPass } }, useModalNavigation, animated);
        }

        public Task<INavigationResult> NavigateBackAsync(
            string key,
            params object[] parametersToPass
        )
        {
            _LogNavigationBack();
            return _prismNavigation.GoBackAsync(_GetNavigationParameters(key, parametersToPass));
        }

        public Task<INavigationResult> NavigateBackAsync(
            string key,
            IEnumerable<object> parametersToPass,
            bool? useModalNavigation = null,
            bool animated = true
        )
        {
            _LogNavigationBack();
            return _prismNavigation.GoBackAsync(_GetNavigationParameters(key, parametersToPass), useModalNavigation, animated);
        }

        /// <summary>
        /// A null parameterToPass is logged first and then throws in GetNavigationParameters, so no
        /// navigation happens.
        /// </summary>
        public Task<INavigationResult> NavigateBackAsync<T>(
            T parameterToPass,
            bool? useModalNavigation = null,
            bool animated = true
        )
            where T : class
        {
            _LogNavigationBack();
            return _prismNavigation.GoBackAsync(GetNavigationParameters<T>(parameterToPass), useModalNavigation, animated);
        }

        public Task<INavigationResult> NavigateBackAsync<T>(
            IEnumerable<T> parametersToPass,
            bool? useModalNavigation = null,
            bool animated = true
        )
            where T : class
        {
            _LogNavigationBack();
            return _prismNavigation.GoBackAsync(_GetNavigationParameters(parametersToPass), useModalNavigation, animated);
        }

        private void _LogNavigationBack()
        {
            _logger.LogActivity(AnalyticsName.Navigation, $"Navigation back");
        }

        public Task<INavigationResult> NavigateToAsync(string targetName)
        {
            _LogNavigationTo(targetName);
            return _prismNavigation.NavigateAsync(targetName);
        }

        /// <summary>
        /// Any non-null parameter set, even an empty one, is logged as "with params".
        /// </summary>
        public Task<INavigationResult> NavigateToAsync(
            string targetName,
            INavigationParameters parameters
        )
        {
            _LogNavigationTo(targetName, parameters != null);
            return _prismNavigation.NavigateAsync(targetName, parameters);
        }

        public Task<INavigationResult> NavigateToAsync(
            string targetName,
            string key,
            object parameterToPass,
            bool? useModalNavigation = null,
            bool animated = true
        )
        {
            _LogNavigationTo(targetName, parameterToPass != null);
            return _prismNavigation.NavigateAsync(targetName, new NavigationParameters { { key, parameterToPass } }, useModalNavigation, animated);
        }

        public Task<INavigationResult> NavigateToAsync(
            string targetName,
            string key,
            IEnumerable<object> parametersToPass,
            bool? useModalNavigation = null,
            bool animated = true
        )
        {
            _LogNavigationTo(targetName, parametersToPass != null);
            return _prismNavigation.NavigateAsync(targetName, _GetNavigationParameters(key, parametersToPass), useModalNavigation, animated);
        }

        public Task<INavigationResult> NavigateToAsync(
            string targetName,
            string key,
            params object[] parametersToPass
        )
        {
            // Here an empty array counts as no parameters, while the IEnumerable overloads count
            // any non-null sequence.
            _LogNavigationTo(targetName, (parametersToPass != null && parametersToPass.Length > 0));
            return _prismNavigation.NavigateAsync(targetName, _GetNavigationParameters(key, parametersToPass));
        }

        public Task<INavigationResult> NavigateToAsync<T>(
            string targetName,
            T parameterToPass,
            bool? useModalNavigation = null,
            bool animated = true
        )
            where T : class
        {
            // The log says "with params" only for a non-null value; a null value then throws while
            // the parameters are being built.
            _LogNavigationTo(targetName, parameterToPass != null);
            return _prismNavigation.NavigateAsync(targetName, GetNavigationParameters<T>(parameterToPass), useModalNavigation, animated);
        }

        public Task<INavigationResult> NavigateToAsync<T>(
            string targetName,
            IEnumerable<T> parametersToPass,
            bool? useModalNavigation = null,
            bool animated = true
        )
            where T : class
        {
            _LogNavigationTo(targetName, parametersToPass != null);
            return _prismNavigation.NavigateAsync(targetName, _GetNavigationParameters(parametersToPass), useModalNavigation, animated);
        }

        /// <summary>
        /// Produces "Navigation to X", with " with params" appended when the flag is set.
        /// </summary>
        private void _LogNavigationTo(string target, bool withParams = false)
        {
            string navMessage = $"Navigation to {target}";

            if(withParams)
            {
                navMessage += $" with params";
            }

            _logger.LogActivity(AnalyticsName.Navigation, navMessage);
        }

        public string GetNavigationUriPath()
        {
            return _prismNavigation.GetNavigationUriPath();
        }

        /// <summary>
        /// The class constraint on T allows the sequence to be passed as IEnumerable&lt;object&gt;
        /// through covariance. The key comes from T's name.
        /// </summary>
        private static NavigationParameters _GetNavigationParameters<T>(
            IEnumerable<T> parametersToPass
        )
            where T : class
        {
            return _GetNavigationParameters(_Camelize(typeof(T).Name), parametersToPass);
        }

        private static NavigationParameters _GetNavigationParameters(
            string key,
            IEnumerable<object> parametersToPass
        )
        {
            // Always returns a set, never null; it stays empty when the sequence is null or the
            // key is null or empty.
            NavigationParameters navigationParameters = new NavigationParameters();

            if (parametersToPass != null && !string.IsNullOrEmpty(key))
            {
                foreach (object param in parametersToPass)
                {
                    // Each item gets its own entry under the same key, so a sequence of three
                    // gives three entries named, for example, "attachment".
                    navigationParameters.Add(key, param);
                }
            }

            return navigationParameters;
        }

        public static string _Camelize(string str)
        {
            // Lowercases only the first character in the invariant culture, so "Attachment"
            // becomes "attachment". An empty string fails on str[0].
            return char.ToLowerInvariant(str[0]) + str.Substring(1);
        }

    }
}
