/*
 * A list cell base type that adds two bindable properties, ParentBindingContext and
 * ParentContainer, each typed as object; the wrappers below read and write them through GetValue
 * and SetValue, so bindings see each change.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
	public class BaseDataTemplate : ViewCell
	{
		/// <summary>
		/// Created with no default value, so each getter returns null until something sets or binds
		/// it.
		/// </summary>
		public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(BaseDataTemplate));
		public static BindableProperty ParentContainerProperty = BindableProperty.Create(nameof(ParentContainer), typeof(object), typeof(BaseDataTemplate));

		public object ParentBindingContext
        {
			get {
				return GetValue(ParentBindingContextProperty);
			}
			set { 
				SetValue(ParentBindingContextProperty, value); 
			}
		}
		
		public object ParentContainer
        {
			get
			{
				return GetValue(ParentContainerProperty);
			}
			set
			{
				SetValue(ParentContainerProperty, value);
			}
		}
	}
}
