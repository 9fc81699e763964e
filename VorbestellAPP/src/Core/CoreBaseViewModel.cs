using CommunityToolkit.Mvvm.ComponentModel;

namespace VorbestellApp.Core
{
	/// <summary>
	/// Base of the app's view models: change notification, a busy flag, a title, and Initialize,
	/// which the pages call once their view model is set.
	/// </summary>
	public abstract class CoreBaseViewModel : ObservableObject
	{
		bool isBusy;
		string title = string.Empty;

		public bool IsBusy
		{
			get => isBusy;
			set => SetProperty(ref isBusy, value);
		}

		public string Title
		{
			get => title;
			set => SetProperty(ref title, value);
		}

		public virtual Task Initialize() => Task.CompletedTask;
	}
}
