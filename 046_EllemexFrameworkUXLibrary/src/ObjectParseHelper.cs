/*
 * Turns the public instance properties of any object, such as an anonymous object, into a
 * dictionary from property name to IPlainTextSource. Values that already are text sources are kept
 * as they are. Strings are converted by a coerce function, either as literal text or as a dynamic
 * resource key, depending on which entry point was called.
 */
namespace Ellemex.Framework.UXLibrary
{
    using System;
    using System.Collections.Generic;

    internal static class ObjectParseHelper
    {
        public static Dictionary<string, IPlainTextSource> ParseObjectParameterAsString(object arguments)
        {
            return ParseObjectParameter(arguments, TextSource.String);
        }
        public static Dictionary<string, IPlainTextSource> ParseObjectParameterAsDynamic(object arguments)
        {
            return ParseObjectParameter(arguments, TextSource.DynamicResource);
        }

        /// <summary>
        /// An object with no public properties yields an empty dictionary, and a null coerce
        /// accepts only IPlainTextSource values.
        /// </summary>
        public static Dictionary<string, IPlainTextSource> ParseObjectParameter(object arguments, Func<string, IPlainTextSource> coerce)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");

            var result = new Dictionary<string, IPlainTextSource>();
            var argType = arguments.GetType();

            var properties = argType.GetProperties(System.Reflection.BindingFlags.Instance |
                                                   System.Reflection.BindingFlags.Public |
                                                   System.Reflection.BindingFlags.GetProperty);

            foreach (var prop in properties)
            {
                var key = prop.Name;
                var val = prop.GetValue(arguments, null);

                var value = val as IPlainTextSource;
                if (value == null && coerce != null)
                {
                    var text = val as string;
                    if (text != null)
                        value = coerce(text);
                }

                // Any value left unconverted, including a null property value, throws
                // ArgumentException with the property name as the parameter name.
                if (value == null)
                    throw new ArgumentException("Argument should be an IPlainTextSource", key);

                result.Add(key, value);
            }
            return result;
        }
    }
}
