namespace Ellemex.Framework.SmmBasics
{
   using System;
   using System.Collections.Generic;
   using System.Text;

   /// <summary>
   /// A class to convert strings into name unique integers.
   /// </summary>
   /// <example>
   /// This sample shows how to call the <see cref="Atoms"/> class.
   /// <code>
   /// class TestClass
   /// {
   ///     static void Main()
   ///     {
   ///        MyTask task = new MyTask(..);
   ///        Atoms.Instance.GetAtom("MyChunck");
   ///     }
   /// }
   /// </code>
   /// </example>
   public sealed class Atoms
   {
      /// <summary>
      /// the undefined atom
      /// </summary>
      public const int UndefinedAtom = -1;

      /// <summary>
      /// base of atoms
      /// </summary>
      internal const int atomBase = 49152;

      /// <summary>
      /// The static constructor. Defines the <see cref="Instance"/> object.
      /// </summary>
      static Atoms()
      {
         // Created once here, so all GetAtom calls share one dictionary and one lock.
         Instance = new Atoms();
      }

      /// <summary>
      /// Gets the one and only instance.
      /// </summary>
      /// <value>
      /// The instance.
      /// </value>
      public static Atoms Instance
      {
         get;
         private set;
      }

      /// <summary>
      /// The lock for thread-saving collecting atoms
      /// </summary>
      private object atomsLock = new object();

      /// <summary>
      /// A dictionary of calculated atoms
      /// </summary>
      private Dictionary<string, ushort> atoms = new Dictionary<string, ushort>();

      /// <summary>
      /// Gets the atom for a name, using an <see cref="Dictionary{T,T}"/> to remember the pairs <see cref="atomName"/> - atom and using the global atom table
      /// to obtain the atom.
      /// </summary>
      /// <param name="atomName">Name of the atom.</param>
      /// <returns>
      /// The unique atom in <see cref="atomBase"/> (=0xC000)) <= atom &lt;= 0xFFFF.
      /// </returns>
      public int GetAtom(string atomName)
      {
         ushort atom = 0;
         lock (this.atomsLock)
         {
            // Each name is added to the global table once per process, so each cache entry holds
            // exactly one table reference, and DisposePrivate releases it.
            if (!this.atoms.TryGetValue(atomName, out atom))
            {
               // For string names the global table returns values in 0xC000..0xFFFF. Its names are
               // case-insensitive, so names that differ only in case share an atom but get
               // separate cache entries, each with its own reference.
               atom = this.atoms[atomName] = NativeMethods.GlobalAddAtom(atomName);
            }
         }

         return atom;
      }

      /// <summary>
      /// Gets the zero-based atom.
      /// </summary>
      /// <param name="atomName">Name of the atom.</param>
      /// <returns>The modified atom, where atom == 0xC000 == 49152 is mapped to zero. Hence, range from zero to possible maximal value <c>0xFFFF</c>. </returns>
      public int GetZeroBasedAtom(string atomName)
      {
         // Example: atom 0xC002 (49154) gives 2.
         int atom = GetAtom(atomName);
         atom -= atomBase;
         return atom;
      }

      /// <summary>
      /// Gets the name of a given unique atom.
      /// </summary>
      /// <param name="atom">The atom.</param>
      /// <returns>The name of the unique atom.</returns>
      /// <exception cref="System.ArgumentException">atom out of range, must be &lt; <c>0xFFFF</c> and  &gt; <c>0xC000</c></exception>
      public static string GetName(int atom)
      {
         // Both bounds are inclusive, so 0xC000 and 0xFFFF are accepted.
         if (atom < atomBase || atom > 0xFFFF)
         {
            string err = "atom out of range, must be < 0xFFFF and  > 0xC000";
            throw new ArgumentException(err, "atom");
         }

         int maxAtomName = 514;
         StringBuilder nameBuffer = new StringBuilder(maxAtomName);
         uint length = NativeMethods.GlobalGetAtomName((ushort)atom, nameBuffer, maxAtomName);
         // A length of zero means the atom was not found, and an empty string is returned in place
         // of an exception.
         return length == 0 ? "" : nameBuffer.ToString();
      }

      /// <summary>
      /// Gets the name from zero based atom.
      /// </summary>
      /// <param name="atom">The zero based atom.</param>
      /// <returns>The name of the zero-based atom.</returns>
      public static string GetNameFromZeroBased(int atom)
      {
         // Only the upper bound is checked here. A negative value fails in GetName, because -1
         // becomes 49151.
         if (atom > 0xFFFF - atomBase)
         {
            string err = "atom out of range, must be < 0xFFFF and  > 0xC000";
            throw new ArgumentException(err, "atom");
         }

         return GetName(atom + atomBase);
      }

      /// <summary> 
      /// Disposes the global atoms
      /// </summary>
      private void DisposePrivate()
      {
         // Locking data
         if (this.atomsLock != null && this.atoms != null)
         {
            lock (this.atomsLock)
            {
               // One delete per cached name matches the single add made in GetAtom.
               foreach (ushort atom in this.atoms.Values)
               {
                  NativeMethods.GlobalDeleteAtom(atom);
               }

               this.atoms.Clear();
            }
         }
      }

      /// <summary>
      /// Finalizes an instance of the <see cref="Atoms"/> class. 
      /// </summary>
      ~Atoms()
      {
         // Releases the table references this process added when the instance is collected.
         this.DisposePrivate();
      }
   }
}
