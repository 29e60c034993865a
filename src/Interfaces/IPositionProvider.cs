/*
 * Supplies a world position; DummyCamera uses it as the point its view looks at.
 */
using Microsoft.Xna.Framework;

namespace com.draranor.Interfaces {
	public interface IPositionProvider {
		Vector3 getPosition();
	}
}
