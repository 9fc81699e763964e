using System.Collections.Generic;
using System.Threading.Tasks;

namespace VorbestellApp.Core
{
    /// <summary>
    /// Wrapper over Shell navigation so view models can navigate without a direct Shell dependency.
    /// The overloads differ only in animation and in a parameter dictionary, which is handed to the
    /// target page.
    /// </summary>
    public interface INavigationService
    {
        //
        // Summary:
        //     Sends a URI to the shell object, asking it to handle the navigation process.
        //
        // Parameters:
        //   location:
        //     A URI from the current hierarchical position that specifies where navigation
        //     should attempt to go.
        //
        // Returns:
        //     Awaitable task.
        Task GoToAsync(string location);

        //
        // Summary:
        //     Sends a URI to the shell object, asking it to handle the navigation process.
        //     Determines whether the navigation will be animated or not.
        //
        // Parameters:
        //   location:
        //     A URI from the current hierarchical position that specifies where navigation
        //     should attempt to go.
        //
        //   animate:
        //     Determines whether the navigation will be animated or not.
        //
        // Returns:
        //     Awaitable task.
        Task GoToAsync(string location, bool animate);

        //
        // Summary:
        //     Sends a URI to the shell object, asking it to handle the navigation process.
        //     Pass a dictionary with information to construct a class.
        //
        // Parameters:
        //   location:
        //     A URI from the current hierarchical position that specifies where navigation
        //     should attempt to go.
        //
        //   paramters:
        //     A dictionary with information to construct a class.
        //
        // Returns:
        //     Awaitable task.
        Task GoToAsync(string location, Dictionary<string, object> paramters);

        //
        // Summary:
        //     Sends a URI to the shell object, asking it to handle the navigation process.
        //     Pass a dictionary with information to construct the class and determines whether
        //     the navigation will be animated or not.
        //
        // Parameters:
        //   location:
        //     A URI from the current hierarchical position that specifies where navigation
        //     should attempt to go.
        //
        //   animate:
        //     Determines whether the navigation will be animated or not.
        //
        //   paramters:
        //     A dictionary with information to construct a class.
        //
        // Returns:
        //     Awaitable task.
        Task GoToAsync(string location, bool animate, Dictionary<string, object> paramters);
    }
}
