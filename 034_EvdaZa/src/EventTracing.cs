/*
 * Debug-only ETW tracing. Trace writes an id and description to the debugger and as an event
 * through one provider, built on first use from a fixed provider GUID. Below Vista no provider
 * exists and Trace does nothing.
 */
using System.Diagnostics.CodeAnalysis;

namespace EvdaZa
{
	using System.Diagnostics;
	using System.Diagnostics.Eventing;

	using EvdaZa.Helper;


	public static class EventTracing
	{
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Etw")]
		public readonly static string EtwProviderId = "{49514BB3-342E-44B3-A1EA-766C53D36B7B}";

		/// <summary>
		/// Calls to Trace are removed from builds that do not define DEBUG.
		/// </summary>
		[Conditional("DEBUG")]
		public static void Trace(int id, string description)
		{
			// Provider stays null when the static constructor of Globals skipped creating it.
			if (Globals.Provider != null)
			{
				if (Globals.Provider.IsEnabled())
				{
					Debug.WriteLine("Etw.Trace: {0} {1}", id, description);
					// The descriptor is copied to a local because WriteEvent takes it by ref, and
					// a property cannot be passed by ref.
					var descriptor = Globals.Descriptor;
					Globals.Provider.WriteEvent(ref descriptor, description, id);
				}
			}
		}

		private static class Globals
		{
			public static EventProvider Provider
			{
				get;
				private set;
			}

			public static EventDescriptor Descriptor
			{
				get;
				private set;
			}

			/// <summary>
			/// Initializes static members of the EventTracing.Globals type.
			/// </summary>
			static Globals()
			{

				if (!VersionHelper.IsBelowVista())
				{
					Provider = new EventProvider(new System.Guid(EventTracing.EtwProviderId));

					// Every trace shares this descriptor: event id 1 at error level.
					Descriptor = new EventDescriptor(
						1, //EventID 
						0, //Version 
						0, //Channel 
						2, //Level (Error)
						0, //Opcode 
						0, //Task 
						0); //Keyword 
				}
			}
		}
	}
}
