/*
 * Forwards every navigation request to the active Shell's GoToAsync, so callers depend on
 * INavigationService rather than on Shell itself. Each overload reads Shell.Current at call time,
 * so a Shell must be the running app's main page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace VorbestellApp.Core
{
	public class NavigationService : INavigationService
	{
		public async Task GoToAsync(string location)
		{
			await Shell.Current.GoToAsync(location);
		}

		public async Task GoToAsync(string location, bool animate)
		{
			await Shell.Current.GoToAsync(location, animate);
		}

		/// <summary>
		/// The dictionary goes to Shell unchanged as the navigation parameters for the target page.
		/// </summary>
		public async Task GoToAsync(string location, Dictionary<string, object> paramters)
		{
			await Shell.Current.GoToAsync(location, paramters);
		}

		public async Task GoToAsync(string location, bool animate, Dictionary<string, object> paramters)
		{
			await Shell.Current.GoToAsync(location, animate, paramters);
		}
	}
}
