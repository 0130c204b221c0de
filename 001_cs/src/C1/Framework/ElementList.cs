using System.Collections;

namespace C1.Framework
{
    public class ElementList : OwnedElementList
    {
        public ElementList(Element owner)
            : base(owner)
        {
        }

        public new Element this[int index]
        {
            get { return (Element)base[index]; }
            set { base[index] = value; }
        }
    }

    public abstract class OwnedElementList : ArrayList
    {
        private readonly Element _owner;

        protected OwnedElementList(Element owner)
        {
            _owner = owner;
        }

        public override object this[int index]
        {
            get { return base[index]; }
            set { SetItem(index, (Element)value); }
        }

        public override int Add(object value)
        {
            Element item = (Element)value;
            item.SetParent(_owner);
            int index = base.Add(item);
            _owner.SetDirty();
            return index;
        }

        public override void Insert(int index, object value)
        {
            Element item = (Element)value;
            item.SetParent(_owner);
            base.Insert(index, item);
            _owner.SetDirty();
        }

        public override void AddRange(ICollection c)
        {
            foreach (object item in c)
            {
                Add(item);
            }
        }

        public override void InsertRange(int index, ICollection c)
        {
            foreach (object item in c)
            {
                Insert(index++, item);
            }
        }

        public override void Remove(object obj)
        {
            int index = IndexOf(obj);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public override void RemoveAt(int index)
        {
            ((Element)base[index]).SetParent(null);
            base.RemoveAt(index);
            _owner.SetDirty();
        }

        public override void RemoveRange(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                RemoveAt(index);
            }
        }

        public override void Clear()
        {
            foreach (Element item in this)
            {
                item.SetParent(null);
            }
            base.Clear();
            _owner.SetDirty();
        }

        private void SetItem(int index, Element item)
        {
            ((Element)base[index]).SetParent(null);
            item.SetParent(_owner);
            base[index] = item;
            _owner.SetDirty();
        }
    }
}
