/*
 * Supplies an object's forward, right and up axes; DummyCamera reads only the up axis.
 */
using Microsoft.Xna.Framework;

namespace com.draranor.Interfaces {
	public interface IOrientationProvider {
		Vector3 getForwardDirection();
		Vector3 getRightDirection();
		Vector3 getUpDirection();
	}
}
