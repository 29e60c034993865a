/*
 * Moves a camera by a fixed drift vector on every update call and builds its view matrix fresh on
 * each request, using optional providers. With a yaw/pitch/roll provider set, the stored position
 * is rotated about the world origin only for the view. A target provider replaces the base class's
 * look-at point. Without providers, the base's target and up direction are used. The constructor
 * overloads chain down to the nine-argument one and fill in defaults along the way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using com.draranor.Interfaces;

namespace com.draranor.BasicCamera {
	public class DummyCamera : Camera {
		protected Vector3 startPosition;
		protected Vector3 drift;

		protected IOrientationProvider orientationProvider;
		protected IPositionProvider targetPositionProvider;
		protected IYawRollPitchProvider yawRollPitchProvider;
		
		/// <summary>
		/// Defaults: near plane 10, far plane 1000000.
		/// </summary>
		public DummyCamera(GraphicsDeviceManager graphics, float fieldOfView) : this(graphics, fieldOfView, 10, 1000000) {}
		/// <summary>
		/// No drift and no providers, so the camera stays fixed at Vector3.Forward.
		/// </summary>
		public DummyCamera(GraphicsDeviceManager graphics, float fieldOfView, float nearPlaneDistance, float farPlaneDistance) : this(graphics, fieldOfView, nearPlaneDistance, farPlaneDistance, Vector3.Forward, Vector3.Zero, null, Vector3.Up, null) {}

		/// <summary>
		/// Both providers are the same object, so the vessel serves as both the look target and the
		/// source of yaw, pitch and roll.
		/// </summary>
		public DummyCamera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees, float nearPlaneDistance, float farPlaneDistance, Vector3 startPosition, Vector3 drift, IVesselDataProvider vesselDataProvider, Vector3 upDirection) : this(graphics, fieldOfViewInDegrees, nearPlaneDistance, farPlaneDistance, startPosition, drift, vesselDataProvider, upDirection, vesselDataProvider) {}

		public DummyCamera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees, float nearPlaneDistance, float farPlaneDistance, Vector3 startPosition, Vector3 drift, IPositionProvider targetPositionProvider, Vector3 upDirection, IYawRollPitchProvider yawRollPitchProvider) : base(graphics, fieldOfViewInDegrees, nearPlaneDistance, farPlaneDistance, startPosition, Vector3.Backward, upDirection) {
			this.startPosition = startPosition;
			this.drift = drift;
			
			this.targetPositionProvider = targetPositionProvider;
			this.yawRollPitchProvider = yawRollPitchProvider;
		}

		public override bool update() {
			// With drift (0,0,1), ten calls move position 10 units along +Z.
			position += drift;
		
			return false;
		}

		public override Matrix getViewMatrix() {
			// The rotation is applied to a copy, so drift keeps adding up in unrotated space; yaw
			// π/2 with zero pitch and roll turns (0,0,-1) into (-1,0,0).
			Vector3 tempPosition = yawRollPitchProvider == null ? position : Vector3.Transform(position, Matrix.CreateFromYawPitchRoll(yawRollPitchProvider.getYaw(), yawRollPitchProvider.getPitch(), yawRollPitchProvider.getRoll()));
			Vector3 tempTargetPosition = targetPositionProvider == null ? targetPosition : targetPositionProvider.getPosition();
			// No constructor here sets orientationProvider, so upDirection applies unless a
			// subclass assigns it.
			Vector3 tempUp             = orientationProvider    == null ? upDirection    : orientationProvider.getUpDirection();

			return Matrix.CreateLookAt(tempPosition, tempTargetPosition, tempUp);
	    }
	}
}
