/*
 * Shows a task's documents and system documents as tappable rows inside a Grid, rebuilding the
 * rows whenever the view model's collections report a reset. When the control's parent is bound to
 * a MyTaskDetailViewModel, it subscribes to both collections and then asks the view model to raise
 * a change. The handlers fill the two stack layouts. Each row is bound to one attachment and sends
 * taps to the matching view model command, with that attachment as the parameter.
 */
using System;
using System.Collections.Specialized;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskServiceDetailContentTemplate : Grid
    {
        public MyTaskServiceDetailContentTemplate()
        {
            InitializeComponent();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Only a parent bound to MyTaskDetailViewModel is handled; any other context leaves
            // both lists unsubscribed and empty.
            if (!(Parent?.BindingContext is MyTaskDetailViewModel context))
                return;

            context.Documents.CollectionChanged += Documents_CollectionChanged;
            context.SystemDocuments.CollectionChanged += SystemDocuments_CollectionChanged;
            // This is called after both handlers are attached, so any change notification it
            // raises reaches them.
            context.RaiseCollectionsChanged();

        }

        private void SystemDocuments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Reset is handled, so Add or Remove notifications leave the rows as they are.
            // Each reset clears every row and rebuilds the list from the sender's current items.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                SystemDocumentStackLayout.Children.Clear();

                foreach (var item in (sender as ObservableCollectionExt<ISystemAttachment>))
                {
                    var dataRow = new AttachedDocumentDataRow
                    {
                        BindingContext = item
                    };

                    dataRow.GestureRecognizers.Add(
                        new TapGestureRecognizer
                        {
                            Command = (Parent?.BindingContext as MyTaskDetailViewModel)?.SystemDocumentTappedCommand,
                            CommandParameter = item,
                            NumberOfTapsRequired = 1
                        }
                        );
                    SystemDocumentStackLayout.Children.Add(dataRow);
                }

            }
        }

        private void Documents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This works the same way as the system-document handler, but fills
            // DocumentStackLayout and uses DocumentTappedCommand.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                DocumentStackLayout.Children.Clear();

                foreach (var item in (sender as ObservableCollectionExt<IAttachment>))
                {
                    var dataRow = new AttachedDocumentDataRow
                    {
                        BindingContext = item
                    };

                    dataRow.GestureRecognizers.Add(
                        new TapGestureRecognizer
                        {
                            Command = (Parent?.BindingContext as MyTaskDetailViewModel)?.DocumentTappedCommand,
                            CommandParameter = item,
                            NumberOfTapsRequired = 1
                        }
                        );
                    DocumentStackLayout.Children.Add(dataRow);
                }

            }
        }
    }
}
