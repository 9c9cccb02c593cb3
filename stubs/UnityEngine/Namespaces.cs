// Stand-in for the Unity engine (UnityEngine.Assertions, .Animations):
// written from the game's calls; not Unity's code. The game imports these namespaces; what it calls of them is here.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : UnityException
    {
        public AssertionException(string message, string userMessage) : base(userMessage != null ? userMessage + "\n" + message : message) { }
    }

    /// <summary>Failed assertions are logged as LogType.Assert (or thrown when raiseExceptions is set), as in Unity.</summary>
    public static class Assert
    {
        public static bool raiseExceptions = false;

        static void Fail(string message, string userMessage)
        {
            if (raiseExceptions) throw new AssertionException(message, userMessage);
            Debug.LogAssertion((userMessage != null ? userMessage + "\n" : "") + message);
        }
        /// <summary>
        /// Unlike Unity, whose Assert methods are marked [Conditional("UNITY_ASSERTIONS")], these
        /// checks are never stripped, so they run in every build.
        /// </summary>
        public static void IsTrue(bool condition) => IsTrue(condition, null);
        public static void IsTrue(bool condition, string message) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition) => IsFalse(condition, null);
        public static void IsFalse(bool condition, string message) { if (condition) Fail("Value was True", message); }
        public static void AreEqual<T>(T expected, T actual) => AreEqual(expected, actual, null);
        public static void AreEqual<T>(T expected, T actual, string message)
        {
            bool equal = expected is Object eo || actual is Object ? (Object)(object)expected == (Object)(object)actual : Equals(expected, actual);
            if (!equal) Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }
        public static void AreNotEqual<T>(T expected, T actual) => AreNotEqual(expected, actual, null);
        public static void AreNotEqual<T>(T expected, T actual, string message) { if (Equals(expected, actual)) Fail("Values are equal.\nExpected: " + expected + " != " + actual, message); }
        public static void IsNull(object value) => IsNull(value, null);
        public static void IsNull(object value, string message) { if (value is Object o ? o != null : value != null) Fail("Value was not Null", message); }
        public static void IsNotNull(object value) => IsNotNull(value, null);
        public static void IsNotNull(object value, string message) { if (value is Object o ? o == null : value == null) Fail("Value was Null", message); }
    }
}

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
