/*
 * Holds precondition checks that throw as soon as a condition fails and otherwise return without
 * effect. Argument checks throw ArgumentNullException or ArgumentException with the caller's
 * parameter name. Thread-apartment and member-state checks throw InvalidOperationException
 * instead. Several methods first validate their own arguments through Contracts.Check, and some
 * reuse other checks here, such as RequireFileExists calling RequireNotNullOrEmpty.
 * DebuggerStepThrough on each method makes the debugger step over these bodies.
 */
namespace Validation
{
    using System;
    using Contracts;
    using System.Threading;
    using System.IO;
    using System.Diagnostics;
    using System.Globalization;

    internal static class Guard
    {
        /// <summary>
        /// Compares the calling thread's apartment state with the one required. For example,
        /// requiring STA from a thread-pool thread, which is MTA, throws with the given message.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireApartmentState(ApartmentState apartmentState, String message)
        {
            if (!((Thread.CurrentThread.GetApartmentState() == apartmentState)))
                throw new InvalidOperationException(message);
        }

        /// <summary>
        /// context is the parameter name, and it is itself checked before systemName. A null value
        /// and "" give different exception types, while whitespace-only text such as "  " passes.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireNotNullOrEmpty(String systemName, String context)
        {
            Contracts.Check.NotNullOrEmpty(context);
            if (systemName == null)
                throw new ArgumentNullException(context, "System Name name cannot be null");
            if ("" == systemName)
                throw new ArgumentException("System Name name cannot be an empty string", context);
        }


        /// <summary>
        /// Unlike RequireNotNullOrEmpty, this trims first, so "  " becomes "" and is rejected.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireNotNullOrWhiteSpace(String systemErrorMsg, String context)
        {
            Contracts.Check.NotNullOrEmpty(context);
            if (systemErrorMsg == null)
                throw new ArgumentNullException(context, "System Error Message name cannot be null");
            if ("" == systemErrorMsg.Trim())
                throw new ArgumentException("System Error Message name cannot be an empty string", context);
        }

        /// <summary>
        /// Compares against default(TArg) with Equals, so 0 for int, Guid.Empty or a default
        /// DateTime all throw.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireNonDefault<TArg>(TArg type, string parameterName) where TArg : struct
        {
            if (type.Equals(default(TArg)))
                throw new ArgumentException("type cannot be the default value", parameterName);
        }

        [DebuggerStepThrough]
        public static void RequireNotNull<TArg>(TArg reference, string parameterName) where TArg : class
        {
            if (reference == null)
                throw new ArgumentNullException(parameterName);
        }


        [DebuggerStepThrough]
        public static void RequireNull<TArg>(TArg reference, string parameterName) where TArg : class
        {
            if (reference != null)
                throw new ArgumentException("Reference expected to be null", parameterName);
        }

        /// <summary>
        /// The State variants report a missing or already-present member as
        /// InvalidOperationException. The message is formatted with the invariant culture around
        /// membershipTarget.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireNotNullState<TArg>(TArg member, string membershipTarget) where TArg : class
        {
            if (member == null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Member not present on {0}.", membershipTarget));
        }

        [DebuggerStepThrough]
        public static void RequireNullState<TArg>(TArg member, string membershipTarget) where TArg : class
        {
            if (member != null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Member already present on {0}.", membershipTarget));
        }

        /// <summary>
        /// Throws with an empty message; use the overload below to explain the failure.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireTrue(bool condition, string parameterName)
        {
            if (!condition)
                throw new ArgumentException("", parameterName);
        }

        [DebuggerStepThrough]
        public static void RequireTrue(bool condition, string parameterName, string message)
        {
            if (!condition)
                throw new ArgumentException(message, parameterName);
        }

        /// <summary>
        /// Handles nulls first: a null expectedValue passes only when actualValue is also null.
        /// Otherwise expectedValue.Equals decides, so 5 and 5 pass.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireEqual<TArg>(TArg expectedValue, TArg actualValue, String parameterName, String message)
        {
            if (!((expectedValue != null) ? expectedValue.Equals(actualValue) : ((actualValue == null))))
                throw new ArgumentException(message, parameterName);
        }

        /// <summary>
        /// Uses the same equality test as RequireEqual with the outcome reversed: two nulls, or
        /// equal values, throw.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireNotEqual<TArg>(TArg unexpectedValue, TArg actualValue, String parameterName, String message)
        {
            if (((unexpectedValue != null) ? unexpectedValue.Equals(actualValue) : ((actualValue == null))))
                throw new ArgumentException(message, parameterName);
        }

        /// <summary>
        /// The null check runs first so IsAbsoluteUri is never read on null. A relative Uri such as
        /// "a/b" then throws.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireAbsoluteUri(Uri uri, string parameterName)
        {
            RequireNotNull(uri, parameterName);
            if (!uri.IsAbsoluteUri)
                throw new ArgumentException("Parameter expected to be an absolute URI.", parameterName);
        }

        /// <summary>
        /// The range is half-open. With bounds 0 and 10, 9 passes and 10 throws, and the message
        /// states the bounds.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireIntInRange(int lowerBound, int arg, int upperBound, String parameterName)
        {
            if (lowerBound > arg || arg >= upperBound)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Argument out of range {0} <= arg < {1}.", lowerBound, upperBound), parameterName);
        }

        /// <summary>
        /// Unlike the int check, both bounds are inclusive: with 0 and 1, the value 1.0 passes.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireDoubleInRange(double lowerBound, double arg, double upperBound, string message, String parameterName)
        {
            if ((arg < lowerBound) || (arg > upperBound))
                throw new ArgumentException(message, parameterName);
        }

        /// <summary>
        /// Looks the interface up through GetInterface by interfaceType.Name, a name without its
        /// namespace, after checking parameterName, type and interfaceType in that order.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireImplements(Type type, Type interfaceType, string parameterName)
        {
            Contracts.Check.NotNullOrEmpty(parameterName);
            RequireNotNull(type, "type");
            RequireNotNull(interfaceType, "interfaceType");
            if (type.GetInterface(interfaceType.Name) == null)
                throw new ArgumentException("Type expected to implement the specified interface", parameterName);
        }

        /// <summary>
        /// An empty or null path is rejected before File.Exists is asked. File.Exists is also false
        /// for a directory path.
        /// </summary>
        [DebuggerStepThrough]
        public static void RequireFileExists(String file, String parameterName)
        {
            RequireNotNullOrEmpty(file, parameterName);
            if (!File.Exists(file))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "File '{0}' not found.", file), parameterName);
        }

        /// <summary>
        /// Requires exact equality with one of the object's interfaces, so generic type arguments
        /// must match. For example, an object implementing IEnumerable&lt;string&gt; fails when
        /// IEnumerable&lt;object&gt; is required.
        /// </summary>
        [DebuggerStepThrough]
        internal static void RequireImplementsInterface(object anInterface, Type interfaceType, string parameterName)
        {
            Contracts.Check.NotNull<object>(anInterface);
            Contracts.Check.NotNull<Type>(interfaceType);
            Contracts.Check.IsTrue(interfaceType.IsInterface);

            bool foundInterface = false;
            foreach (Type item in anInterface.GetType().GetInterfaces())
            {
                if (item == interfaceType)
                {
                    foundInterface = true;
                    break;
                }
            }

            if (!foundInterface)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Type should implement {0} interface", interfaceType.ToString()), parameterName);
        }
    }
}
