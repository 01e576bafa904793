/*
 * Bindable language entry pairing an optional numeric id with a culture name and a display name;
 * each setter goes through Prism's SetProperty, which raises PropertyChanged when the value
 * changes.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models.Infrastructure
{
	public class LanguageInfo : BindableBase
	{
		private int? _languageId;
		public int? LanguageId 
		{
			get
			{
				return _languageId;
			}
			set
			{
				SetProperty(ref _languageId, value);
			}
		}

		private string _cultureName;
		public string CultureName 
		{
			get
			{
				return _cultureName;
			}
			set
			{
				SetProperty(ref _cultureName, value);
			}
		}

		private string _displayName;
		public string DisplayName 
		{
			get
			{
				return _displayName;
			}
			set
			{
				SetProperty(ref _displayName, value);
			}
		}
	}
}
