/*
 * Bindable model with the name, note, processor and category fields that Activity also carries.
 * Processor and category are each kept both as an id string and as an optional linked object.
 * Setters go through SetProperty, and unlike Activity this type defines no Equals or GetHashCode
 * of its own.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Activities;

namespace ALTEVO.CALLAREL.Client.Models.Activities
{
    public class ActivityTemplate : BaseEntity, IActivityTemplate
    {
        private string _name;
        private string _note;
        private string _processorId;
        private string _categoryId;
        private IActivityCategory _category;
        /// <summary>
        /// Written with the Interfaces prefix because only the Activities interfaces namespace is
        /// imported here.
        /// </summary>
        private Interfaces.IEmployee _processor;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public string ProcessorId
        {
            get { return _processorId; }
            set { SetProperty(ref _processorId, value); }
        }

        public string CategoryId
        {
            get { return _categoryId; }
            set { SetProperty(ref _categoryId, value); }
        }

        public IActivityCategory Category
        {
            get { return _category; }
            set { SetProperty(ref _category, value); }
        }

        public Interfaces.IEmployee Processor
        {
            get { return _processor; }
            set { SetProperty(ref _processor, value); }
        }

    }

}
