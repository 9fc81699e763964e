// Stand-in for the Java bridge of .NET for Android (Java.Lang.Object, Android.Runtime.JavaCast).
namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Android.Runtime
{
    public static class Extensions
    {
        // Every stand-in object is already the .NET object, so the cast is a plain one.
        public static TResult? JavaCast<TResult>(this Java.Lang.Object? instance) where TResult : class
            => (TResult?)(object?)instance;
    }
}
