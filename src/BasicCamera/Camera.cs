/*
 * Holds a perspective camera's settings and builds its projection and view matrices once, in the
 * constructor, using the graphics device's viewport at that moment. The getters return those
 * cached matrices, so later changes to the fields take effect only where a subclass overrides a
 * getter. update does nothing here and returns false.
 */
namespace com.draranor.BasicCamera {

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using com.draranor.Interfaces;

	public class Camera : IPositionProvider {

		protected float aspectRatio;
		protected float fieldOfView;
		protected float fieldOfViewInDegrees;
		protected float nearPlaneDistance;
		protected float farPlaneDistance;
		protected Vector3 position;
		protected Vector3 targetPosition;
		protected Vector3 upDirection;
		protected Matrix projectionMatrix;
		protected Matrix viewMatrix;

		/// <summary>
		/// Defaults place the camera at the origin looking toward Vector3.Backward, (0,0,1), with Y
		/// up; the near plane is at 10 and the far plane at 1000000.
		/// </summary>
		public Camera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees) :
			this(graphics, fieldOfViewInDegrees, 10.0f, 1000000.0f, Vector3.Zero, Vector3.Backward, Vector3.Up) {
		}

		public Camera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees, float nearPlaneDistance, float farPlaneDistance) :
			this(graphics, fieldOfViewInDegrees, nearPlaneDistance, farPlaneDistance, Vector3.Zero, Vector3.Backward, Vector3.Up) {
		}

		public Camera(GraphicsDeviceManager graphics, float fieldOfViewInDegrees, float nearPlaneDistance, float farPlaneDistance, Vector3 position, Vector3 targetPosition, Vector3 upDirection) {
			this.fieldOfViewInDegrees = fieldOfViewInDegrees;
			// The XNA projection call expects radians, so the degree value is converted here.
			fieldOfView = MathHelper.ToRadians(fieldOfViewInDegrees);
			this.nearPlaneDistance = nearPlaneDistance;
			this.farPlaneDistance = farPlaneDistance;
			this.position = position;
			this.targetPosition = targetPosition;
			this.upDirection = upDirection;
			Viewport viewport = graphics.GraphicsDevice.Viewport;
			// The aspect ratio is read once: a 1280×720 viewport gives about 1.778, and a later
			// resize does not change it.
			aspectRatio = (float)viewport.Width / (float)viewport.Height;
			projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance);
			viewMatrix = Matrix.CreateLookAt(position, targetPosition, upDirection);
		}

		public virtual bool update() {

			return false;
		}

		public float getAspectRatio() {
			return aspectRatio;
		}

		public float getfieldOfView() {
			return fieldOfView;
		}

		public float getNearPlaneDistance() {
			return nearPlaneDistance;
		}

		public float getFarPlaneDistance() {
			return farPlaneDistance;
		}

		public Vector3 getPosition() {
			return position;
		}

		public Vector3 getTarget() {
			return targetPosition;
		}

		public Vector3 getUpDirection() {
			return upDirection;
		}

		public virtual Matrix getProjectionMatrix() {
			return projectionMatrix;
		}

		public virtual Matrix getViewMatrix() {
			return viewMatrix;
		}
	}
}
