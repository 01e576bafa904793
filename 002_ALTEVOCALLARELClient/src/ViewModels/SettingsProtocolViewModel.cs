/*
 * Binds the protocol settings page to an IProtocolSettings store. The constructor loads the stored
 * values through the public setters. Each setter's change callback writes a new value back to the
 * store. Choosing a language or one of the three date/time format types leads into
 * _UpdateSettings. That method rebuilds the validation rules for the custom format strings,
 * commits the valid ones to the store, and refreshes the preview hints and the enabled and visible
 * flags. The hints are computed from the store rather than from the fields here, so they change
 * only after a write-back.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using ALTEVO.CALLAREL.Client.Resources;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ALTEVO.CALLAREL.Client.Helpers;
using Prism.AppModel;
using Prism.Events;
using Prism.Services;
using ALTEVO.CALLAREL.Client.Views;
using WELDAVIK.Licensing.Shared.SyncData;

namespace ALTEVO.CALLAREL.Client.ViewModels {
	public class SettingsProtocolViewModel : BaseSettingsViewModel {
		/// <summary>
		/// This is the same instance passed to the base class, and every write-back in this class
		/// goes to it.
		/// </summary>
		private readonly IProtocolSettings _protocolSettings;

		private bool _autoSignUser;
		private bool _alwaysOverwrite;
		private ProtocolOutputFormat _protocolOutputFileFormat;
		private double _selectedProtocolLinkLifeTime;
		private decimal _attachmentImageHeight;
		private decimal _attachmentImageWidth;
		private decimal _pdfSignatureHeight;
		private decimal _pdfSignatureWidth;
		private bool _deleteSourceAfterConversion;
		private bool _autoConvertToPdfWhenSigned;
		private LanguageInfo _selectedLanguage;
		private ObservableCollectionExt<LanguageInfo> _protocolLanguages = new ObservableCollectionExt<LanguageInfo>();
		private ProtocolDateTimeFormatType _protocolDateTimeFormat;
		private ProtocolDateTimeFormatType _protocolDateFormat;
		private ProtocolDateTimeFormatType _protocolTimeFormat;
		/// <summary>
		/// Each custom format string carries its own list of validation rules, which
		/// _AddValidations rebuilds.
		/// </summary>
		private ValidatableObject<string> _customProtocolDateTimeFormatString = new ValidatableObject<string>();
		private ValidatableObject<string> _customProtocolDateFormatString = new ValidatableObject<string>();
		private ValidatableObject<string> _customProtocolTimeFormatString = new ValidatableObject<string>();
		private DelegateCommand _validateFormatsCommand;
		
		public SettingsProtocolViewModel(BaseServices baseServices, IProtocolSettings protocolSettings) : base(baseServices, protocolSettings) {
			_protocolSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));

			_Init();
		}

		public bool AutoSignUser {
			get => _autoSignUser;
			// Prism's SetProperty runs the callback only when the value actually changes, so
			// assigning the current value neither writes to the store nor raises a notification;
			// the same holds for every setter below that uses it.
			set => SetProperty(ref _autoSignUser, value, () => {
				_protocolSettings.AutoSignUser = value;
			});
		}

		public bool AlwaysOverwrite {
			get => _alwaysOverwrite;
			set => SetProperty(ref _alwaysOverwrite, value, () => {
				_protocolSettings.AlwaysOverwrite = value;
			});
		}

		public ProtocolOutputFormat ProtocolOutputFileFormat {
			get => _protocolOutputFileFormat;
			set => SetProperty(ref _protocolOutputFileFormat, value, () => {
				_protocolSettings.ProtocolOutputFileFormat = value;
				// The signature-size controls depend on the output format, so their flag is
				// re-raised whenever the format changes.
				RaisePropertyChanged(nameof(CanSetUpSignatureSize));
			});
		}

		public bool CanSetUpSignatureSize => ProtocolOutputFileFormat == ProtocolOutputFormat.Pdf;

		public List<double> ProtocolLinkLifeTimes => _protocolSettings.PredefinedProtocolDownloadLinkLifeTimesInDays;

		public double DownloadLinkLifeTimeDays {
			get => _selectedProtocolLinkLifeTime;
			set => SetProperty(ref _selectedProtocolLinkLifeTime, value, () => {
				// Zero is kept in the field but never written to the store, so a zero selection
				// leaves the last stored lifetime in place.
				if (value != 0)
					_protocolSettings.DownloadLinkLifeTimeDays = value;
			});
		}

		public decimal AttachmentImageHeight {
			get => _attachmentImageHeight;
			set => SetProperty(ref _attachmentImageHeight, value, () => {
				// Non-positive sizes are stored as 0 and others are narrowed to float; for example
				// -5 becomes 0 and 12.5 becomes 12.5f. The width and signature setters below apply
				// the same rule.
				_protocolSettings.AttachmentImageHeight = value <= 0 ? 0 : (float)value;
			});
		}

		public decimal AttachmentImageWidth {
			get => _attachmentImageWidth;
			set => SetProperty(ref _attachmentImageWidth, value, () => {
				_protocolSettings.AttachmentImageWidth = value <= 0 ? 0 : (float)value;
			});
		}

		public decimal PdfSignatureHeight {
			get => _pdfSignatureHeight;
			set => SetProperty(ref _pdfSignatureHeight, value, () => {
				_protocolSettings.PdfSignatureHeight = value <= 0 ? 0 : (float)value;
			});
		}

		public decimal PdfSignatureWidth {
			get => _pdfSignatureWidth;
			set => SetProperty(ref _pdfSignatureWidth, value, () => {
				_protocolSettings.PdfSignatureWidth = value <= 0 ? 0 : (float)value;
			});
		}

		public bool DeleteSourceAfterConversion {
			get => _deleteSourceAfterConversion;
			set => SetProperty(ref _deleteSourceAfterConversion, value, () => {
				_protocolSettings.DeleteSourceAfterConversion = value;
			});
		}

		public bool AutoConvertToPdfWhenSigned {
			get => _autoConvertToPdfWhenSigned;
			set => SetProperty(ref _autoConvertToPdfWhenSigned, value, () => {
				_protocolSettings.AutoConvertToPdfWhenSigned = value;
			});
		}

		public ObservableCollectionExt<LanguageInfo> ProtocolLanguages {
			get => _protocolLanguages;
			set => SetProperty(ref _protocolLanguages, value);
		}

		public LanguageInfo SelectedLanguage {
			get => _selectedLanguage;
			set => SetProperty(ref _selectedLanguage, value, () => {
				// A null selection changes the field but leaves the stored code and the hints
				// untouched.
				if (value != null) {
					// The culture name is written before _UpdateSettings so the hints refreshed
					// there use the new language.
					_protocolSettings.ProtocolFormattingLanguageCode = value?.CultureName;
					_UpdateSettings();
				}
			});
		}

		public ProtocolDateTimeFormatType ProtocolDateTimeFormat {
			get => _protocolDateTimeFormat;
			set {
				SetProperty(ref _protocolDateTimeFormat, value, () => {
					_protocolSettings.ProtocolDateTimeFormat = value;
				});

				// Unlike the date and time setters, this call sits outside the change callback, so
				// it runs on every assignment, including one that repeats the current value.
				_UpdateSettings();
			}
		}

		public ValidatableObject<string> CustomProtocolDateTimeFormatString {
			get => _customProtocolDateTimeFormatString;
			set => SetProperty(ref _customProtocolDateTimeFormatString, value);
		}

		public ProtocolDateTimeFormatType ProtocolDateFormat {
			get => _protocolDateFormat;
			set {
				SetProperty(ref _protocolDateFormat, value, () => {
					_protocolSettings.ProtocolDateFormat = value;
					// Runs only when the value changed, refreshing the custom field's visibility
					// and the hints.
					_UpdateSettings();
				});
			}
		}

		public ValidatableObject<string> CustomProtocolDateFormatString {
			get => _customProtocolDateFormatString;
			set => SetProperty(ref _customProtocolDateFormatString, value);
		}

		public ProtocolDateTimeFormatType ProtocolTimeFormat {
			get => _protocolTimeFormat;
			set {
				SetProperty(ref _protocolTimeFormat, value, () => {
					_protocolSettings.ProtocolTimeFormat = value;
					_UpdateSettings();
				});
			}
		}

		public ValidatableObject<string> CustomProtocolTimeFormatString {
			get => _customProtocolTimeFormatString;
			set => SetProperty(ref _customProtocolTimeFormatString, value);
		}

		public string DateTimeHint {
			get {
				// Formats the current time with the stored format string and formatting language;
				// any exception, such as a format string that DateTime.ToString rejects, yields an
				// empty hint instead of reaching the binding.
				try {
					DateTime date = DateTime.Now;
					return date.ToString(_protocolSettings.ProtocolDateTimeFormatString,
						_protocolSettings.ProtocolFormattingLanguage);
				} catch (Exception) {
				}

				return "";
			}
		}

		public string DateHint {
			get {
				try {
					// Same formatting and empty-string fallback as DateTimeHint, using the date
					// format string.
					DateTime date = DateTime.Now;
					return date.ToString(_protocolSettings.ProtocolDateFormatString,
						_protocolSettings.ProtocolFormattingLanguage);
				} catch (Exception) {
				}

				return "";
			}
		}

		public string TimeHint {
			get {
				try {
					// Same formatting and empty-string fallback as DateTimeHint, using the time
					// format string.
					DateTime date = DateTime.Now;
					return date.ToString(_protocolSettings.ProtocolTimeFormatString,
						_protocolSettings.ProtocolFormattingLanguage);
				} catch (Exception) {
				}

				return "";
			}
		}

		/// <summary>
		/// Reads the app-level setting of the same name; when it is absent the ?? makes the custom
		/// field editable, otherwise its IsEditByUser flag decides.
		/// </summary>
		public bool IsCustomDateTimeEnabled =>
			AppSettings.AppSettingsProvider.GetSetting("CustomProtocolDateTimeFormatString", false)?.IsEditByUser ?? true;

		/// <summary>
		/// The custom string box is shown only for the Custom format type.
		/// </summary>
		public bool IsCustomDateTimeVisible => ProtocolDateTimeFormat == ProtocolDateTimeFormatType.Custom;

		public bool IsCustomDateEnabled =>
			AppSettings.AppSettingsProvider.GetSetting("CustomProtocolDateFormatString", false)?.IsEditByUser ?? true;

		public bool IsCustomDateVisible => ProtocolDateFormat == ProtocolDateTimeFormatType.Custom;

		public bool IsCustomTimeEnabled =>
			AppSettings.AppSettingsProvider.GetSetting("CustomProtocolTimeFormatString", false)?.IsEditByUser ?? true;

		public bool IsCustomTimeVisible => ProtocolTimeFormat == ProtocolDateTimeFormatType.Custom;
		
		/// <summary>
		/// Created once on first access; it commits edited custom format strings, which the
		/// CustomProtocol*FormatString properties never write to the store themselves.
		/// </summary>
		public DelegateCommand ValidateFormatsCommand => _validateFormatsCommand ?? (_validateFormatsCommand = new DelegateCommand(() => {
			_UpdateSettings();
		}));

		private void _Validate() {
			CustomProtocolDateTimeFormatString.Validate();
			CustomProtocolDateFormatString.Validate();
			CustomProtocolTimeFormatString.Validate();
		}

		private void _AddValidations() {
			// Clearing first keeps repeated calls from stacking duplicate rules.
			CustomProtocolDateTimeFormatString.Validations.Clear();
			CustomProtocolDateFormatString.Validations.Clear();
			CustomProtocolTimeFormatString.Validations.Clear();

			// A field that is not editable gets no rule, so its text is not checked.
			if (IsCustomDateTimeEnabled) CustomProtocolDateTimeFormatString.Validations.Add(new IsValidDateTimeFormatStringRule { ValidationMessage = Localizer.GetText("Vld_InvalidFormatString") });
			if (IsCustomDateEnabled) CustomProtocolDateFormatString.Validations.Add(new IsValidDateTimeFormatStringRule { ValidationMessage = Localizer.GetText("Vld_InvalidFormatString") });
			if (IsCustomTimeEnabled) CustomProtocolTimeFormatString.Validations.Add(new IsValidDateTimeFormatStringRule { ValidationMessage = Localizer.GetText("Vld_InvalidFormatString") });
		}

		private void _Init() {
			AutoSignUser = _protocolSettings.AutoSignUser;
			AlwaysOverwrite = _protocolSettings.AlwaysOverwrite;
			ProtocolOutputFileFormat = _protocolSettings.ProtocolOutputFileFormat;
			// FirstOrDefault returns 0 when the stored lifetime is not one of the predefined
			// values; with predefined {1, 7, 30} and a stored 14, val is 0 and the first entry, 1,
			// is selected. First() needs the predefined list to hold at least one value.
			var val = _protocolSettings.PredefinedProtocolDownloadLinkLifeTimesInDays.FirstOrDefault(t => t.Equals(_protocolSettings.DownloadLinkLifeTimeDays));
			DownloadLinkLifeTimeDays = val == 0 ? ProtocolLinkLifeTimes.First() : val;
			AttachmentImageHeight = Convert.ToDecimal(_protocolSettings.AttachmentImageHeight);
			AttachmentImageWidth = Convert.ToDecimal(_protocolSettings.AttachmentImageWidth);
			PdfSignatureHeight = Convert.ToDecimal(_protocolSettings.PdfSignatureHeight);
			PdfSignatureWidth = Convert.ToDecimal(_protocolSettings.PdfSignatureWidth);
			AutoConvertToPdfWhenSigned = _protocolSettings.AutoConvertToPdfWhenSigned;
			DeleteSourceAfterConversion = _protocolSettings.DeleteSourceAfterConversion;
			
			// When this app setting offers select values, the language list is built from them;
			// otherwise it comes from the localizer's supported languages.
			var languageSettings = AppSettings.AppSettingsProvider.GetSetting("ProtocolFormattingLanguageCode", false);

			if (languageSettings?.SelectValues?.Any() == true) {
				// Keeps only enabled entries, in their configured order.
				var dbLangs = languageSettings.SelectValues.Where(x => x.IsEnabled).OrderBy(x => x.Order).Select(x => new LanguageInfo { CultureName = x.Value, DisplayName = x.DisplayName }).ToList();
				LanguageInfo applicationDefault = new LanguageInfo { CultureName = AppConstants.DefaultProtocolFormattingLanguageCode, DisplayName = Localizer.GetText("Lbl_ApplicationUILanguage") };
				// Any entry carrying the default code is dropped so that code appears once, as the
				// first item labelled with the application UI language.
				var localDefault = dbLangs.FirstOrDefault(x => x.CultureName == AppConstants.DefaultProtocolFormattingLanguageCode);
				if (localDefault != null)
					dbLangs.Remove(localDefault);
				dbLangs.Insert(0, applicationDefault);

				ProtocolLanguages.Reset(dbLangs);
				
				var language = _protocolSettings.ProtocolFormattingLanguageCode;
				// Fallback order is the stored code, then the app setting's value, then the
				// default code.
				if (language.IsNullOrWhiteSpace())
					language = languageSettings.Value ?? AppConstants.DefaultProtocolFormattingLanguageCode;
				// Matching ignores case by comparing upper-cased names; with no match the
				// application default entry is selected.
				if (dbLangs.Any(x => x.CultureName.ToUpper() == language.ToUpper())) {
					var lang = dbLangs.FirstOrDefault(x => x.CultureName.ToUpper() == language.ToUpper());
					SelectedLanguage = lang;
				}
				else {
					SelectedLanguage = applicationDefault;
				}
			}
			else {
				var langs = Localizer.SupportedLanguages.Where(t=>t.CultureInfo!=null).Select(x => new LanguageInfo() { CultureName = x.CultureInfo.Name, DisplayName = x.CultureInfo.DisplayName }).ToList();
				LanguageInfo applicationDefault = new LanguageInfo { CultureName = AppConstants.DefaultProtocolFormattingLanguageCode, DisplayName = Localizer.GetText("Lbl_ApplicationUILanguage") };
				langs.Insert(0, applicationDefault);
				var protocolLanguage = _protocolSettings.ProtocolFormattingLanguage;
				// Here the selection is made before the list is reset, whereas the branch above
				// resets first; the culture's Name is matched case-insensitively, falling back to
				// the default entry.
				SelectedLanguage = langs.FirstOrDefault(x => x.CultureName.ToUpper() == protocolLanguage.Name.ToUpper()) ?? applicationDefault;
				ProtocolLanguages.Reset(langs);
			}
			
			// Setting SelectedLanguage above has already run _UpdateSettings before these values
			// are loaded; in that pass only custom strings with a non-null, valid value are
			// written back.
			ProtocolDateTimeFormat = _protocolSettings.ProtocolDateTimeFormat;
			ProtocolDateFormat = _protocolSettings.ProtocolDateFormat;
			ProtocolTimeFormat = _protocolSettings.ProtocolTimeFormat;
			CustomProtocolDateTimeFormatString.Value = _protocolSettings.CustomProtocolDateTimeFormatString;
			CustomProtocolDateFormatString.Value = _protocolSettings.CustomProtocolDateFormatString;
			CustomProtocolTimeFormatString.Value = _protocolSettings.CustomProtocolTimeFormatString;

			// Rules are applied and validated once more after the custom strings are loaded, so
			// the initial error state matches the stored text.
			_AddValidations();
			_Validate();
		}

		private void _UpdateSettings() {
			// Rules are rebuilt on every update because the enabled flags are read from app
			// settings each time.
			_AddValidations();
			_Validate();
			
			// A custom string is committed only when it is editable, non-null and valid; otherwise
			// the store keeps its previous string.
			if (IsCustomDateTimeEnabled && CustomProtocolDateTimeFormatString.Value != null && CustomProtocolDateTimeFormatString.IsValid)
				_protocolSettings.CustomProtocolDateTimeFormatString = CustomProtocolDateTimeFormatString.Value;

			if (IsCustomDateEnabled && CustomProtocolDateFormatString.Value != null && CustomProtocolDateFormatString.IsValid)
				_protocolSettings.CustomProtocolDateFormatString = CustomProtocolDateFormatString.Value;

			if (IsCustomTimeEnabled && CustomProtocolTimeFormatString.Value != null && CustomProtocolTimeFormatString.IsValid)
				_protocolSettings.CustomProtocolTimeFormatString = CustomProtocolTimeFormatString.Value;

			// Raised after the write-back because the hint getters read their format strings from
			// the store.
			RaisePropertyChanged(nameof(DateTimeHint));
			RaisePropertyChanged(nameof(DateHint));
			RaisePropertyChanged(nameof(TimeHint));

			RaisePropertyChanged(nameof(IsCustomDateTimeEnabled));
			RaisePropertyChanged(nameof(IsCustomDateEnabled));
			RaisePropertyChanged(nameof(IsCustomTimeEnabled));

			RaisePropertyChanged(nameof(IsCustomDateTimeVisible));
			RaisePropertyChanged(nameof(IsCustomDateVisible));
			RaisePropertyChanged(nameof(IsCustomTimeVisible));
		}
	}
}
