/*
 * Runs callbacks so that any exception they throw is logged at error level and swallowed instead
 * of reaching the caller. Run invokes an action at once, while the Wrap overloads for zero to four
 * arguments return a new delegate that applies the same guard each time it is later invoked, which
 * suits event handlers. Every path ends in HandleException, the single place that decides what
 * happens to a caught exception. The class holds no state beyond its static logger and cannot be
 * instantiated.
 */
namespace Analysis
{
    using log4net;
    using System;

    /// <summary>
    /// Utility class that provides helpers to log errors while raising events.
    /// </summary>
    public sealed class ActionGuard
    {
        #region Constants and Fields

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ActionGuard));

        #endregion Constants and Fields

        #region Constructors and Destructors

        /// <summary>
        /// Prevents a default instance of the <see cref="ActionGuard" /> class from being created.
        /// </summary>
        private ActionGuard()
        {
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Safely invoke the given <paramref name="action"/>.  Useful for firing Events.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        public static void Run(Action action)
        {
            // Null is rejected immediately, outside the try, so this argument error reaches the
            // caller rather than being logged and swallowed.
            if (action == null)
            {
                throw new System.ArgumentNullException("action", "Null action is not allowd.");
            }

            try
            {
                action();
            }
            catch (Exception e)
            {
                // Every exception type is caught, so Run always returns normally once the action
                // has started, and the caller cannot tell whether the action succeeded.
                HandleException(e);
            }
        }

        /// <summary>
        /// Wraps the given <paramref name="action"/> so that it is invoked safely.  Useful for firing Events.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <returns>
        /// A new action.
        /// </returns>
        public static Action Wrap(Action action)
        {
            // Checked when wrapping, not when the returned delegate runs, so a null action fails
            // where the handler is being set up rather than later when it fires.
            if (action == null)
            {
                throw new System.ArgumentNullException("action", "Null action is not allowd.");
            }

            // The returned delegate captures action, and each call gets its own try/catch, so a
            // failure in one invocation does not affect later ones. When several wrapped handlers
            // are combined into one multicast delegate, a throwing handler no longer stops the
            // handlers after it from running.
            return () =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            };
        }

        /// <summary>
        /// Safely invoke the given <paramref name="action"/> with one argument.  Useful for firing Events.
        /// </summary>
        /// <typeparam name="T">
        /// A data type for action parameter.
        /// </typeparam>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <returns>
        /// A new action.
        /// </returns>
        public static Action<T> Wrap<T>(Action<T> action)
        {
            if (action == null)
            {
                throw new System.ArgumentNullException("action", "Null action is not allowd.");
            }

            // Same pattern as the parameterless Wrap, with the argument passed straight through; T
            // is unconstrained, so value and reference types both work.
            return (T t) =>
            {
                try
                {
                    action(t);
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            };
        }

        /// <summary>
        /// Safely invoke the given <paramref name="action"/> with two argumenst.  Useful for firing Events.
        /// </summary>
        /// <typeparam name="T1">
        /// A data type for the first action parameter.
        /// </typeparam>
        /// <typeparam name="T2">
        /// A data type for the second action parameter.
        /// </typeparam>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <returns>
        /// A new action.
        /// </returns>
        public static Action<T1, T2> Wrap<T1, T2>(Action<T1, T2> action)
        {
            if (action == null)
            {
                throw new System.ArgumentNullException("action", "Null action is not allowd.");
            }

            // Arguments are forwarded in the order received; the three- and four-argument
            // overloads below follow the identical pattern.
            return (T1 t1, T2 t2) =>
            {
                try
                {
                    action(t1, t2);
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            };
        }

        /// <summary>
        /// Safely invoke the given <paramref name="action"/> with three argumenst.  Useful for firing Events.
        /// </summary>
        /// <typeparam name="T1">
        /// A data type for the first action parameter.
        /// </typeparam>
        /// <typeparam name="T2">
        /// A data type for the second action parameter.
        /// </typeparam>
        /// <typeparam name="T3">
        /// A data type for the third action parameter.
        /// </typeparam>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <returns>
        /// A new action.
        /// </returns>
        public static Action<T1, T2, T3> Wrap<T1, T2, T3>(Action<T1, T2, T3> action)
        {
            if (action == null)
            {
                throw new System.ArgumentNullException("action", "Null action is not allowd.");
            }

            return (T1 t1, T2 t2, T3 t3) =>
            {
                try
                {
                    action(t1, t2, t3);
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            };
        }

        /// <summary>
        /// Safely invoke the given <paramref name="action"/> with four argumenst.  Useful for firing Events.
        /// </summary>
        /// <typeparam name="T1">
        /// A data type for the first action parameter.
        /// </typeparam>
        /// <typeparam name="T2">
        /// A data type for the second action parameter.
        /// </typeparam>
        /// <typeparam name="T3">
        /// A data type for the third action parameter.
        /// </typeparam>
        /// <typeparam name="T4">
        /// A data type for the fourth action parameter.
        /// </typeparam>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <returns>
        /// A new action.
        /// </returns>
        public static Action<T1, T2, T3, T4> Wrap<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action)
        {
            if (action == null)
            {
                throw new System.ArgumentNullException("action", "Null action is not allowd.");
            }

            return (T1 t1, T2 t2, T3 t3, T4 t4) =>
            {
                try
                {
                    action(t1, t2, t3, t4);
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            };
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Standard exception handler.
        /// </summary>
        /// <param name="exception">
        /// The exception.
        /// </param>
        private static void HandleException(Exception exception)
        {
            // Passing the exception as the second argument lets log4net record its type, message
            // and stack trace; the fixed message itself carries nothing about which callback
            // failed.
            log.Error("An error occurred.", exception);
        }

        #endregion Methods
    }
}
