using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Gives data on Step events.
	/// </summary>
	public class StepEventArgs: EventArgs { 
		private WizardStep _step = null;

		/// <summary>
		/// Creates a new <see cref="StepEventArgs"/> object.
		/// </summary>
		public StepEventArgs(WizardStep step){
			_step = step;
		}

		/// <summary>
		/// Gets the Step that the event occurred on.
		/// </summary>
		public WizardStep Step{
			get{return _step;}
		}
	}

	/// <summary>
	/// Gives data on cancelable Step events.
	/// </summary>
	public class CancelStepEventArgs: CancelEventArgs { 
		private WizardStep _step = null;

		/// <summary>
		/// Creates a new <see cref="CancelStepEventArgs"/> object.
		/// </summary>
		public CancelStepEventArgs(WizardStep step){
			_step = step;
		}

		/// <summary>
		/// Gets the Step that the event occurred on.
		/// </summary>
		public WizardStep Step{
			get{return _step;}
		}
	}

}
