namespace Contracts
{
    using System;

    /// <summary>
    /// Argument checks for internal callers that have no parameter name to report.
    /// </summary>
    internal static class Check
    {
        public static void NotNullOrEmpty(string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("Value cannot be null or empty.");
        }

        public static void NotNull<T>(T value)
        {
            if (value == null)
                throw new ArgumentNullException();
        }

        public static void IsTrue(bool condition)
        {
            if (!condition)
                throw new ArgumentException("Condition must be true.");
        }
    }
}
