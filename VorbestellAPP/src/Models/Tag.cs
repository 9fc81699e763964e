/*
 * Observable tag with a single title that raises PropertyChanged only when the title changes under
 * ordinal comparison.
 */
using Microsoft.Maui.Controls;

namespace VorbestellAPP.Models;

public class Tag : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
{
	private string title;
	public string Title
	{
		get
		{
			return title;
		}
		set
		{
			if (string.Equals(title, value, System.StringComparison.Ordinal))
			{
				return;
			}

			title = value;
			OnPropertyChanged();
		}
	}
}
