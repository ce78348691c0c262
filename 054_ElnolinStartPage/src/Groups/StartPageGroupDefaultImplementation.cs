using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Elnolin.StartPage.Contracts;

namespace Elnolin.StartPage.Groups
{
   /// <summary>
   /// Default Groups import handler
   /// </summary>
   public abstract class StartPageGroupDefaultImplementation : IStartPageGroup, System.ComponentModel.INotifyPropertyChanged
   {
      private IEnumerable<Lazy<IStartPageTask, IStartPageTaskMetadata>> exportedTasks;

      /// <summary>
      /// Gets or sets tasks for int group
      /// </summary>
      [ImportMany(typeof(IStartPageTask), AllowRecomposition = true)]
      public IEnumerable<Lazy<IStartPageTask, IStartPageTaskMetadata>> ExportedTasks
      {
         // Before composition sets the imports, return an empty list so Tasks yields nothing
         // instead of throwing.
         get { return this.exportedTasks ?? new Lazy<IStartPageTask, IStartPageTaskMetadata>[] {}; }
         set
         {
            this.exportedTasks = value;
            // Raise "Tasks" because the view reads the derived list, which changes whenever
            // recomposition replaces the imports.
            this.ReportPropertyChanged("Tasks");
         }
      }

      /// <summary>Gets the tasks.</summary>
      public IEnumerable<IStartPageTask> Tasks
      {
         get
         {
            // The query is lazy and runs again on each enumeration. Within a priority the lowest
            // Precedence wins, with ties kept in import order. Only the two chosen exports are
            // created through Value. For example, priorities 1, 1, 2, 3 with precedences 5 and 2
            // on priority 1 yield the precedence-2 task and then the priority-2 task.
            return
                this.ExportedTasks.
                    // Filter tasks only for this group
                    Where(item => item.Metadata.GroupContractName == this.GroupContractName).
                    // Group them by priority
                    GroupBy(item => item.Metadata.Priority).
                    // Select first in group according to precedence
                    Select(group => group.OrderBy(item => item.Metadata.Precedence).First()).
                    // Order according to priority
                    OrderBy(item => item.Metadata.Priority).
                    // Take two
                    Take(2).
                    // Select the tasks only
                    Select(item => item.Value);
         }
      }

      /// <summary>Gets the group contract name.</summary>
      public abstract string GroupContractName { get; }

      /// <summary>Gets the title.</summary>
      public abstract string Title { get; }

      /// <summary>Gets the icon.</summary>
      public abstract ImageSource Icon { get; }

      /// <summary>Occurs when a property value changes.</summary>
      public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Report property changed event
      /// </summary>
      /// <param name="propertyName">
      /// Property name which changed
      /// </param>
      protected void ReportPropertyChanged(string propertyName)
      {
         // Copy the delegate so an unsubscribe between the check and the call cannot leave it
         // null.
         System.ComponentModel.PropertyChangedEventHandler handlers = this.PropertyChanged;
         if (handlers != null)
         {
            handlers(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
         }
      }
   }
}
