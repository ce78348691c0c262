/*
 * Records routed events from a configured set of control types through one process-wide listener.
 * Construction is allowed once, guarded by a static flag, and that instance becomes current.
 * Initialize walks each configured type and its base types and registers a class handler for every
 * owned routed event that the Filter allows at that moment. At event time the static handler
 * forwards to the current instance, which checks the Filter again and passes the event to each
 * logger. Set Filter before calling Initialize, because events rejected during registration never
 * get a handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>
    /// EventListener
    /// </summary>
    public class EventsListener : DependencyObject
    {
        /// <summary>
        /// Dependency property for user statistics id. Like psw in xaml: Helper:Ees.UsageStatisticsId="psw"
        /// </summary>
        public static readonly DependencyProperty UserStatisticsIdProperty =
            DependencyProperty.Register("UsageStatisticsId", typeof(string), typeof(EventsListener), null);

        /// <summary>
        /// Current UsageStatistics
        /// </summary>
        private static EventsListener current;

        /// <summary>
        /// Is Usage created
        /// </summary>
        private static bool isCreated = false;

        /// <summary>
        /// Already registered types
        /// </summary>
        private static Dictionary<Type, Type> registeredTypes = new Dictionary<Type, Type>();

        /// <summary>
        /// The lock on registeredTypes guards the one-time flag. The first construction becomes
        /// current and receives the default type list; any later construction throws. Since
        /// isCreated is never cleared, a second construction throws even after Stop.
        /// </summary>
        public EventsListener()
        {
            lock (registeredTypes)
            {
                if (!isCreated)
                {
                    isCreated = true;
                    current = this;
                    Loggers = new List<IEventsLogger>();
                    Types = new List<Type>();
                    Types.Add(typeof(Button));
                    Types.Add(typeof(ButtonBase));
                    Types.Add(typeof(ComboBox));
                    Types.Add(typeof(ComboBoxItem));
                    Types.Add(typeof(ListBox));
                    Types.Add(typeof(Menu));
                    Types.Add(typeof(MenuBase));
                    Types.Add(typeof(MenuItem));
                    Types.Add(typeof(Selector));
                    Types.Add(typeof(Slider));
                    Types.Add(typeof(TextBlock));
                    Types.Add(typeof(TextBox));
                    Types.Add(typeof(TabControl));
                    Types.Add(typeof(ToggleButton));
                    Types.Add(typeof(TreeView));
                    Types.Add(typeof(TreeViewItem));
                    Types.Add(typeof(Window));
                }
                else
                {
                    throw new FrameworkException("Tried to create EventsListener twice.");
                }
            }
        }

        /// <summary>
        /// Calling this again registers nothing new, because each type handled earlier is already
        /// recorded in registeredTypes.
        /// </summary>
        public void Initialize()
        {
            // register routed events
            if (Types != null)
                foreach (var type in Types)
                {
                    AddEventsForType(type);
                }
        }

        private static bool Allow(RoutedEvent e)
        {
            bool result = (current.Filter == null) || current.Filter.Allow(e);
            return result;
        }

        private static bool Allow(object sender, RoutedEventArgs e)
        {
            bool result = (current.Filter == null) || current.Filter.Allow(sender, e);
            return result;
        }

        /// <summary>
        /// Events are passed on only when at least one logger exists and the event-time filter
        /// accepts the sender and arguments.
        /// </summary>
        private void PrivateHandleEvent(object sender, RoutedEventArgs e)
        {
            if (Loggers != null && Loggers.Count != 0
                && Allow(sender, e))
                foreach (var logger in Loggers)
                {
                    logger.Log(sender, e);
                }
        }

        /// <summary>
        /// Class handlers are static and shared by every instance of a type, so this static entry
        /// point routes to whichever listener is current, and does nothing after Stop.
        /// </summary>
        private static void HandleEvent(object sender, RoutedEventArgs e)
        {
            if (current != null)
                current.PrivateHandleEvent(sender, e);
        }

        /// <summary>
        /// Stop EventListener
        /// </summary>
        public static void Stop()
        {
            // This only detaches the instance. The class handlers stay registered with
            // EventManager, which has no call to remove them, so later events reach HandleEvent
            // and are dropped there.
            current = null;
        }

        /// <summary>
        /// Filter for creating usage statistics
        /// </summary>
        public IEventsFilter Filter { get; set; }

        /// <summary>
        /// List of usage statistics loggers
        /// </summary>
        public List<IEventsLogger> Loggers { get; private set; }

        /// <summary>
        /// Types which routing events should be captured
        /// </summary>
        public List<Type> Types { get; private set; }

        public static void SetUserStatisticsId(DependencyObject element, string value)
        {
            element.SetValue(UserStatisticsIdProperty, value);
        }

        public static string GetUserStatisticsId(DependencyObject element)
        {
            return (string)element.GetValue(UserStatisticsIdProperty);
        }

        /// <summary>
        /// Add logging events for type
        /// </summary>
        /// <param name="type">Logging type</param>
        private static void AddEventsForType(Type type)
        {
            // Climbs from the given type through every base type, so Button also covers
            // ButtonBase, ContentControl, Control and so on up to Object. registeredTypes lets
            // each type register once, so overlapping entries such as Button and ButtonBase do not
            // add duplicate handlers.
            Type checkType = type;
            while (checkType != null)
            {
                if (!registeredTypes.ContainsKey(checkType))
                {
                    registeredTypes[checkType] = checkType;
                    // GetRoutedEventsForOwner returns only events owned by exactly this type,
                    // which is why the loop walks the inheritance chain.
                    RoutedEvent[] events = EventManager.GetRoutedEventsForOwner(checkType);
                    if (events != null)
                    {
                        foreach (var routedEvent in events)
                        {
                            if (Allow(routedEvent))
                            {
                                // handledEventsToo is true, so events that a control has already
                                // marked handled still reach the loggers.
                                EventManager.RegisterClassHandler(checkType, routedEvent, new RoutedEventHandler(HandleEvent), true);
                                Logger.Debug("Logger", checkType, routedEvent);
                            }
                            else
                            {
                                Logger.Debug("Logger NOT ALLOWED", checkType, routedEvent);
                            }
                        }
                    }
                }
                checkType = checkType.BaseType;
            }
        }
    }
}
