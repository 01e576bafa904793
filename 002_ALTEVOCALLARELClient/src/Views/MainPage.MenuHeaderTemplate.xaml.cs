namespace ALTEVO.CALLAREL.Client.Views
{
  using FFImageLoading.Transformations;
  using FFImageLoading.Forms;

  using Xamarin.Forms;
  using Xamarin.Forms.Xaml;
  using ALTEVO.CALLAREL.Client.Helpers;

  public partial class MainPage : MasterDetailPage
  {
    /// <summary>
    /// Resolves named XAML elements at runtime by lookup, so each cast fails if the element named
    /// in the XAML has a different type or name, and the field stays null if the name is absent.
    /// </summary>
#if MERGED_ALT_MainPage_MenuHeaderTemplate
    void __InitComponentRuntime()
    {
      this.LoadFromXaml(typeof(MainPage));
      MainFlyout = ((global::Xamarin.Forms.MasterDetailPage)this.FindByName("MainFlyout"));
      MasterPage = ((global::Xamarin.Forms.ContentPage)this.FindByName("MasterPage"));
      listView = ((global::Syncfusion.ListView.XForms.SfListView)this.FindByName("listView"));
    }
#endif

    private DataTemplate CreateMenuHeaderTemplate()
    {
      return new DataTemplate(() =>
      {
        var grid = new Grid
        {
          BackgroundColor = Color.Transparent,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.FillAndExpand,
        };
        grid.RowDefinitions.Add(new RowDefinition { Height = 100 });
        grid.RowDefinitions.Add(new RowDefinition { Height = 35 });
        // The one-unit row holds the divider line beneath the name.
        grid.RowDefinitions.Add(new RowDefinition { Height = 1 });

        var userPhoto = new CachedImage
        {
          AutomationId = "Auto_Img_MainPageUsersPhoto",
          ErrorPlaceholder = Images.UserThumbnailDefaultSource,
        };
        Grid.SetRow(userPhoto, 0);
        // The path is resolved against the header's binding context, so a null UserInfo leaves the
        // image empty rather than throwing; a load failure shows the error placeholder.
        userPhoto.SetBinding(CachedImage.SourceProperty, "UserInfo.PhotoPath");
        userPhoto.SetDynamicResource(VisualElement.StyleProperty, "MenuHeaderUserImageStyle");
        // The circle crop is applied to the decoded bitmap, so the style only sizes the image.
        userPhoto.Transformations.Add(new CircleTransformation());
        grid.Children.Add(userPhoto);

        var userName = new Label
        {
          AutomationId = "Auto_Lbl_MainPageUsersName",
        };
        Grid.SetRow(userName, 1);
        userName.SetDynamicResource(VisualElement.StyleProperty, "MenuHeaderUserNameLabelStyle");
        userName.SetBinding(Label.TextProperty, "UserInfo.FullName");
        grid.Children.Add(userName);

        var divider = new BoxView();
        Grid.SetRow(divider, 2);
        divider.SetDynamicResource(VisualElement.StyleProperty, "MainMenulDividerStyle");
        grid.Children.Add(divider);

        return grid;
      });
    }
  }
}
