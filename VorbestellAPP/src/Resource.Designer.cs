#pragma warning disable 1591

namespace VorbestellAPP {
	
	
	/// <summary>Defines the constants that are used in the resources.</summary>
	public partial class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant {
		public Resource() {
		}
	}
}
