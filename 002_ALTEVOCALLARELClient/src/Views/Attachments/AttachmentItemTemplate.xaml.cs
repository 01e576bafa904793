/*
 * A list cell whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Attachments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AttachmentItemTemplate : ViewCell
	{
		public AttachmentItemTemplate()
		{
			// Builds the views declared in XAML, so it must run before any of them are used.
			InitializeComponent();
		}
	}
}
