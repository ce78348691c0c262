using System.Collections.Generic;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// An entry of a tree of check boxes. A parent is checked when all its children are, unchecked
    /// when none is, and indeterminate (null) otherwise; checking a parent checks all its children.
    /// </summary>
    public class CheckboxTreeItemBase : NotifyPropertyBase
    {
        protected bool? _isChecked = false;
        private readonly List<CheckboxTreeItemBase> _children = new List<CheckboxTreeItemBase>();

        public CheckboxTreeItemBase(string captionID, CheckboxTreeItemBase parent)
        {
            Parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
                parent.UpdateFromChildren();
            }
        }

        public CheckboxTreeItemBase Parent { get; private set; }

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                SetChecked(value);
                if (value.HasValue)
                {
                    foreach (var child in _children)
                    {
                        child.IsChecked = value;
                    }
                }
                if (Parent != null)
                {
                    Parent.UpdateFromChildren();
                }
            }
        }

        /// <summary>
        /// Writes the check state back to the setting it stands for; an entry without a setting
        /// saves its children.
        /// </summary>
        public virtual void Save()
        {
            foreach (var child in _children)
            {
                child.Save();
            }
        }

        private void SetChecked(bool? value)
        {
            if (_isChecked != value)
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        private void UpdateFromChildren()
        {
            bool allChecked = true;
            bool noneChecked = true;
            foreach (var child in _children)
            {
                allChecked &= child._isChecked == true;
                noneChecked &= child._isChecked == false;
            }
            SetChecked(allChecked ? true : noneChecked ? (bool?)false : null);
            if (Parent != null)
            {
                Parent.UpdateFromChildren();
            }
        }
    }
}
