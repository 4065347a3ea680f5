using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// The collection used to store <see cref="C1Command"/> objects.
	/// </summary>
	[ListBindable(false)]
	[Editor("C1.Win.Command.Design.CommandsCollectionEditor", typeof(System.Drawing.Design.UITypeEditor))]
	public class C1Commands : ArrayList
	{
		private C1CommandHolder _owner;

		/// <summary>
		/// Initializes a new instance of the C1Commands class.
		/// </summary>
		public C1Commands(C1CommandHolder owner):base()
		{
			_owner = owner;
		}

		/// <summary>
		/// Enforces that every item is a C1Command and moves it under this holder. A command owned
		/// elsewhere first loses its shortcut and is removed from the old holder, and only then is
		/// attached here with its shortcut registered. Returns false when the command is already in
		/// this collection, so callers skip it instead of storing a duplicate.
		/// </summary>
		private bool CheckAdd(object o)
		{
			C1Command o2 = o as C1Command;
			
			if (o2 == null)
				throw new C1CommandException(Strings.OnlyCommandsInHolder);

			if(o2.Owner != _owner)
			{
				if(o2.Owner != null)
				{
					o2.Owner.UnregisterShortcut(o2);
					o2.Owner.Commands.Remove(o2);
				}
				o2.AttachOwner(_owner);
				
				if(_owner != null)
					_owner.RegisterShortcut(o2);
			}
			return !_owner.Commands.Contains(o2);
		}

		/// <summary>
		/// Ownership moves for every item as it is visited, including items that are then filtered
		/// out. A non-command throws partway, after the earlier items have already been moved.
		/// </summary>
		private ArrayList CheckAddRange(ICollection c)
		{
			ArrayList toAdd = new ArrayList();
			foreach(object o in c)
			{
				if(CheckAdd(o))
					toAdd.Add(o);
			}
			return toAdd;
		}

		/// <summary>
		/// Reverse of CheckAdd: drops the shortcut and detaches the owner, but leaves the list
		/// itself to the caller.
		/// </summary>
		private void SyncRemove(object o)
		{
			C1Command command = o as C1Command;

			if (command == null)
				throw new C1CommandException(Strings.OnlyCommandsInHolder);

			if (_owner != null)
				_owner.UnregisterShortcut(command);

			command.AttachOwner(null);
		}

        /// <summary>
        /// Gets or sets the C1Command at the specified index.
        /// </summary>
        /// <param name="idx">The zero-based index of the element to get or set</param>
		public new C1Command this[int idx]
		{
			get {return base[idx] as C1Command;}
			set
			{
				if(CheckAdd(value))
					base[idx] = value; 
			}
		}

        /// <summary>
        /// Gets a C1Command that has the specified name in this collection.
        /// </summary>
        /// <param name="key">The case-insensitive name to search for in the C1CommandCollection.</param>
		public C1Command this[string key]
		{
			get 
			{
				if(!string.IsNullOrEmpty(key))
				{
					int index = IndexOfKey(key);

					if(index >= 0)
						return this[index];
				}
				return null;
			}
		}

        /// <summary>
        /// Gets the list index of a particular C1Command.
        /// </summary>
        /// <param name="key">The case-insensitive name of the C1Command.</param>
		public int IndexOfKey(string key)
		{
			if(!string.IsNullOrEmpty(key))
			{
				for (int index = 0; index < Count; index++)
				{
					// Case-insensitive; with duplicate names the first match wins.
					if(string.Compare(this[index].Name, key, true) == 0)
						return index;
				}
			}
			return -1;
		}

		/// <summary>
		/// Removes all items from the list.
		/// </summary>
		public override void Clear()
		{
			// Each command is detached before the list is emptied, so none keeps pointing at this
			// holder.
			foreach(object o in this)
			{
				SyncRemove(o);
			}
			base.Clear ();
		}
		/// <summary>
		/// Adds an <see cref="C1Command"/> instance to the end of the collection.
		/// </summary>
		/// <param name="o">The C1Command instance to add to the collection.</param>
		public override int Add(object o)
		{
			if(CheckAdd(o))
				return base.Add (o);
			// A command that is already present is not added twice; its existing index is
			// returned.
			return IndexOf(o);
		}

		/// <summary>
		/// Adds the elements of an <see cref="ICollection"/> to the end of the collection.
		/// </summary>
		/// <param name="c">The ICollection whose elements should be added to the end of the collection.</param>
		public override void AddRange(ICollection c)
		{
			base.AddRange (CheckAddRange(c));
		}

		/// <summary>
		/// Inserts an <see cref="C1Command"/> instance into this collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the C1Command should be inserted.</param>
		/// <param name="o">The C1Command instance to add to the collection.</param>
		public override void Insert(int index, object o)
		{
			if(CheckAdd(o))
				base.Insert (index, o);
		}

		/// <summary>
		/// Inserts the elements of a collection into this collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the new elements should be inserted.</param>
		/// <param name="c">The ICollection whose elements should be added to the collection.</param>
		public override void InsertRange(int index, ICollection c)
		{
			base.InsertRange (index, CheckAddRange(c));
		}


		/// <summary>
		/// Removes the C1Command instance at the specified index from this collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		public override void RemoveAt(int index)
		{
			// Detaching happens first, while the item is still reachable by index.
			SyncRemove (this[index]);
			base.RemoveAt (index);
		}

		/// <summary>
		/// Removes a range of elements from this collection.
		/// </summary>
		/// <param name="index">The zero-based index of the first element to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		public override void RemoveRange(int index, int count)
		{
			for(int i = index; i < index + count; ++i)
				SyncRemove(this[i]);
			base.RemoveRange (index, count);
		}

		/// <summary>
		/// Copies the elements of a collection over a range of elements in this collection. 
		/// </summary>
		/// <param name="index">The zero-based index at which the copying begins.</param>
		/// <param name="c">The ICollection whose elements should be added to the end of the collection.</param>
		public override void SetRange(int index, ICollection c)
		{
			// If any item is already in this collection, nothing is copied.
			foreach(object o in c)
			{
				if(!CheckAdd(o))
					return;
			}
			base.SetRange (index, c);
		}
	}
}
