/*
 * Wraps a bindable value together with a list of rules. Validate runs each rule against the
 * current Value, collects the messages of the rules that fail and sets IsValid. Setting Value does
 * not revalidate, so callers call Validate after a change.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;

namespace ALTEVO.CALLAREL.Client.Validations
{
    public class ValidatableObject<T> : BindableBase, IValidity
    {
        #region Backing fields

        private T _value;
        private List<string> _errors = new List<string>();
        /// <summary>
        /// Starts as true, so an untouched field shows no error before its first validation.
        /// </summary>
        private bool _isValid = true;

        #endregion

        #region Constructors

        public ValidatableObject()
        {
            Validations = new List<IValidationRule<T>>();
        }

        #endregion

        #region Properties

        public List<IValidationRule<T>> Validations { get; }

        public List<string> Errors
        {
            get { return _errors; }
            set { SetProperty(ref _errors, value); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value, () => RaisePropertyChanged(nameof(IsNotValid))); }
        }

        public bool IsNotValid
        {
            get { return !IsValid; }
        }

        public T Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        #endregion

        #region Methods

        public bool Validate()
        {
            Errors.Clear();
            // Every rule runs, with no short-circuit, and the messages keep rule order; a failing
            // rule with a null message still adds an entry and so still makes the value invalid.
            Errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();

            IsValid = !Errors.Any();
            return this.IsValid;
        }

        #endregion
    }
}
