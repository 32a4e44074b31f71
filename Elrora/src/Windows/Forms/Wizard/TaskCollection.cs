using System;
using System.Collections;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Contains a strongly typed collection of Task objects.
	/// </summary>
	public class TaskCollection:
		CollectionBase, IList, IDisposable {

		#region Member Variables
		private Stage _stage = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the TaskCollection class.
		/// </summary>
		/// <param name="stage">A Stage to be the parent of the TaskCollection.
		/// </param>
		public TaskCollection(Stage stage){
			_stage = stage;
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Releases the resources used by the TaskCollection.
		/// </summary>
		public void Dispose(){
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Releases the resources used by the TaskCollection.
		/// </summary>
		protected virtual void Dispose(bool disposing){
			if ( disposing ){
				foreach ( Task task in this ){
					task.Dispose();
				}
				Clear();
				_stage = null;
			}
		}
		#endregion

		#region Indexers
		/// <summary>
		/// Gets or sets a Task based on its key.
		/// </summary>
		public Task this[string key]{
			get{
				int index = IndexOf( key );
				if ( index != -1 ){
					return this[index];
				}
				else{
					return null;
				}
			}
			set{
				Insert( key, value );
			}
		}
		#endregion

		#region IList
		object IList.this[int index]{
			get{return InnerList[index];}
			set{
				if ( !(value is Task) ){
					throw new ArgumentException("Value is not a Task.", "Indexer");
				}
				InnerList[index] = value;
				((Task)value).Stage = _stage;
			}
		}

		/// <summary>
		/// Gets or sets a Task based on its index.
		/// </summary>
		public Task this[int index]{
			get{return List[index] as Task;}
			set{
				List[index] = value;
				value.Stage = _stage;
			}
		}
		#endregion

		#region Functions
		/// <summary>
		/// Inserts a key/value pair into the collection.
		/// </summary>
		public int Insert(string key, Task task){
			int index = IndexOf( key ); 
			task.Key = key;
			task.Stage = _stage;
			if ( index == -1 ){
				return List.Add( task );
			}
			else{
				this[index] = task;
				return index;
			}
		}

		/// <summary>
		/// Inserts a Task to the collection.
		/// </summary>
		/// <remarks>A task whose key is already in the collection cannot be added.</remarks>
		public int Add(string key, Task task){
			if ( Contains( key ) ){
				throw new InvalidOperationException( "A Task with the given key already exists in the collection." );
			}
			else{
				return Insert( key, task );
			}
		}

		/// <summary>
		/// Removes a Task from the collection.
		/// </summary>
		/// <param name="task">The Task to remove.</param>
		public void Remove(Task task){
			List.Remove( task );
		}

		/// <summary>
		/// Removes a Task with the specified key the collection.
		/// </summary>
		/// <param name="key">The key of the Task to remove.</param>
		public void Remove(string key){
			int index = IndexOf( key );
			if ( index != -1 ){
				RemoveAt( index );
			}
		}

		/// <summary>
		/// Determines if this collection contains a Task with the specified Task.
		/// </summary>
		/// <param name="task">The Task to check for.</param>
		/// <returns>Whether or not the collection conatains the Task.</returns>
		public bool Contains(Task task){
			return List.Contains( task );
		}

		/// <summary>
		/// Determines if this collection contains a Task with the specified Task.
		/// </summary>
		/// <param name="key">The key to check for.</param>
		/// <returns>Whether or not the collection conatains the key.</returns>
		public bool Contains(string key){
			return !(IndexOf( key ) == -1);
		}

		/// <summary>
		/// Provides the zero-based index of the first occurrence of Task value in the List.
		/// </summary>
		public int IndexOf(Task task){
			return List.IndexOf( task );
		}

		/// <summary>
		/// Provides the zero-based index of the first occurrence of key in the List.
		/// </summary>
		public int IndexOf(string key){
			for ( int index=0; index<Count; index++ ){
				if ( this[index].Key == key ){
					return index;
				}
			}
			return -1;
		}
		#endregion
	}
}
