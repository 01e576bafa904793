/*
 * Wraps Prism navigation in one contract: forward navigation by target name, backward navigation,
 * a return to the root, and helpers that build or read INavigationParameters. Each navigation
 * method returns Prism's INavigationResult as a Task. The overloads differ only in how the payload
 * is supplied: as ready INavigationParameters, as one or several objects under an explicit key, or
 * as generic values with no key. Both the generic overloads and the generic helpers constrain T to
 * reference types.
 */
using Prism.Navigation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Navigation
{
    public interface INavigationManager
    {
        string GetNavigationUriPath();

        Task<INavigationResult> NavigateToAsync(string targetName);

        Task<INavigationResult> NavigateToAsync(string targetName, INavigationParameters parameters);

        /// <summary>
        /// useModalNavigation is nullable, so a caller can leave the modal choice unset. Animation
        /// is on unless false is passed.
        /// </summary>
        Task<INavigationResult> NavigateToAsync(string targetName, string key, object parameterToPass, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> NavigateToAsync(string targetName, string key, IEnumerable<object> parametersToPass, bool? useModalNavigation = null, bool animated = true);

        /// <summary>
        /// This params overload has no modal or animation options, unlike the single-object and
        /// IEnumerable overloads.
        /// </summary>
        Task<INavigationResult> NavigateToAsync(string targetName, string key, params object[] parametersToPass);

        Task<INavigationResult> NavigateToAsync<T>(string targetName, T parameterToPass, bool? useModalNavigation = null, bool animated = true) where T : class;

        Task<INavigationResult> NavigateToAsync<T>(string targetName, IEnumerable<T> parametersToPass, bool? useModalNavigation = null, bool animated = true) where T : class;

        Task<INavigationResult> NavigateBackAsync();

        Task<INavigationResult> NavigateBackAsync(INavigationParameters parameters);

        Task<INavigationResult> NavigateBackAsync(string key, object parameterToPass, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> NavigateBackAsync(string key, params object[] parametersToPass);

        Task<INavigationResult> NavigateBackAsync(string key, IEnumerable<object> parametersToPass, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> NavigateBackAsync<T>(T parameterToPass, bool? useModalNavigation = null, bool animated = true) where T : class;

        Task<INavigationResult> NavigateBackAsync<T>(IEnumerable<T> parametersToPass, bool? useModalNavigation = null, bool animated = true) where T : class;

        /// <summary>
        /// Reads a typed value from received parameters. GetNavigationParameters below builds
        /// NavigationParameters from an object for a given T.
        /// </summary>
        T GetParameterValue<T>(INavigationParameters parameters) where T : class;

        NavigationParameters GetNavigationParameters<T>(object parameter) where T : class;

        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);
    }
}
