/*
 * A camera whose update changes nothing and whose view matrix is always the identity, ignoring the
 * position and target set by the base constructor.
 */
namespace com.draranor.BasicCamera {

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	public class WingCamera : Camera {

		protected Vector3 offset;

		public WingCamera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees) :
			base(graphics, fieldOfViewInDegrees) {
		}

		public override bool update() {
			this.position = position;

			return false;
		}

		public override Matrix getViewMatrix() {

			return Matrix.Identity;
		}
	}
}
