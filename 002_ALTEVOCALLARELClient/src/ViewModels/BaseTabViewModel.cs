/*
 * Provides the same active-state plumbing as the sync-aware tab base, but without data loading.
 * IsActive raises IsActiveChanged on a change, which calls the overridable OnActiveChanged (empty
 * here) until Destroy unhooks it.
 */
using Prism.Commands;
using Prism;
using System;
using ALTEVO.CALLAREL.Client.Services;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public abstract class BaseTabViewModel : BaseViewModel, IActiveAware
	{
		#region Fields
		bool _isActive;

		#endregion

		#region ctor.
		protected BaseTabViewModel(BaseServices baseServices) : base(baseServices)
		{
			// Hooking its own event lets subclasses react to activation by overriding
			// OnActiveChanged instead of subscribing themselves.
			IsActiveChanged += OnActiveChanged;
		}
		#endregion

		#region Public Properties
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value, RaiseIsActiveChanged); }
		}

		//for active aware interface
		protected bool HasInitialized { get; set; }

		#endregion

		#region Public Methods
		public event EventHandler IsActiveChanged;

		//for active aware interface
		public virtual void OnActiveChanged(object sender, EventArgs args)
		{
		}

		protected virtual void RaiseIsActiveChanged()
		{
			IsActiveChanged?.Invoke(this, EventArgs.Empty);
		}

		public override void Destroy()
		{
			IsActiveChanged -= OnActiveChanged;
			base.Destroy();
		}

		#endregion
	}

}
