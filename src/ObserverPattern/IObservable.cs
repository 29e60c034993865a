/*
 * Subject side of an observer pairing: observers attach and detach, and notify takes a component
 * id.
 */
namespace com.draranor.ObserverPattern {
	public interface IObservable {
		void attach(IObserver observer);
		void detach(IObserver observer);
		
		void notify(object componentId);
	}
}
