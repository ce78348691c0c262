namespace EvdaZa {
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Threading;

	/// <summary>Default <see cref="INotifyPropertyChanged"/> realization..</summary>
	public class NotifyPropertyChangedImplementation : INotifyPropertyChanged {
		private readonly Dispatcher dispatcher;

		/// <summary>Construct a new instance.</summary>
		protected NotifyPropertyChangedImplementation() {
			// Captures the dispatcher of the constructing thread, so instances should be created
			// on the UI thread.
			this.dispatcher = Dispatcher.CurrentDispatcher;
		}

		/// <summary><see cref="Dispatcher"/> which is bound against properties of this instance.</summary>
		public Dispatcher Dispatcher
		{
			get
			{
				return this.dispatcher;
			}
		}

		/// <summary>Property changed event.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Rise property changed event.</summary>
		/// <param name="propertyName">Property name to rise property changed for.</param>
		protected void ReportPropertyChanged(string propertyName) {
			// Raised synchronously on the calling thread. From outside a derived class only the
			// public params overload is visible, so even a single name passed from there is raised
			// asynchronously.
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>Rise property changed event for multiple properties.</summary>
		/// <param name="propertyNames">List of properties to rise on.</param>
		public void ReportPropertyChanged(params string[] propertyNames) {
			// Handlers are taken now; subscribers added before the queued call runs are not
			// notified.
			var handler = this.PropertyChanged;
			if (handler != null) {
				// Queued at ApplicationIdle, so handlers run later on the dispatcher thread, after
				// higher-priority work. An exception is traced and then rethrown on that thread.
				this.dispatcher.BeginInvoke(
					DispatcherPriority.ApplicationIdle, new Action(() => {
													   try {
														   foreach (var propertyName in propertyNames) {
															   handler(this, new PropertyChangedEventArgs(propertyName));
														   }
													   } catch (Exception ex) {
														   // ReSharper disable LocalizableElement
														   Trace.Fail("ReportPropertyChanged: " + ex);
														   // ReSharper restore LocalizableElement
														   throw;
													   }
												   }));
			}
		}

		/// <summary>Verify that caller is ui thread.</summary>
		[Conditional("DEBUG")]
		protected void VerifyCalledOnUIThread() {
			if (Dispatcher.CurrentDispatcher != this.dispatcher) {
				Trace.Fail("Call must be made on UI thread.");
			}
		}
	}
}
