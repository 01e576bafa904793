/*
 * Holds an operation type as a bindable entity: a name, a Xamarin.Forms color, and a local and a
 * global id, with each setter going through SetProperty.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class OperationType : BaseEntity, IOperationType
    {
        #region Properties

        private string _name;
        private Xamarin.Forms.Color _color;
        private string _localId;
        private string _globalId;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// Xamarin.Forms.Color is a struct, so the field stores its own copy of the assigned color.
        /// </summary>
        public Xamarin.Forms.Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        /// <summary>
        /// LocalId and GlobalId are independent strings; nothing here links one to the other.
        /// </summary>
        public string LocalId
        {
            get => _localId;
            set => SetProperty(ref _localId, value);
        }

        public string GlobalId
        {
            get => _globalId;
            set => SetProperty(ref _globalId, value);
        }

        #endregion
    }
}
