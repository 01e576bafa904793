/*
 * Describes one tab of a tabbed page as a bindable entity: the page and tab view as Type objects,
 * the titles, order, visibility flags, icon font data and the features the tab relates to. Each
 * field starts at its type's default except _isOrderChangeable, so a new instance has IsVisible
 * and IsVisibilityChangeable false but IsOrderChangeable true.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class TabItemInfo : BaseEntity, ITabItemInfo
    {
        #region Properties

        private Type _tabbedPage;
        private string _tabbedPageTitle;
        private Type _tabView;
        private string _tabTitle;
        private int _tabOrder;
        private bool _isVisible;
        private bool _isVisibilityChangeable;
        /// <summary>
        /// The only field with a non-default start value: a tab counts as reorderable unless this
        /// is set false.
        /// </summary>
        private bool _isOrderChangeable = true;
        private string _iconFont;
        private string _iconFontFamily;
        private List<Feature> _realtedToFeatures;

        /// <summary>
        /// TabbedPage and TabView hold types, not instances; nothing here creates a page or view
        /// from them.
        /// </summary>
        public Type TabbedPage
        {
            get => _tabbedPage;
            set => SetProperty(ref _tabbedPage, value);
        }

        public string TabbedPageTitle
        {
            get => _tabbedPageTitle;
            set => SetProperty(ref _tabbedPageTitle, value);
        }

        public Type TabView
        {
            get => _tabView;
            set => SetProperty(ref _tabView, value);
        }

        public string TabTitle
        {
            get => _tabTitle;
            set => SetProperty(ref _tabTitle, value);
        }

        public int TabOrder
        {
            get => _tabOrder;
            set => SetProperty(ref _tabOrder, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public bool IsVisibilityChangeable
        {
            get => _isVisibilityChangeable;
            set => SetProperty(ref _isVisibilityChangeable, value);
        }

        public bool IsOrderChangeable
        {
            get => _isOrderChangeable;
            set => SetProperty(ref _isOrderChangeable, value);
        }

        public string IconFont
        {
            get => _iconFont;
            set => SetProperty(ref _iconFont, value);
        }

        public string IconFontFamily
        {
            get => _iconFontFamily;
            set => SetProperty(ref _iconFontFamily, value);
        }

        /// <summary>
        /// Assigning a new list goes through SetProperty; adding to or removing from the same list
        /// does not.
        /// </summary>
        public List<Feature> RelatedToFeatures
        {
            get => _realtedToFeatures;
            set => SetProperty(ref _realtedToFeatures, value);
        }
        #endregion
    }
}
