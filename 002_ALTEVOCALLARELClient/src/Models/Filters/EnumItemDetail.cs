namespace ALTEVO.CALLAREL.Client.Models.Filters
{
    using ALTEVO.CALLAREL.Client.Interfaces.Filters;
    using Prism.Mvvm;

    /// <summary>
    /// Defines the <see cref="EnumItemDetail" />.
    /// </summary>
    public class EnumItemDetail : BindableBase, IEnumItemDetail
    {
        #region Members

        /// <summary>
        /// Defines the _value.
        /// </summary>
        private int _value;

        /// <summary>
        /// Defines the _description.
        /// </summary>
        private string _description;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        public int Value { get => _value; set => SetProperty(ref _value, value); }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        #endregion
    }
}
