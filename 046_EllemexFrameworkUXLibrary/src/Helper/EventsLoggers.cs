/*
 * Loggers that turn a routed event into a UIEventId and a text through an IEventsPrinter, drop any
 * text rejected by a string filter, and pass the pair to an abstract sink. The usage-statistics
 * layer fixes the printer. One sink writes a semicolon-separated line to the debug log.
 */
using System;
using System.Text;
using System.Windows;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public abstract class PrinterEventsLogger : IEventsLogger
    {
        /// <summary>
        /// Printer for getting event data representation
        /// </summary>
        protected IEventsPrinter Printer { get; private set; }

        protected PrinterEventsLogger (IEventsPrinter printer, int componentId)
        {
            Printer = printer;
            // Each new logger starts with a UniqFilter; setting Filter to null turns filtering
            // off.
            Filter = new UniqFilter();
            ComponentId = componentId;
        }
        #region IEventsLogger implementation

        /// <summary>
        /// Usage statistics event filter
        /// </summary>
        public IStringFilter Filter { get; set; }

        /// <summary>
        /// Component identifier 
        /// </summary>
        public int ComponentId { get; protected set; }

        public void Log(object sender, RoutedEventArgs evt)
        {
            StringBuilder data;
            // Print returns the id and fills data through the out parameter. The filter judges
            // that text, not the event itself.
            var eventId = Printer.Print(sender, evt, out data);
            string dataStr = data.ToString();
            if (Filter == null || Filter.Allow(dataStr))
                Log(eventId, dataStr);
        }

        public abstract void Log(UIEventId eventId, string eventData);

        #endregion
    }

    public abstract class UsageStatisticsEventsLogger : PrinterEventsLogger
    {
        protected UsageStatisticsEventsLogger(int componentId)
            : base(new UserStatisticsEventsPrinter(), componentId)
        { }
    }

    public class LoggerEventsLogger : UsageStatisticsEventsLogger
    {
        public LoggerEventsLogger(int componentId)
            : base(componentId)
        { }

        public override void Log(UIEventId eventId, string eventData)
        {
            // Line shape: local timestamp;event id;event text.
            Logger.Debug(DateTime.Now.ToString()
                + ';' + eventId.ToString()
                + ';' + eventData);
        }
    }
}
