/*
 * Holds child items and derives its own three-state check from them. When
 * MoveitPluginHelper.IsAvailable is true, checks cascade down to all children and every change is
 * reported upward. Otherwise the category acts as single-select, where checking one child clears
 * its siblings. Parents are set when children are added, and state flows upward through
 * OnCheckedChainUp.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EvdaZa.Extensions;
using Elnolin.Helper;

namespace Elnolin.Plugins.Sync.ViewModels
{
    public class SyncSettingCategory : SyncSettingItem
    {
        private ObservableCollection<SyncSettingItem> items = new ObservableCollection<SyncSettingItem>();
        public IList<SyncSettingItem> Items
        {
            get { return items; }
        }

        public SyncSettingCategory(string categoryName, bool isCheckable)
            : base(0, categoryName)
        {
            IsCheckable = isCheckable;
            items.CollectionChanged += items_CollectionChanged;
        }

        void items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // New children get this parent and report their state, so in single-select mode a
            // checked newcomer clears its siblings.
            if (!e.NewItems.IsNullOrEmpty())
            {
                foreach (SyncSettingItem item in e.NewItems)
                {
                    item.Parent = this;
                    OnCheckedChainUp(item, item.IsChecked != false);
                }
            }
            if (!e.OldItems.IsNullOrEmpty())
            {
                // Removal only recomputes the state, and passing false means no siblings are
                // cleared.
                OnCheckedChainUp(null, false);
            }
        }

        public override bool SetIsChecked(bool? value)
        {
            // Every child receives the value, then this node recomputes; the result is always
            // false.
            if (MoveitPluginHelper.IsAvailable)
            {
                foreach (SyncSettingItem item in Items)
                {
                    item.SetIsChecked(value);
                }

                CalculateSelf();
                return false;
            }

            // With true, a second unchecked child sets changed and stops the loop, so only the
            // first child gets checked. With false, children are cleared until one reports a
            // change. A null value changes nothing.
            var isFirst = true;
            var changed = false;
            if (value != null)
            {
                foreach (var item in Items)
                {
                    if (item.IsChecked == false && value == true)
                    {
                        changed = !isFirst;
                    }
                    if (changed)
                    {
                        break;
                    }
                    if (item.SetIsChecked(value))
                    {
                        changed = true;
                    }
                    isFirst = false;
                }

                CalculateSelf();
            }

            return changed;
        }

        /// <summary>
        /// 设置是否选中子级的时候，会向上触发；
        /// </summary>
        /// <returns>是否被设置</returns>
        public virtual bool OnCheckedChainUp(SyncSettingItem child, bool value)
        {
            // Recomputes and always forwards the state to the parent; returns false.
            if (MoveitPluginHelper.IsAvailable)
            {
                CalculateSelf();

                if (Parent != null)
                {
                    Parent.OnCheckedChainUp(this, IsChecked != false);
                }

                return false;
            }

            var itemChanged = false;
            // A checked child clears every sibling, and itemChanged records whether a sibling was
            // checked or partial.
            if (value)
            {
                foreach (SyncSettingItem item in Items)
                {
                    if (item != child)
                    {
                        if (item.IsChecked == true || item.IsChecked == null)
                        {
                            itemChanged = true;
                        }

                        item.SetIsChecked(false);
                    }
                }
            }

            // The parent is notified only when checked-or-partial flips; null to true counts as no
            // change.
            var isChecked = IsChecked != false;
            CalculateSelf();

            var hasChanged = isChecked != (IsChecked != false);
            if (Parent == null || !hasChanged)
            {
                return itemChanged;
            }

            if (Parent.OnCheckedChainUp(this, IsChecked != false))
            {
                return true;
            }

            return itemChanged;
        }

        /// <summary>
        /// Partial children count as checked, and with no children both counts are zero, so the
        /// node becomes checked. It calls base.SetIsChecked so the override does not cascade down
        /// again.
        /// </summary>
        private void CalculateSelf()
        {
            var checkedCount = Items.Count(item => item.IsChecked != false);
            var uncheckedCount = Items.Count(item => item.IsChecked == false);

            if (checkedCount == Items.Count)
            {
                base.SetIsChecked(true);
            }
            else if (uncheckedCount == Items.Count)
            {
                base.SetIsChecked(false);
            }
            else
            {
                base.SetIsChecked(null);
            }
        }
    }
}
