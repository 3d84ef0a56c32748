// Stand-in for FairyGUI's GList and GComboBox (FairyGUI). Setting numItems makes that many items from
// defaultItem (reusing pooled ones), lays them out in one column and calls itemRenderer for each. A
// virtual list (SetVirtual, needs scroll and a defaultItem) holds only the items that fit in its
// height plus one; with no scrolling its first child is item 0. A click on an item raises onClickItem
// with data = the item. A combo box shows its dropdown as a GRoot popup when clicked, one item per
// entry (named by its value); clicking an item selects it, hides the popup and raises onChanged.
using System;
using FairyGUI.Utils;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    public class GList : GComponent
    {
        readonly GObjectPool _pool = new GObjectPool(null);
        int _numItems;
        bool _virtual, _scrollable;

        public string defaultItem;
        public ListItemRenderer itemRenderer;

        public EventListener onClickItem => GetListener("onClickItem");

        public int numItems
        {
            get => _numItems;
            set
            {
                _numItems = Math.Max(0, value);
                int count = _virtual ? Math.Min(_numItems, VisibleCount()) : _numItems;
                while (numChildren > count) RemoveChildToPool(GetChildAt(numChildren - 1));
                while (numChildren < count) AddItemFromPool();
                float top = 0;
                for (int i = 0; i < count; i++)
                {
                    GObject item = GetChildAt(i);
                    // Items are laid out in one column with no gap, whatever the list's layout and
                    // line gap; FairyGUI places them by its layout settings.
                    itemRenderer?.Invoke(ChildIndexToItemIndex(i), item);
                    item.SetXY(0, top);
                    top += item.height;
                }
            }
        }

        public void SetVirtual()
        {
            if (!_scrollable) throw new Exception("FairyGUI: Virtual list must be scrollable!");
            if (string.IsNullOrEmpty(defaultItem)) throw new Exception("FairyGUI: Virtual list must have a default list item resource.");
            _virtual = true;
        }

        /// <summary>
        /// The child index is returned unchanged, even for a virtual list; FairyGUI adds the first
        /// shown item's index when a virtual list is scrolled.
        /// </summary>
        public int ChildIndexToItemIndex(int index) => index;

        public override GObject AddChildAt(GObject child, int index)
        {
            base.AddChildAt(child, index);
            child.onClick.Add(ClickItem);
            return child;
        }

        public override GObject RemoveChildAt(int index, bool dispose)
        {
            GObject child = base.RemoveChildAt(index, dispose);
            child.onClick.Remove(ClickItem);
            return child;
        }

        public override void Dispose()
        {
            _pool.Clear();
            base.Dispose();
        }

        internal GObject AddItemFromPool() =>
            AddChild(_pool.GetObject(defaultItem) ?? throw new Exception($"FairyGUI: list '{name}' cannot make an item from defaultItem '{defaultItem}'"));

        internal void RemoveChildToPool(GObject child)
        {
            RemoveChild(child);
            _pool.ReturnObject(child);
        }

        internal void RemoveChildrenToPool()
        {
            while (numChildren > 0) RemoveChildToPool(GetChildAt(numChildren - 1));
        }

        int VisibleCount()
        {
            float itemHeight = UIPackage.GetItemByURL(defaultItem)?.height ?? 0;
            return itemHeight > 0 && height > 0 ? (int)Math.Ceiling(height / itemHeight) + 1 : int.MaxValue;
        }

        /// <summary>
        /// Only onClickItem is raised here, and the list's selection stays as it is; FairyGUI also
        /// updates the selection on a click, by the list's selection mode.
        /// </summary>
        void ClickItem(EventContext context) => onClickItem.Call(context.sender);

        internal override void Setup(XML e)
        {
            base.Setup(e);
            defaultItem = e.GetAttribute("defaultItem", defaultItem);
            string scroll = e.GetAttribute("scroll", "none");
            _scrollable = scroll == "vertical" || scroll == "horizontal" || scroll == "both";
        }
    }

    public class GComboBox : GComponent
    {
        protected GList _list;
        GComponent _dropdown;
        GObject _titleObject;
        string _title = string.Empty;
        string[] _items = new string[0];
        string[] _values = new string[0];
        int _selectedIndex = -1;

        public EventListener onChanged => GetListener("onChanged");

        public override string text
        {
            get => _titleObject != null ? _titleObject.text : _title;
            set { _title = value ?? string.Empty; if (_titleObject != null) _titleObject.text = _title; }
        }

        public string[] items
        {
            get => _items;
            set
            {
                _items = value ?? new string[0];
                if (_items.Length == 0) _selectedIndex = -1;
                else if (_selectedIndex >= _items.Length) _selectedIndex = _items.Length - 1;
                else if (_selectedIndex == -1) _selectedIndex = 0;
                text = _selectedIndex >= 0 ? _items[_selectedIndex] : string.Empty;
            }
        }

        public string[] values { get => _values; set => _values = value ?? new string[0]; }

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value) return;
                _selectedIndex = value;
                text = value >= 0 && value < _items.Length ? _items[value] : string.Empty;
            }
        }

        public string value
        {
            get => _selectedIndex >= 0 && _selectedIndex < _values.Length ? _values[_selectedIndex] : null;
            set => selectedIndex = Array.IndexOf(_values, value);
        }

        /// <summary>Fills the dropdown list: one item per entry, named by its value and showing its text.</summary>
        protected virtual void RenderDropdownList()
        {
            _list.RemoveChildrenToPool();
            for (int i = 0; i < _items.Length; i++)
            {
                GObject item = _list.AddItemFromPool();
                // Items get no icon in this stub; FairyGUI's combo box also sets each item's icon
                // from its icons array.
                item.name = i < _values.Length ? _values[i] : string.Empty;
                item.text = _items[i];
            }
        }

        internal override void ConstructExtension()
        {
            _titleObject = GetChild("title");
            string url = packageItem.xml.GetAttribute("dropdown");
            if (string.IsNullOrEmpty(url)) return;
            _dropdown = (GComponent)UIPackage.CreateObjectFromURL(url.StartsWith("ui://") ? url : "ui://" + packageItem.owner.id + url);
            _list = _dropdown.GetChild("list") as GList ?? throw new Exception("FairyGUI: " + url + " should contain a list named list.");
            _list.onClickItem.Add(ClickItem);
            onClick.Add(ClickSelf);
        }

        void ClickSelf()
        {
            if (_dropdown.parent != null)
            {
                GRoot.inst.HidePopup(_dropdown);
                return;
            }
            RenderDropdownList();
            GRoot.inst.ShowPopup(_dropdown, this);
        }

        void ClickItem(EventContext context)
        {
            int index = _list.ChildIndexToItemIndex(_list.GetChildIndex((GObject)context.data));
            GRoot.inst.HidePopup(_dropdown);
            _selectedIndex = -1;
            selectedIndex = index;
            onChanged.Call();
        }

        public override void Dispose()
        {
            _dropdown?.Dispose();
            base.Dispose();
        }

        internal override void Setup(XML e)
        {
            base.Setup(e);
            string[] v = e.GetAttributeArray("values");
            if (v != null) values = v;
            string[] i = e.GetAttributeArray("items");
            if (i != null) items = i;
        }
    }
}
