/*
 * A camera that drifts by a fixed vector on each update and builds a new view matrix on every
 * getViewMatrix call. It aims at a provider's current position when one is given and at the stored
 * target otherwise.
 */
namespace com.draranor.BasicCamera {

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using com.draranor.Interfaces;

	public class MovingFollowerCamera : Camera {

		protected Vector3 startPosition;
		protected Vector3 drift;
		protected IPositionProvider targetPositionProvider;
		protected IYawRollPitchProvider yawRollPitchProvider;

		/*
		 * Constructor for unmoving target 
		 */
		public MovingFollowerCamera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees) :
			this(graphics, fieldOfViewInDegrees, 10f, 1000000.0f) {
		}

		/*
		 * Constructor for unmoving target 
		 */
		public MovingFollowerCamera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees, float nearPlaneDistance, float farPlaneDistance) :
			this(graphics, fieldOfViewInDegrees, nearPlaneDistance, farPlaneDistance, Vector3.Forward, Vector3.Zero, null, Vector3.Up, null) {
		}

		/*
		 * Constructor for moving target with yaw, roll, pitch provider
		 */
		public MovingFollowerCamera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees, float nearPlaneDistance, float farPlaneDistance, Vector3 startPosition, Vector3 drift, IVesselDataProvider vesselDataProvider, Vector3 upDirection) :
			this(graphics, fieldOfViewInDegrees, nearPlaneDistance, farPlaneDistance, startPosition, drift, vesselDataProvider, upDirection, vesselDataProvider) {
		}

		/// <summary>
		/// Passes Vector3.Backward as the stored target, which getViewMatrix uses only when no
		/// position provider is given.
		/// </summary>
		public MovingFollowerCamera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees, float nearPlaneDistance, float farPlaneDistance, Vector3 startPosition, Vector3 drift, IPositionProvider targetPositionProvider, Vector3 upDirection, IYawRollPitchProvider yawRollPitchProvider) :
			base(graphics, fieldOfViewInDegrees, nearPlaneDistance, farPlaneDistance, startPosition, Vector3.Backward, upDirection) {
			// startPosition is kept as given; only position moves with drift.
			this.startPosition = startPosition;
			this.drift = drift;
			this.targetPositionProvider = targetPositionProvider;
			this.yawRollPitchProvider = yawRollPitchProvider;
		}

		public override bool update() {

			// Drift is added once per call with no time step: a drift of (0,0,-1) moves the camera
			// 60 units after 60 updates.
			position += drift;

			return false;
		}

		public override Matrix getViewMatrix() {
			Vector3 cameraPosition;

			if (yawRollPitchProvider == null) {
				cameraPosition = position;
			} else {
				cameraPosition = Vector3.Transform(position, Matrix.CreateFromYawPitchRoll(yawRollPitchProvider.getYaw(), yawRollPitchProvider.getPitch(), yawRollPitchProvider.getRoll()));
				cameraPosition = position;
			}

			Vector3 cameraTarget;

			if (targetPositionProvider == null) {
				cameraTarget = targetPosition;
			} else {
				// The provider is read on every call, so the camera keeps aiming at a moving
				// target.
				cameraTarget = targetPositionProvider.getPosition();
			}

			return Matrix.CreateLookAt(cameraPosition, cameraTarget, this.upDirection);
		}
	}
}
