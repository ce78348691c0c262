/*
 * Base for job steps: subclasses implement Start and Stop, may override the pause members, and
 * report TaskState and TaskProgress, whose setters raise a change notification on every
 * assignment, even when the value is unchanged.
 */
using System.ComponentModel;

namespace
Ellemex.Recode.Helper.JobProcessing
{
  public abstract class RecodeTask: NotifyPropertyBase
  {
    public abstract void Start();
    public abstract void Stop();

    public double ProgressRange { get; set; }
    public string ErrorMessage { get; set; }

    public string Description { get; protected set; }

    private TaskState _taskState;
    public TaskState TaskState
    {
      get { return _taskState; }
      set 
      {
        _taskState = value;
        OnPropertyChanged("TaskState");
      }
    }

    private double _taskProgress;
    public double TaskProgress
    {
      get { return _taskProgress; }
      set
      {
        _taskProgress = value;
        OnPropertyChanged("TaskProgress");
      }
    }

    public virtual void Pause()
    {
    }

    public virtual void Resume()
    {
    }

    /// <summary>
    /// Defaults to false, and Pause and Resume do nothing unless a subclass overrides them.
    /// </summary>
    public virtual bool CanPause
    {
      get { return false; }
    }
  }
}
