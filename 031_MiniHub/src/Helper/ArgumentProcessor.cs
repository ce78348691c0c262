/*
 * Reads command line switches into one shared set of settings by reflection. Each public property
 * marked with CommandLineSwitchAttribute names its switch, and Process parses the arguments and
 * writes the matching properties. Handles, strings and bools are converted straight away. The four
 * browsing flags are gathered first and applied together in a second pass. Because the setters are
 * private, values come only from Process or from the constructor defaults.
 */
namespace MiniHub.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    using EvdaZa;

    /// <summary>
    /// Marks a property to be filled from the named switch. IsBrowsing puts the property in the
    /// deferred group that Process treats as all or nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    internal sealed class CommandLineSwitchAttribute : Attribute
    {
        public CommandLineSwitchAttribute(string name)
        {
            this.SwitchName = name;
        }

        public string SwitchName { get; private set; }

        public bool IsBrowsing { get; set; }
    }

    // Summary:
    //     This class handles any command line parameters. Some params are
    //     followed by a value.
    //
    public class ArgumentProcessor
    {
        public const string ImageBrowsing = "ImageBrowsing";
        public const string VideoBrowsing = "VideoBrowsing";
        public const string MusicBrowsing = "MusicBrowsing";
        public const string MovieBrowsing = "MovieBrowsing";
        private static ArgumentProcessor instance;

        /// <summary>
        /// All four browsing flags start true, so with no browsing switch every kind of browsing
        /// stays enabled.
        /// </summary>
        private ArgumentProcessor()
        {
            // Reset "all browsing" switch
            this.IsImageBrowsingSupported = this.IsVideoBrowsingSupported = this.IsMusicBrowsingSupported = this.IsMovieBrowsingSupported = true;
        }

        /// <summary>
        /// Created on first access and then reused, so every caller reads the values written by
        /// Process.
        /// </summary>
        public static ArgumentProcessor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ArgumentProcessor();
                }

                return ArgumentProcessor.instance;
            }
        }

        [CommandLineSwitch(ImageBrowsing, IsBrowsing = true)]
        public bool IsImageBrowsingSupported { get; private set; }

        [CommandLineSwitch(VideoBrowsing, IsBrowsing = true)]
        public bool IsVideoBrowsingSupported { get; private set; }

        [CommandLineSwitch(MusicBrowsing, IsBrowsing = true)]
        public bool IsMusicBrowsingSupported { get; private set; }

        [CommandLineSwitch(MovieBrowsing, IsBrowsing = true)]
        public bool IsMovieBrowsingSupported { get; private set; }

        [CommandLineSwitch("WindowHandle")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public IntPtr HostWindowHandle { get; private set; }

        [CommandLineSwitch("InPipe")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public string InPipeName { get; private set; }

        [CommandLineSwitch("OutPipe")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public string OutPipeName { get; private set; }

        [CommandLineSwitch("ClientApp")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public string ClientApplication { get; private set; }

        [CommandLineSwitch("ClientToken")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public string ApplicationToken { get; private set; }

        [CommandLineSwitch("Selected")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public string DefaultTab { get; private set; }

        [CommandLineSwitch("SingleSelection")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public bool SingleSelection { get; private set; }

        [CommandLineSwitch("Modal")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public bool Modal { get; private set; }

        [CommandLineSwitch("SortingOrder")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Value is assigned via reflection.")]
        public string SortingOrder { get; private set; }

        /// <summary>
        /// Can be called more than once on the shared instance. Each call overwrites only the
        /// properties whose switches appear, and all other values stay as they were.
        /// </summary>
        public void Process(IEnumerable<string> arguments)
        {
            // CommandLine splits the arguments into named switches. The lookups below use its
            // Switches collection, keyed by each attribute's name.
            CommandLine cmd = CommandLine.Parse(arguments);

            // Collects each browsing property with its parsed value, so they can be applied only
            // after every switch has been read.
            List<Tuple<PropertyInfo, bool>> browServices = new List<Tuple<PropertyInfo, bool>>();

            // 1st pass: Handle property definitions and read explicite boolean values.
            foreach (PropertyInfo property in this.GetType().GetProperties())
            {
                // Properties without the attribute, such as Instance, are skipped.
                CommandLineSwitchAttribute attribute = property.GetCustomAttributes(typeof(CommandLineSwitchAttribute), false).FirstOrDefault() as CommandLineSwitchAttribute;
                if (attribute == null)
                {
                    continue;
                }

                // Is there a switch assigned to that property?
                string arg;

                // A switch missing from the command line leaves its property at its current value.
                // For a browsing flag that is the true set by the constructor.
                if (!cmd.Switches.TryGetValue(attribute.SwitchName, out arg))
                {
                    // No, skip property.
                    continue;
                }

                if (attribute.IsBrowsing)
                {
                    // IsBrowsing attributes are colleced only and will be evaluated in later
                    // (see below). Parsing may fail since the desired value is in an optional
                    // switch parameter.
                    bool isSupported;
                    // A browsing switch counts only when its value parses as a bool. A value such
                    // as "yes", which bool.TryParse rejects, is treated as if the switch were
                    // absent.
                    if (!bool.TryParse(arg, out isSupported))
                    {
                        continue;
                    }

                    browServices.Add(new Tuple<PropertyInfo, bool>(property, isSupported));
                }
                else
                {
                    // Handle all other attributes right away.
                    Type pType = property.PropertyType;

                    // Non-browsing switches are converted according to the property's type. A type
                    // with no branch here leaves the property unchanged and raises a trace
                    // failure.
                    if (pType == typeof(IntPtr))
                    {
                        // Handle handles
                        ulong value;

                        // Handles accept hex with a lowercase "0x" prefix or plain decimal, so
                        // "0x1F" and "31" both give 31. An uppercase "0X" falls through to the
                        // decimal parse and yields 0, as does any other text that cannot be
                        // parsed.
                        if (arg.StartsWith("0x", StringComparison.Ordinal))
                        {
                            // Hex notation
                            if (!ulong.TryParse(arg.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                            {
                                value = 0;
                            }
                        }
                        else if (!ulong.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                        {
                            // Decimal notation. Otherwise use 0 (invalid).
                            value = 0;
                        }

                        property.SetValue(this, (IntPtr)(long)value, null);
                    }
                    else if (pType == typeof(string))
                    {
                        // Handle strings
                        property.SetValue(this, arg, null);
                    }
                    else if (pType == typeof(bool))
                    {
                        // There is this switch, which implies to true.
                        // Late negation (forcing false) not yet supported.
                        property.SetValue(this, true, null);
                    }
                    else
                    {
                        // Unkown type. Check implementation for forgotten types.
                        Trace.Fail(string.Format(CultureInfo.InvariantCulture, "Missing type conversion for paramater {0}", attribute.SwitchName));
                    }
                }
            }

            // 2nd pass: IsBrowsing requires special attention: Either all are there or none.
            if (browServices.Any())
            {
                // If at least one browsing switch was valid, every flag is cleared first and only
                // the collected ones are set from their values. For example, "ImageBrowsing true"
                // alone leaves only image browsing on, and "VideoBrowsing false" alone turns all
                // four off.
                IsImageBrowsingSupported = IsVideoBrowsingSupported = IsMusicBrowsingSupported = IsMovieBrowsingSupported = false;

                browServices.ForEach(param => param.Item1.SetValue(this, param.Item2, null));
            }
        }
    }
}
