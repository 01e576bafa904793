// Stand-in for Prism.Commands: DelegateCommand, DelegateCommand<T> (ObservesProperty, ObservesCanExecute) and CompositeCommand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Unlike Prism's DelegateCommandBase, this stub has no IsActive property or IsActiveChanged
    /// event.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
        private readonly List<PropertyObserver> _observers = new List<PropertyObserver>();

        public event EventHandler CanExecuteChanged;

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(parameter);
        }

        protected abstract void Execute(object parameter);

        protected abstract bool CanExecute(object parameter);

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null)
                return;
            if (_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
                _synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
            else
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Prism throws ArgumentException when the same expression is observed twice. This stub
        /// adds another observer instead, so a duplicate makes CanExecuteChanged fire once per
        /// copy.
        /// </summary>
        protected void ObservesPropertyInternal(LambdaExpression propertyExpression)
        {
            _observers.Add(new PropertyObserver(propertyExpression, RaiseCanExecuteChanged));
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;
        private Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute()
        {
            _executeMethod();
        }

        public bool CanExecute()
        {
            return _canExecuteMethod();
        }

        protected override void Execute(object parameter)
        {
            Execute();
        }

        protected override bool CanExecute(object parameter)
        {
            return CanExecute();
        }

        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecuteMethod = canExecuteExpression.Compile();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _executeMethod;
        private Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        /// <summary>
        /// Prism's constructor throws when T is a value type that is not Nullable. This stub
        /// accepts such a T, and a null parameter then fails only at the cast in Execute or
        /// CanExecute.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute(T parameter)
        {
            _executeMethod(parameter);
        }

        public bool CanExecute(T parameter)
        {
            return _canExecuteMethod(parameter);
        }

        protected override void Execute(object parameter)
        {
            Execute((T)parameter);
        }

        protected override bool CanExecute(object parameter)
        {
            return CanExecute((T)parameter);
        }

        public DelegateCommand<T> ObservesProperty<TType>(Expression<Func<TType>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            var canExecute = canExecuteExpression.Compile();
            _canExecuteMethod = _ => canExecute();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }
    }

    // No command is ever registered with it, so it can never execute.
    public class CompositeCommand : ICommand
    {
        public CompositeCommand()
        {
        }

        /// <summary>
        /// monitorCommandActivity is ignored here. Prism's CompositeCommand has RegisterCommand and
        /// UnregisterCommand, which this stub lacks.
        /// </summary>
        public CompositeCommand(bool monitorCommandActivity)
        {
        }

        /// <summary>
        /// Handlers are dropped, so CanExecuteChanged is never raised. Prism raises it when a
        /// registered command's CanExecuteChanged fires.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => false;

        public void Execute(object parameter)
        {
        }
    }

    internal sealed class PropertyObserver
    {
        private readonly object _root;
        private readonly List<MemberInfo> _path = new List<MemberInfo>();
        private readonly Action _onChanged;
        private readonly List<(INotifyPropertyChanged Source, string PropertyName)> _hooks = new List<(INotifyPropertyChanged, string)>();

        public PropertyObserver(LambdaExpression expression, Action onChanged)
        {
            var body = expression.Body;
            while (body is UnaryExpression unary)
                body = unary.Operand;
            while (body is MemberExpression member)
            {
                _path.Insert(0, member.Member);
                body = member.Expression;
            }
            _root = (body as ConstantExpression)?.Value;
            _onChanged = onChanged;
            Hook();
        }

        private void Hook()
        {
            // Each object along the path (this.Item.System.FullAddress) is watched for the member read from it.
            object current = _root;
            for (int i = 0; i < _path.Count; i++)
            {
                if (current is INotifyPropertyChanged source)
                {
                    source.PropertyChanged += OnPropertyChanged;
                    _hooks.Add((source, _path[i].Name));
                }
                if (i == _path.Count - 1)
                    break;
                current = _path[i] is PropertyInfo property ? property.GetValue(current) : ((FieldInfo)_path[i]).GetValue(current);
                if (current == null)
                    break;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_hooks.Any(h => h.Source == sender && (string.IsNullOrEmpty(e.PropertyName) || h.PropertyName == e.PropertyName)))
                return;
            foreach (var hook in _hooks)
                hook.Source.PropertyChanged -= OnPropertyChanged;
            _hooks.Clear();
            Hook();
            _onChanged();
        }
    }
}
