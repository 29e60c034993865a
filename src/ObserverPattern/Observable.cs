/*
 * Keeps a list of observers and calls changed on each one in attach order, passing itself and the
 * given identifier.
 */
namespace com.draranor.ObserverPattern {
	using System;
	using System.Collections.Generic;

	internal abstract class Observable : IObservable {

		private List<IObserver> observers = new List<IObserver>();

		public void attach(IObserver observer) {
			observers.Add(observer);
		}

		public void detach(IObserver observer) {
			// Removes only the first match, so an observer attached twice still gets one call.
			observers.Remove(observer);
		}

		public void notify(object componentId) {

			foreach(IObserver observer in observers) {
				observer.changed(this, componentId);
			}
		}
	}
}
