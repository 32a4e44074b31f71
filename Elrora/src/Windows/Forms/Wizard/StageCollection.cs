/*
 * An ordered list of Stage objects owned by one Group, looked up by key or by index. Every stage
 * stored through an indexer or Insert has its Group set to the owning group, and Insert also sets
 * its Key. Key lookup is a linear scan. Add throws on a duplicate key, while Insert and the string
 * indexer replace the stage at an existing key's position. Dispose disposes every stage, empties
 * the list and drops the group link.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	public class StageCollection : CollectionBase, IList, IDisposable
	{

		private Group _group = null;

		public StageCollection(Group group) :
			base()
		{
			_group = group;
		}
		
		#region Implement IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				// 
				// Free other state (managed objects).
				//

				foreach(Stage stage in this)
				{
					stage.Dispose();
				}

				// The list is emptied only after every stage has been disposed.
				base.Clear();

				// Remove the link to the group
				_group = null;
			}
		}
		#endregion


		public Stage this[string key]
		{
			get 
			{
				// This returns the first stage whose Key matches, or null if none does.
				int index = IndexOf(key);

				if(index != -1)
				{
					return this[index];
				}
				else
				{
					return null;
				}
			
			}
			set { Insert(key,value); }
		}
		public Stage this[int index]
		{
			get { return List[index] as Stage; }
			set { List[index] = value; value.Group = _group; }
		}
		object IList.this[int index]
		{
			// InnerList bypasses CollectionBase's OnSet and OnValidate hooks, unlike the typed
			// indexer, which goes through List.
			get { return InnerList[index]; }
			set 
			{
				if(!(value is Stage)) throw new ArgumentException("Value is not a Stage.","Indexer");
				InnerList[index] = value;
				((Stage)value).Group = _group;
			}
		}

		public int Insert(string key, Stage stage)
		{
			// The index is found before stage.Key changes. For example, with keys a, b and c,
			// Insert("b", s) puts s at 1 and returns 1, while Insert("d", s) appends it and
			// returns 3.
			int index = IndexOf(key);
			stage.Key = key;
			stage.Group = _group;

			if(index == -1)
			{
				return List.Add(stage); 
			}
			else
			{
				this[index] = stage;
				return index;
			}
		}

		public int Add(string key, Stage stage)
		{
			if(Contains(key)) throw new InvalidOperationException("A Stage with the given key already exists in the collection.");

			return Insert(key, stage);
		}

		public int Add(string key, string name, Stage stage)
		{

			// The duplicate check runs before Name is assigned, so a rejected stage is left
			// unchanged.
			if(Contains(key)) throw new InvalidOperationException("A Stage with the given key already exists in the collection.");

			stage.Name = name;
			return Add(key,stage);
		}

		public Stage Add(string key, string name)
		{
			Stage s = new Stage(name);

			// A duplicate key throws here, and the new Stage is never stored.
			Add(key, s);

			return s;
		}

		
		public void Remove(Stage stage)
		{
			List.Remove(stage);
		}

		public void Remove(string key)
		{
			int index = IndexOf(key);
			// Removing a missing key does nothing.
			if(index != -1) RemoveAt(index);
		}


		public bool Contains(Stage stage)
		{
			return List.Contains(stage);
		}

		public int IndexOf(Stage stage)
		{
			return List.IndexOf(stage);
		}

		public int IndexOf(string key)
		{
			for(int i=0; i < List.Count; i++)
			{
				// Keys are compared with string ==, which is ordinal and case-sensitive, and a
				// null key matches a stage whose Key is null.
				if(this[i].Key == key) return i;
			}

			return -1;
		}
		

		public bool Contains(string key)
		{
			return (IndexOf(key)) == -1 ? false : true;
		}
	}
}
