using ALTEVO.CALLAREL.Client.Interfaces.Filters;

namespace ALTEVO.CALLAREL.Client.Models.Filters
{
    using System;

    /// <summary>
    /// Defines the <see cref="FilterBaseModel{T}" />.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class FilterBaseModel<T> : BaseEntity, IEntityFilter<T>
    {
        #region Members

        /// <summary>
        /// Defines the _filterName.
        /// </summary>
        private string _filterName;

        /// <summary>
        /// Defines the _filterType.
        /// </summary>
        private string _filterType;

        /// <summary>
        /// Defines the _isActive.
        /// </summary>
        private bool _isActive;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the FilterName.
        /// </summary>
        public string FilterName { get => _filterName; set => SetProperty(ref _filterName, value); }

        /// <summary>
        /// Gets or sets the FilterType.
        /// </summary>
        public string FilterType { get => _filterType; set => SetProperty(ref _filterType, value); }

        /// <summary>
        /// Gets or sets a value indicating whether IsActive.
        /// </summary>
        public bool IsActive { get => _isActive; set => SetProperty(ref _isActive, value); }

        #endregion

        #region Methods

        /// <summary>
        /// The Reset.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// The GetFilterPredicate.
        /// </summary>
        /// <returns></returns>
        public abstract Predicate<T> GetFilterPredicate();

        #endregion
    }

}
