/*
 * Each method packs its parameters into an object array and passes them, with a fixed numeric key,
 * to aaw.bw. It then casts the returned object to its own declared type. Only InvokeStringArray
 * also passes its own method as the second argument. The nested types' instance methods pass
 * themselves as the third argument.
 */
using System;
using System.Reflection;

internal static class InteropForwarder
{
    public static string InvokeFourStrings(string a, string b, string c, string d)
    {
        return (string)aaw.bw(6226036, null, null, new object[] { a, b, c, d });
    }
    public static string InvokeThreeStrings(string a, string b, string c)
    {
        return (string)aaw.bw(6226217, null, null, new object[] { a, b, c });
    }
    public static string[] InvokeStringArray(string a, string b, string[] c)
    {
        // GetMethodFromHandle, given this method's handle and the declaring type's handle, yields
        // this method's MethodBase.
        return (string[])aaw.bw(6226535, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(InteropForwarder).TypeHandle), null, new object[] { a, b, c });
    }
    static string ForwardFirst(string a)
    {
        return (string)aaw.bw(6226881, null, null, new object[] { a });
    }
    static string ForwardSecond(string a)
    {
        return (string)aaw.bw(6226699, null, null, new object[] { a });
    }
    static string ForwardThird(string a)
    {
        return (string)aaw.bw(6233234, null, null, new object[] { a });
    }
    [Serializable]
    sealed class DelegateCache
    {
        public static readonly InteropForwarder.DelegateCache Instance;

        /// <summary>
        /// Instance is readonly, so only this static constructor can assign it. Its only action is
        /// the forwarded call with no arguments or instance.
        /// </summary>
        static DelegateCache()
        {
            aaw.bw(6233278, null, null, null);
        }
        public DelegateCache()
        {
        }
        internal bool Matches(string a)
        {
            return (bool)aaw.bw(6233310, null, this, new object[] { a });
        }
        internal string Transform(string a)
        {
            return (string)aaw.bw(6233314, null, this, new object[] { a });
        }

        public static Func<string, bool> MatchPredicate;
        public static Func<string, string> ConvertDelegate;
    }
    sealed class ValueHolder
    {
        public ValueHolder()
        {
        }
        internal string Resolve(string a)
        {
            return (string)aaw.bw(6233119, null, this, new object[] { a });
        }

        public string FirstValue;
        public string SecondValue;
    }
}
