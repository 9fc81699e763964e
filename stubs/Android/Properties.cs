// Stand-in plumbing: the phone host starts the app's activity as Android does (OnCreate is protected on Android).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PhoneHost")]
