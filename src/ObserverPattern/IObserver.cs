/*
 * Callback that receives the observable that changed and the component id passed along with it.
 */
namespace com.draranor.ObserverPattern {
	public interface IObserver {
		void changed(IObservable observable, object componentId);
	}
}
