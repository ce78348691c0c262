/*
 * Lets a type descriptor turn strings into values of the enum T, matching names without regard to
 * case; no other source type is accepted.
 */
namespace EvdaZa {
  using EvdaZa.Diagnostics;
  using System;
  using System.ComponentModel;
  using System.Globalization;

  /// <summary>
  /// Used to display and edit enum values.
  /// </summary>
  public class EnumValueConverter<T> : TypeConverter where T : struct {
    /// <summary>
    /// Runs once for each closed type T, so a wrong T is reported on first use through a trace
    /// failure, but the converter is still built.
    /// </summary>
    static EnumValueConverter() {
      Trace.SetMark(typeof(EnumValueConverter<T>).FullName + " (.cctor)");
      if (!typeof(T).IsEnum) {
        global::System.Diagnostics.Trace.Fail("EnumValueConverter applied to wrong type!");
      }
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
      return (Type.GetTypeCode(sourceType) == TypeCode.String);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
      string text = value as string;
      if (text != null) {
        // An unknown name makes Enum.Parse throw rather than return null.
        return Enum.Parse(typeof(T), text, true);
      }
      global::System.Diagnostics.Trace.Fail("Invokation of EnumValueConverter:ConvertFrom(..., object) with illegal object");
      return null;
    }
  }
}
