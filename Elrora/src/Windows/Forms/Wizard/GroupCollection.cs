/*
 * Keeps groups in order and lets them be found by a string key, stamping the collection's
 * WizardData onto every group stored through its indexers or Insert. Insert replaces a group whose
 * key already exists at the same position and appends otherwise, while Add refuses an existing
 * key. Disposing disposes every group and then empties the list.
 */
using System;
using System.Collections;

namespace Elrora.Windows.Forms.Wizard
{
	public class GroupCollection : CollectionBase, IList, ICollection, IEnumerable, IDisposable
	{
		private WizardData _wizardData = null;

		public GroupCollection(WizardData wizardData)
		{
			_wizardData = wizardData;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (Group group in this)
					group.Dispose();

				this.Clear();
			}
		}
		
		public Group this[string key]
		{
			set
			{
				// Setting by key is an insert-or-replace, so unlike Add it never throws for an
				// existing key.
				this.Insert(key, value);
			}
			get
			{
				int i = IndexOf(key);
				if (i != -1) 
					return this[i];
				return null;
			}
		}

		public Group this[int index]
		{
			set
			{
				this.List[index] = value;

				value.WizardData = _wizardData;
			}
			get
			{
				return (this.List[index] as Group);
			}
		}

		#region IList Members
		object IList.this[int index]
		{
			set
			{
				if (! (value is Group))
					throw new ArgumentException("Value is not a Group.", "Indexer");

				this.InnerList[index] = value;

				((Group)value).WizardData = this._wizardData;
			}
			get
			{
				return this.InnerList[index];
			}
		}
		#endregion

		public int Insert(string key, Group group)
		{
			int i = IndexOf(key);
			
			// Key and WizardData are set before the group is stored. A group already tied to other
			// data or carrying another key throws here, and the collection stays unchanged.
			group.Key = key;
			group.WizardData = _wizardData;

			if (i == -1)
				return this.List.Add(group);

			this[i] = group;
			return i;
		}

		/// <summary>
		/// Will throw an InvalidOperationException if key is already in use.
		/// </summary>
		public int Add(string key, Group group)
		{
			if (this.Contains(key))
				throw new InvalidOperationException("A Group with the given key already exists in the collection.");

			return this.Insert(key, group);
		}

		public void Remove(Group group)
		{
			this.List.Remove(group);
		}

		public void Remove(string key)
		{
			int i = IndexOf(key);
			if (i != -1) 
				this.RemoveAt(i);
		}

		public bool Contains(Group group)
		{
			return List.Contains(group);
		}

		public bool Contains(string key)
		{
			return IndexOf(key) != -1;
		}
		
		public int IndexOf(Group group)
		{
			return List.IndexOf(group);
		}

		public int IndexOf(string key)
		{
			// Linear search by key that returns the first match, or -1 when no group has that key.
			for (int i=0; i<this.List.Count; i++)
			{
				if (this[i].Key == key)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
