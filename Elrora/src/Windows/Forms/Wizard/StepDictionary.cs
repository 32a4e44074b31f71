using System;
using System.Collections;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// A strongly typed dictionary for Wizard Steps.
	/// </summary>
	public class StepDictionary : DictionaryBase, IDisposable
	{
		private Wizard _wizard = null;

		#region Constructors
		/// <summary>
		/// Creates a new <see cref="StepDictionary"/> object.
		/// </summary>
		public StepDictionary(){
		}

		/// <summary>
		/// Creates a new <see cref="StepDictionary"/> object.
		/// </summary>
		public StepDictionary(Wizard wizard){
			Wizard = wizard;
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Releases the resources used by the Wizard Step Dictionary.
		/// </summary>
		public void Dispose(){
			Dispose( true );
		}

		/// <summary>
		/// Releases the resources used by the Wizard Step Dictionary.
		/// </summary>
		protected virtual void Dispose(bool disposing){
			if ( disposing ){
				foreach ( WizardStep step in Values ){
					step.Dispose();
				}
				Clear();
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets the wizard step identified by the key.
		/// </summary>
		public WizardStep this[string key]{
			get{return Dictionary[key] as WizardStep;}
			set{Dictionary[key] = value;}
		}

		/// <summary>
		/// Gets or sets the wizard that contains the steps.
		/// </summary>
		public Wizard Wizard{
			get{return _wizard;}
			set{
				if ( _wizard != null && _wizard != value ){
					throw new InvalidOperationException( "The wizard has already been assigned to the dictionary." );
				}
				_wizard = value;
			}
		}

		#region Add/Remove
		/// <summary>
		/// Adds the wizard step to the <see cref="StepDictionary"/>.
		/// </summary>
		/// <param name="key">The key to identify the wizard step.</param>
		/// <param name="step">The wizard step to add to the collection.</param>
		public void Add(string key, WizardStep step){
			if ( key == null ){
				throw new ArgumentNullException( "key" );
			}
			if ( step == null ){
				throw new ArgumentNullException( "step" );
			}
			Dictionary.Add( key, step );
			step.Wizard = Wizard;

			if ( Wizard != null && (Wizard.FirstStep == null || (Wizard.FirstStep == "" && Count == 1)) ){
				Wizard.FirstStep = key;
			}
			OnStepAdded( new StepEventArgs( step ) );
		}

		/// <summary>
		/// Adds the wizard step to the <see cref="StepDictionary"/>.
		/// </summary>
		/// <param name="key">The key to identify the wizard step.</param>
		/// <param name="step">The wizard step to add to the collection.</param>
		/// <param name="nextStep">The key to the next step.</param>
		/// <param name="previousStep">The key to the previous step.</param>
		public void Add(string key, WizardStep step, string nextStep, string previousStep){
			Add( key, step );
			step.NextStep = nextStep;
			step.PreviousStep = previousStep;
		}

		/// <summary>
		/// Adds the wizard step to the <see cref="StepDictionary"/>.
		/// </summary>
		/// <param name="key">The key to identify the wizard step.</param>
		/// <param name="step">The wizard step to add to the collection.</param>
		/// <param name="nextStep">The key to the next step.</param>
		public void Add(string key, WizardStep step, string nextStep){
			Add( key, step );
			step.NextStep = nextStep;
			step.PreviousStep = WizardStep.AutoStep;
		}

		/// <summary>
		/// Removes the wizard step from the <see cref="StepDictionary"/>.
		/// </summary>
		/// <param name="key">The key identifying the wizard step.</param>
		public void Remove( string key ){
			WizardStep step = this[key];
			if ( step != null ){
				Dictionary.Remove( key );
				OnStepRemoved( new StepEventArgs( step )  );
			}
		}

		/// <summary>
		/// Removes the wizard step from the <see cref="StepDictionary"/>.
		/// </summary>
		/// <param name="key">The wizard step to remove.</param>
		public void Remove( WizardStep step){
			string key = KeyOf( step );
			if ( key != null ){
				Remove( key );
			}
		}
		#endregion

		#region Contains/IndexOf
		/// <summary>
		/// Determines if the wizard step is in the <see cref="StepDictionary"/>.
		/// </summary>
		/// <param name="key">The key to identify the wizard step.</param>
		/// <returns>Whether or not the wizard step is in the <see cref="StepDictionary"/>.</returns>
		public bool Contains( string key ){
			if ( key == null ){
				return false;
			}
			else{
				return Dictionary.Contains( key );
			}
		}

		/// <summary>
		/// Determines if the wizard step is in the <see cref="StepDictionary"/>.
		/// </summary>
		/// <param name="key">The wizard step to find.</param>
		/// <returns>Whether or not the wizard step is in the <see cref="StepDictionary"/>.</returns>
		public bool Contains( WizardStep step ){
			if ( step == null ){
				return false;
			}
			else{
				return InnerHashtable.ContainsValue( step );
			}
		}

		/// <summary>
		/// Gets the key of the wizard step.
		/// </summary>
		/// <param name="step">The wizard step.</param>
		/// <returns>The key of the wizard step.</returns>
		public string KeyOf( WizardStep step ){
			foreach ( DictionaryEntry entry in this ){
				if ( entry.Value == step ){
					return entry.Key as string;
				}
			}
			return null;
		}
		#endregion

		#region Keys/Values
		/// <summary>
		/// Gets a collection of the wizard steps.
		/// </summary>
		public ICollection Values{
			get{
				return Dictionary.Values;
			}
		}

		/// <summary>
		/// Gets a collection of the keys of the wizard steps.
		/// </summary>
		public ICollection Keys{
			get{
				return Dictionary.Keys;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Fires when a wizard step has been added to the collection.
		/// </summary>
		public event StepEventHandler StepAdded;

		/// <summary>
		/// Raises the StepAdded event.
		/// </summary>
		/// <param name="e">Event arguments detailing the wizard step.</param>
		/// <remarks>Always call the base function when overriding.</remarks>
		protected virtual void OnStepAdded(StepEventArgs e){
			if ( StepAdded != null ){
				StepAdded( this, e );
			}
		}

		/// <summary>
		/// Fires when a wizard step has been removed from the collection.
		/// </summary>
		public event StepEventHandler StepRemoved;

		/// <summary>
		/// Raises the StepRemoved event.
		/// </summary>
		/// <param name="e">Event arguments detailing the wizard step.</param>
		/// <remarks>Always call the base function when overriding.</remarks>
		protected virtual void OnStepRemoved(StepEventArgs e){
			if ( StepRemoved != null ){
				StepRemoved( this, e );
			}
		}
		#endregion
	}
}
