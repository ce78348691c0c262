namespace Ellemex.Framework.SmmBasics
{
   using System;

   /// <summary>
   /// Implementation of a named atom.
   /// </summary>
   /// <example>
   /// This sample shows how to call the <see cref="Atom"/> class.
   /// <code>
   /// class TestClass
   /// {
   ///     static void Main()
   ///     {
   ///        MyTask task = new MyTask(..);
   ///        Atom a = task.TaskChunkId;
   ///     }
   /// }
   /// </code>
   /// </example>
   public class Atom : IEquatable<Atom>
   {
      /// <summary>
      /// The zero based atom
      /// </summary>
      private int atom;

      /// <summary>
      /// Creates a new instance of the <see cref="Atom"/> class from a zero-based atom. 
      /// </summary>
      /// <param name="zeroBased">The zero-based atom.</param>
      public static Atom CreateFromZeroBased(int zeroBased)
      {
         // The object initializer sets the value through ZeroBased, so zero-based 0 becomes 49152
         // (0xC000) and 5 becomes 49157.
         Atom atom = new Atom { ZeroBased = zeroBased };
         return atom;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Atom"/> class from an atom name. 
      /// </summary>
      /// <param name="atomName">Name of the atom.</param>
      public static Atom CreateFromAtomName(string atomName)
      {
         // Looks the name up or adds it through Atoms.Instance, so equal names give equal Atom
         // values.
         Atom atom = new Atom(atomName);
         return atom;
      }

      /// <summary>
      /// Creates a new instance of the <see cref="Atom"/> class from an atom-based integer. 
      /// </summary>
      /// <param name="atomBased">The atom-based integer.</param>
      public static Atom CreateFromAtomBased(int atomBased)
      {
         // Any integer is stored unchecked; only Name rejects values outside 0xC000..0xFFFF.
         Atom atom = new Atom { AtomBased = atomBased };
         return atom;
      }

      /// <summary>
      /// The undefined atom
      /// </summary>
      private static Atom undefined;

      /// <summary>
      /// Gets the atom with the value <see cref="Atoms.UndefinedAtom"/>.
      /// </summary>
      /// <value>
      /// The undefined atom.
      /// </value>
      public static Atom Undefined
      {
         get
         {
            // Created on first use and then kept, so every caller gets the same instance and a
            // reference comparison with Undefined holds.
            if (undefined == null)
            {
               // Define using the constructor to make sure that we do not try to register with atoms before the privat constructor is called.
               undefined = new Atom { atom = Atoms.UndefinedAtom };
            }
            return undefined;
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Atom"/> class from an atom name. 
      /// </summary>
      /// <param name="atomName">Name of the atom.</param>
      internal Atom(string atomName)
      {
         // Atoms caches the value per name; a null atomName makes the dictionary lookup throw.
         this.atom = Atoms.Instance.GetAtom(atomName);
      }

      /// <summary>
      /// The factory methods' object initializers overwrite this value right after construction.
      /// </summary>
      internal Atom()
      {
         this.atom = Atoms.UndefinedAtom;
      }

      /// <summary>
      /// Gets the name of this instance <see cref="Atom"/> class.
      /// </summary>
      public string Name
      {
         get
         {
            // Throws ArgumentException for Undefined (-1) or any value outside 0xC000..0xFFFF, and
            // returns an empty string if the table has no such atom.
            return Atoms.GetName(this.atom);
         }
      }

      /// <summary>
      /// Gets the atom-based integer that represents this instance.
      /// </summary>
      /// <value>
      /// The atom based.
      /// </value>
      public int AtomBased
      {
         get
         {
            return this.atom;
         }

         private set
         {
            this.atom = value;
         }
      }

      /// <summary>
      /// Gets the integer that represents this instance. It's an integer of an atom, but modified such that zero corresponds to <see cref="Atoms.atomBase"/>.
      /// </summary>
      /// <value>
      /// The zero based integer that represents this instance
      /// </value>
      public int ZeroBased
      {
         get
         {
            // Example: atom 49155 gives 3.
            return this.atom - Atoms.atomBase;
         }

         private set
         {
            this.atom = value + Atoms.atomBase;
         }
      }

      /// <summary>
      /// Indicates whether the current object is equal to another object of the same 
      /// type.
      /// </summary>
      /// <param name="other">An object to compare with this object.</param>
      /// <returns>
      /// True if the current object is equal to the <paramref name="other"/> parameter; 
      /// otherwise, false.
      /// </returns>
      public bool Equals(Atom other)
      {
         if (other == null)
         {
            return false;
         }

         // Equality looks only at the integer, so atoms made from a name, a zero-based value or an
         // atom-based value compare equal when they denote the same atom.
         return other.atom == atom;
      }

      /// <summary>
      /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
      /// </summary>
      /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
      ///   
      /// <returns>
      /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
      /// </returns>
      public override bool Equals(object obj)
      {
         return this.Equals(obj as Atom);
      }

      /// <summary>
      /// Serves as a hash function for a particular type.
      /// </summary>
      /// <returns>
      /// A hash code for the current <see cref="T:System.Object"/>.
      /// </returns>
      public override int GetHashCode()
      {
         // The atom value is its own hash, which keeps hashing consistent with Equals.
         return this.atom;
      }
   }
}
