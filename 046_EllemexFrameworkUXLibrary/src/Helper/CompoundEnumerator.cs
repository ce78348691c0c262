/*
 * Enumerates several IEnumerator objects one after another as one sequence. MoveNext advances the
 * active inner enumerator and moves on to the next one when it is exhausted. Current forwards to
 * the active enumerator, and Reset rewinds every inner enumerator along with the position.
 */
using System;
using System.Collections;


namespace Ellemex.Framework.UXLibrary.Helper {

	/// <summary>
	/// Wraps array of IEnumerator objects so they are enumerable together;
	/// </summary>
	public class CompoundEnumerator : IEnumerator {
		IEnumerator [] enumerators;
		int currentEnumeratorIndex = -1;
		IEnumerator currentEnumerator;
		bool enumerationStarted;
		bool enumerationFinished;
		
		public CompoundEnumerator (params IEnumerator [] enumerators) { 
			this.enumerators = enumerators;
		}

		#region IEnumerator implementation
		public object Current {
			get {
				if (!enumerationStarted) {
					throw new InvalidOperationException ("Enumeration not started");
				}
				else if (enumerationFinished) {
					throw new InvalidOperationException ("Enumeration already finished");
				}

				return currentEnumerator.Current;
			}
		}

		public bool MoveNext () {
			if (enumerationFinished) {
				return false;
			}

			// The first call skips MoveNext on the still-unset current enumerator and selects
			// index 0, and empty inner enumerators are passed over. Example: [a], [], [b] yields
			// a, then b, then false. With no enumerators at all, the first call returns false.
			while ((!enumerationStarted) || (!currentEnumerator.MoveNext())) {
				enumerationStarted = true;
				if (currentEnumeratorIndex >= enumerators.Length - 1) {
					enumerationFinished = true;
					return false;
				}
				else {
					currentEnumerator = enumerators [++currentEnumeratorIndex];
				}
			}

			return true;
		}

		public void Reset () {
			foreach (IEnumerator enumerator in enumerators) {
				enumerator.Reset ();
			}

			currentEnumerator = null;
			currentEnumeratorIndex = -1;
			enumerationStarted = false;
			enumerationFinished = false;
		}
		#endregion
	}
}
