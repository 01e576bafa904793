/*
 * Shows a system's attached documents as tappable rows. When a SystemDetailViewModel becomes the
 * binding context, the page listens for changes to its SystemDocuments collection and then calls
 * RaiseCollectionsChanged. On each Reset, the stack layout is rebuilt with one row per attachment,
 * and tapping a row passes that attachment to the view model's tapped command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModels;

namespace ALTEVO.CALLAREL.Client.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SystemDetailPage : ContentPage
  {
    public SystemDetailPage()
    {
      InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();
      SystemDetailViewModel viewModel = this.BindingContext as SystemDetailViewModel;
      if (viewModel != null)
      {
        viewModel.SystemDocuments.CollectionChanged += SystemDocuments_CollectionChanged;
        // The handler is attached first, so any Reset raised by this call already rebuilds the
        // rows.
        viewModel.RaiseCollectionsChanged();
      }
    }

    private void SystemDocuments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Only Reset rebuilds the rows, while other collection actions leave them unchanged.
      if (e.Action == NotifyCollectionChangedAction.Reset)
      {
        SystemDocumentStackLayout.Children.Clear();

        // The sender is the collection itself, so the rows follow its current contents and order.
        foreach (ISystemAttachment systemAttachment in (IEnumerable)sender)
        {
          AttachedDocumentDataRow attachedDocumentDataRow = new AttachedDocumentDataRow()
          {
            BindingContext = systemAttachment
          };
          // If the binding context is not a SystemDetailViewModel, the command is null and the tap
          // does nothing.
          attachedDocumentDataRow.GestureRecognizers.Add(new TapGestureRecognizer()
          {
            Command = (this.BindingContext as SystemDetailViewModel)?.SystemDocumentTappedCommand,
            CommandParameter = systemAttachment,
            NumberOfTapsRequired = 1
          });
          SystemDocumentStackLayout.Children.Add(attachedDocumentDataRow);
        }
      }
    }
  }
}
