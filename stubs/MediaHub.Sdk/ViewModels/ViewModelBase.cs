// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ViewModelBase: the base of the plug-ins' plain view models: change notification by name, and the
// dispatcher of the thread that created the view model (the UI thread) for work queued back to it.
// It is a DependencyObject (view models such as MiniHub's register dependency properties on it); a
// property marked [PropertyDependency("X")] (or [PropertyDependency("X", "Y")]) is reported changed
// whenever X (or Y) is.

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class ViewModelBase : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void ReportPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
                foreach (var dependent in GetType().GetProperties().Where(property => property.GetCustomAttributes(typeof(PropertyDependencyAttribute), true)
                             .Cast<PropertyDependencyAttribute>().Any(attribute => attribute.PropertyNames.Contains(propertyName))))
                {
                    handler(this, new PropertyChangedEventArgs(dependent.Name));
                }
            }
        }

        /// <summary>
        /// Marks a property whose value follows another property of the same view model.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
        public sealed class PropertyDependencyAttribute : Attribute
        {
            public PropertyDependencyAttribute(params string[] propertyNames)
            {
                PropertyNames = propertyNames;
            }

            public string[] PropertyNames { get; private set; }
        }
    }
}
