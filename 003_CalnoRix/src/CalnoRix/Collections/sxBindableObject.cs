using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

namespace CalnoRix.Collections
{
	/// <summary> 
	/// An abstract class to help implement INotifyPropertyChanged without
	/// the complexity of EventHandlers.
	/// </summary>      
	public abstract class sxBindableObject : INotifyPropertyChanged
	{
		//
		// Attributes
		//
		private PropertyChangedEventHandler PropertyChangedHandler;

		//
		// Events
		//
		public event PropertyChangedEventHandler PropertyChanged
		{
			[DebuggerStepThrough()]
			add
			{
				PropertyChangedEventHandler handler = this.PropertyChangedHandler;
				PropertyChangedEventHandler eventHandler;
				do
				{
					eventHandler = handler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(eventHandler, value);
					// Lock-free subscribe: retry until no other thread swapped the handler between
					// the read and the exchange.
					handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedHandler, value2, eventHandler);
				}
				while (handler != eventHandler);
			}
			[DebuggerStepThrough()]
			remove
			{
				PropertyChangedEventHandler handler = this.PropertyChangedHandler;
				PropertyChangedEventHandler eventHandler;
				do
				{
					eventHandler = handler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(eventHandler, value);
					// Same retry loop for unsubscribe, so concurrent add and remove never lose a
					// handler.
					handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedHandler, value2, eventHandler);
				}
				while (handler != eventHandler);
			}
		}

		//
		// Methods
		//
		protected bool CheckPropertyChanged<T>(string propertyName, ref T oldValue, ref T newValue)
		{
			bool result;
			// Both null counts as unchanged and fires nothing.
			if (oldValue == null && newValue == null)
			{
				result = false;
			}
			else
			{
				// Reached with oldValue null only when newValue is not null, and then the Equals
				// call on null throws.
				if ((oldValue != null || newValue == null) && (oldValue.Equals(newValue)))
				{
					result = false;
				}
				else
				{
					// The backing field is written through ref before notifying, so handlers read
					// the new value.
					oldValue = newValue;
					this.FirePropertyChanged(propertyName);
					result = true;
				}
			}
			return result;
		}

		protected void FirePropertyChanged(string propertyName)
		{
			if (this.PropertyChangedHandler != null)
			{
				try
				{
					this.PropertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
				}
				catch { }
			}
		}
	}
}
