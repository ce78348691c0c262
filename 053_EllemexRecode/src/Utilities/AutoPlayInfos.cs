using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// The players Windows offers for an AutoPlay event, from the registry
    /// (Explorer\AutoplayHandlers: EventHandlers\&lt;event&gt; names the handlers, Handlers\&lt;name&gt;
    /// describes each), with the default player of Windows first.
    /// </summary>
    public class AutoPlayInfos
    {
        private const string AutoplayHandlers = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\AutoplayHandlers";
        private readonly List<AutoPlayInfo> _players = new List<AutoPlayInfo>();

        public AutoPlayInfos(AutoPlayType type, string defaultPlayerName)
        {
            // The default player is always the first entry, with an empty key name and path, even
            // when the registry cannot be read.
            _players.Add(new AutoPlayInfo(string.Empty, defaultPlayerName, string.Empty, string.Empty));
            try
            {
                // Only the PlayVideoFilesOnArrival event is read.
                using (var eventKey = Registry.LocalMachine.OpenSubKey(AutoplayHandlers + @"\EventHandlers\PlayVideoFilesOnArrival"))
                {
                    if (eventKey == null)
                    {
                        return;
                    }
                    // The value names of the event key are the handler names; the unnamed default
                    // value is skipped.
                    foreach (var handler in eventKey.GetValueNames().Where(n => !string.IsNullOrEmpty(n)))
                    {
                        // A handler that has no key of its own is left out.
                        using (var handlerKey = Registry.LocalMachine.OpenSubKey(AutoplayHandlers + @"\Handlers\" + handler))
                        {
                            if (handlerKey == null)
                            {
                                continue;
                            }
                            // Without an Action value the handler's name stands in as the
                            // description.
                            _players.Add(new AutoPlayInfo(handler,
                                                          handlerKey.GetValue("Action") as string ?? handler,
                                                          handlerKey.GetValue("Provider") as string ?? string.Empty,
                                                          CommandOf(handlerKey.GetValue("InvokeProgID") as string, handlerKey.GetValue("InvokeVerb") as string)));
                        }
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        public IEnumerable<AutoPlayInfo> Players
        {
            get { return _players; }
        }

        /// <summary>
        /// The player of the folder event with the description; null when there is none.
        /// </summary>
        public static AutoPlayInfo FindAutoPlayInfoByName(string name, string defaultPlayerName)
        {
            // The registry is read anew on every call. The match is exact, so passing
            // defaultPlayerName as the name finds the default entry.
            return new AutoPlayInfos(AutoPlayType.Folder, defaultPlayerName).Players.FirstOrDefault(p => p.Description == name);
        }

        private static string CommandOf(string progId, string verb)
        {
            if (string.IsNullOrEmpty(progId))
            {
                return string.Empty;
            }
            // An empty verb means "open".
            using (var command = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\" + (string.IsNullOrEmpty(verb) ? "open" : verb) + @"\command"))
            {
                var text = command != null ? command.GetValue(null) as string : null;
                if (string.IsNullOrEmpty(text))
                {
                    return string.Empty;
                }
                text = text.Trim();
                // For a quoted path the text between the first two quotes is taken, so "C:\a
                // b\p.exe" "%1" gives C:\a b\p.exe. Without a closing quote the quotes are just
                // trimmed.
                if (text.StartsWith("\""))
                {
                    int end = text.IndexOf('"', 1);
                    return end > 0 ? text.Substring(1, end - 1) : text.Trim('"');
                }
                // An unquoted command is cut at the first space, so C:\p.exe %1 gives C:\p.exe.
                int space = text.IndexOf(' ');
                return space > 0 ? text.Substring(0, space) : text;
            }
        }
    }
}
