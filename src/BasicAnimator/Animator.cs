/*
 * Holds a model with its scale, position, up vector, speed and rotation, and turns them into a
 * world matrix of scale then translation. update moves the position by the speed once per call,
 * with no time step, so speed is a displacement per frame. Observer support is inherited so that
 * subclasses can report finished animations.
 */
namespace com.draranor.BasicAnimator {

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using com.draranor.Interfaces;
	using com.draranor.ObserverPattern;

	internal abstract class Animator : Observable, IPositionProvider {

		/**
		 * 
		 * Animation types for observers to distinguish notification.
		 * 
		 */
		public class Animation {
			private string name;

			public Animation(string name) {
				this.name = name;
			}
		}

		protected const short Inactive = -1;
		protected const short ProfileStarted = 0;

		protected Model model;
		protected float scale;
		protected Vector3 position;
		protected Vector3 up;
		protected Vector3 speed;
		protected Vector3 rotation;

		public Animator(Model model) :
			this(model, 1.0f, Vector3.Zero, Vector3.UnitY, Vector3.Zero, Vector3.Zero) {
		}

		public Animator(Model model, float scale, Vector3 position, Vector3 up) :
			this(model, scale, position, up, Vector3.Zero, Vector3.Zero) {
		}

		public Animator(Model model, float scale, Vector3 position, Vector3 up, Vector3 speed, Vector3 rotation) {
			this.model = model;
			this.scale = scale;
			this.position = position;
			this.up = up;
			this.speed = speed;
			this.rotation = rotation;
		}

		public Model getModel() {
			return model;
		}

		public Vector3 getPosition() {
			return position;
		}

		public Vector3 getRotation() {
			return rotation;
		}

		public Vector3 getSpeed() {
			return speed;
		}

		public virtual Matrix getTransformation() {

			// Scale is applied before translation, so the position itself is not scaled: with
			// scale 2 and position (10,0,0), a vertex at (1,0,0) ends at (12,0,0).
			return Matrix.CreateScale(scale) * Matrix.CreateTranslation(getPosition());
		}

		public Vector3 getUp() {
			return up;
		}

		public void setSpeed(float x, float y, float z) {
			speed.X = x;
			speed.Y = y;
			speed.Z = z;
		}

		public void setSpeed(Vector3 speed) {
			this.speed = speed;
		}

		public virtual void update() {
			position += speed;
		}
	}
}
